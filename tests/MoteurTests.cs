/*
 * Tests engine-facing behaviour outside the mission screens: the quality buttons, the jump from
 * the loading scene to the introduction, the choice and start of a Vuforia player for each
 * platform, and showing or hiding a tracked target's model. Every test begins with Jeu.Nouveau, so
 * each one starts on the Linux player platform unless it changes that.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Vuforia;
using Xunit;

public class MoteurTests
{
    [Fact]
    public void Qualite_basse_moyenne_haute()
    {
        Jeu.Nouveau();
        SceneManager.LoadScene("options");
        GameObject boutons = GameObject.Find("boutons_qualite");
        boutons.SendMessage("quality_moyenne");
        // Each button sets its own level (medium is 3, low is 0, high is 5), so the order of the
        // presses doesn't change the result.
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        boutons.SendMessage("quality_basse");
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        boutons.SendMessage("quality_haute");
        Assert.Equal(5, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void Scene_suivante_introduction()
    {
        Jeu.Nouveau();
        SceneManager.LoadScene("chargement");
        GameObject.Find("suite").SendMessage("next_scene");
        Assert.Equal("introduction", SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, typeof(AndroidUnityPlayer))]
    [InlineData(RuntimePlatform.IPhonePlayer, typeof(IOSUnityPlayer))]
    [InlineData(RuntimePlatform.LinuxEditor, typeof(PlayModeUnityPlayer))]
    [InlineData(RuntimePlatform.WSAPlayerX64, typeof(WSAUnityPlayer))]
    [InlineData(RuntimePlatform.LinuxPlayer, typeof(NullUnityPlayer))]
    public void Demarrage_ar_selon_la_plateforme(RuntimePlatform plateforme, System.Type joueur)
    {
        Jeu.Nouveau();
        // This is set after Nouveau because Nouveau forces LinuxPlayer, which maps to
        // NullUnityPlayer.
        Application.platform = plateforme;
        SceneManager.LoadScene("ar");
        Assert.IsType(joueur, VuforiaRuntime.Instance.UnityPlayer);
        Assert.True(VuforiaRuntime.Instance.Started);
    }

    [Fact]
    public void Demarrage_ar_differe()
    {
        Jeu.Nouveau();
        // With delayed initialisation, the player is still created but not started.
        VuforiaAbstractConfiguration.Instance.Vuforia.DelayedInitialization = true;
        SceneManager.LoadScene("ar");
        Assert.NotNull(VuforiaRuntime.Instance.UnityPlayer);
        Assert.False(VuforiaRuntime.Instance.Started);
    }

    [Fact]
    public void Cible_trouvee_puis_perdue()
    {
        Jeu.Nouveau();
        SceneManager.LoadScene("ar");
        Player.Frame();
        TrackableBehaviour cible = Jeu.Trouver<TrackableBehaviour>("ImageTarget");
        GameObject modele = GameObject.Find("modele");
        // Only DETECTED and TRACKED show the model. EXTENDED_TRACKED and NO_POSE hide its
        // renderer, collider and wireframe together.
        foreach ((TrackableBehaviour.Status statut, bool visible) in new[] { (TrackableBehaviour.Status.DETECTED, true),
            (TrackableBehaviour.Status.EXTENDED_TRACKED, false), (TrackableBehaviour.Status.TRACKED, true), (TrackableBehaviour.Status.NO_POSE, false) })
        {
            cible.SignalerStatut(statut);
            Assert.Equal(visible, modele.GetComponent<Renderer>().enabled);
            Assert.Equal(visible, modele.GetComponent<Collider>().enabled);
            Assert.Equal(visible, modele.GetComponent<WireframeBehaviour>().enabled);
        }
    }
}
