// Stand-in for the Vuforia Engine's Unity API (namespace Vuforia): the bases that the game's Vuforia
// scripts derive from, the runtime start, and targets whose tracking status a stand-in camera reports.
// Plain, written for this project: it keeps what it was asked, so that a host or a test can see it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vuforia
{
    public abstract class VideoBackgroundAbstractBehaviour : MonoBehaviour { }
    public abstract class VirtualButtonAbstractBehaviour : MonoBehaviour { }
    public abstract class VuMarkAbstractBehaviour : TrackableBehaviour { }
    public abstract class WordAbstractBehaviour : TrackableBehaviour { }
    public class WireframeBehaviour : MonoBehaviour { }

    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NO_POSE, LIMITED, DETECTED, TRACKED, EXTENDED_TRACKED }

        readonly List<ITrackableEventHandler> gestionnaires = new List<ITrackableEventHandler>();
        Status statut;

        public string TrackableName { get; set; } = "";

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler) => gestionnaires.Add(handler);

        /// <summary>What the stand-in camera calls when it sees the target in a new status.</summary>
        public void SignalerStatut(Status nouveau)
        {
            Status ancien = statut;
            statut = nouveau;
            foreach (ITrackableEventHandler g in gestionnaires) g.OnTrackableStateChanged(ancien, nouveau);
        }
    }

    public class GenericVuforiaConfiguration
    {
        public bool DelayedInitialization { get; set; }
    }

    public abstract class VuforiaAbstractConfiguration : ScriptableObject
    {
        internal static VuforiaAbstractConfiguration instance;

        public GenericVuforiaConfiguration Vuforia { get; } = new GenericVuforiaConfiguration();

        /// <summary>The project's configuration (its class Vuforia.VuforiaConfiguration), loaded once as from its asset.</summary>
        public static VuforiaAbstractConfiguration Instance => instance ??= (VuforiaAbstractConfiguration)Activator.CreateInstance(
            AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("Vuforia.VuforiaConfiguration")).First(t => t != null));
    }

    public static class VuforiaUnity
    {
        public static void SetAssetInitializationParameters() { }
    }

    public interface IUnityPlayer { }
    public class NullUnityPlayer : IUnityPlayer { }
    public class AndroidUnityPlayer : IUnityPlayer { }
    public class IOSUnityPlayer : IUnityPlayer { }
    public class PlayModeUnityPlayer : IUnityPlayer { }
    public class WSAUnityPlayer : IUnityPlayer { }

    public static class VuforiaRuntimeUtilities
    {
        public static bool IsPlayMode() => Application.platform is RuntimePlatform.WindowsEditor or RuntimePlatform.OSXEditor or RuntimePlatform.LinuxEditor;
        public static bool IsWSARuntime() => Application.platform is RuntimePlatform.WSAPlayerX86 or RuntimePlatform.WSAPlayerX64 or RuntimePlatform.WSAPlayerARM;
    }

    public class VuforiaRuntime
    {
        public static VuforiaRuntime Instance { get; internal set; } = new VuforiaRuntime();
        public IUnityPlayer UnityPlayer { get; private set; }
        public bool Started { get; private set; }

        public void InitPlatform(IUnityPlayer unityPlayer) => UnityPlayer = unityPlayer;
        public void InitVuforia() => Started = true;
    }
}
