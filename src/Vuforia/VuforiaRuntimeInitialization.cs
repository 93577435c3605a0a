using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// Hooks the Vuforia runtime initialization into Unity's load sequence.
    /// The platform is set up before the first scene is loaded; Vuforia itself is
    /// started after the scene is loaded unless delayed initialization is configured.
    /// </summary>
    internal static class VuforiaRuntimeInitialization
    {
        /// <summary>
        /// Runs before the first scene loads, so the platform layer exists before any scene object
        /// uses Vuforia.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        static void InitPlatform()
        {
            VuforiaUnity.SetAssetInitializationParameters();

            VuforiaRuntime.Instance.InitPlatform(CreateUnityPlayer());
        }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        static void InitVuforia()
        {
            // With delayed initialization configured, Vuforia is not started here and InitVuforia
            // must be called elsewhere.
            if (!VuforiaAbstractConfiguration.Instance.Vuforia.DelayedInitialization)
            {
                VuforiaRuntime.Instance.InitVuforia();
            }
        }

        static IUnityPlayer CreateUnityPlayer()
        {
            // Default when none of the checks below match; the checks run in order, so a device
            // platform wins over play mode.
            IUnityPlayer player = new NullUnityPlayer();

            if (Application.platform == RuntimePlatform.Android)
            {
                player = new AndroidUnityPlayer();
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                player = new IOSUnityPlayer();
            }
            else if (VuforiaRuntimeUtilities.IsPlayMode())
            {
                player = new PlayModeUnityPlayer();
            }
            else if (VuforiaRuntimeUtilities.IsWSARuntime())
            {
                player = new WSAUnityPlayer();
            }

            return player;
        }
    }
}
