/*
 * Tests of the map scene "carte": each test starts a game with Jeu.Nouveau, loads the scene, then
 * reads the positions and the active state of named objects through GameObject.Find, which in the
 * stub sees only active objects. Player.Frame runs one frame, which is enough for Start and the
 * first Update. Player.RunUntilIdle plays coroutines and tweens to their end, so assertions before
 * it see markers in motion and assertions after it see where they come to rest.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CarteTests
{
    /// <summary>
    /// Throws a NullReferenceException when the title is missing or inactive, which fails the test
    /// instead of returning a value.
    /// </summary>
    static Vector3 Position(string titre) => GameObject.Find(titre).transform.position;

    [Fact]
    public void Premiere_visite_marqueurs_par_etat_puis_camera_sur_le_joueur_et_tutoriel()
    {
        Jeu.Nouveau((2, 9), (3, 8), (4, 0));
        SceneManager.LoadScene("carte");
        Player.Frame();
        // After one frame the fountain is still at 5500, well above the height of 7 it rests at
        // once the scene is idle.
        Assert.Equal(5500f, Position("La fontaine").y);
        Player.RunUntilIdle();

        Assert.Null(GameObject.Find("Le parvis"));
        Assert.Null(GameObject.Find("Le trésor"));
        GameObject clocher = GameObject.Find("Le clocher");
        Assert.Equal(9, clocher.GetComponent<touch_event_markeur>().progression_etat);
        Assert.False(clocher.transform.Find("Cylinder").gameObject.activeSelf);
        Assert.False(clocher.transform.Find("rotation_container").gameObject.activeSelf);
        Assert.True(GameObject.Find("La fontaine").transform.Find("Cylinder").gameObject.activeSelf);
        Assert.Equal(0, Jeu.Trouver<touch_event_markeur>("Le pont").progression_etat);
        // (lon - 5) * 100000 * cos(45°), 7, (lat - 45) * 100000
        Assert.Equal(212.13f, Position("La fontaine").x, 0.05f);
        Assert.Equal(7f, Position("La fontaine").y);
        Assert.Equal(-150f, Position("La fontaine").z, 0.2f);

        Assert.Equal(new Vector3(50, -1853.1f, 2170), Position("Main Camera"));
        Assert.True(GameObject.Find("popup_tutoriel_carte").activeSelf);
        Assert.False(GameControl.control.animation_intro_carte);
    }

    [Fact]
    public void Mission_10_seulement_apres_4_6_et_9()
    {
        Jeu.Nouveau((4, 9), (6, 9));
        SceneManager.LoadScene("carte");
        Player.Frame();
        Assert.Null(GameObject.Find("Le trésor"));

        Jeu.Nouveau((4, 9), (6, 9), (9, 9));
        SceneManager.LoadScene("carte");
        Player.Frame();
        Assert.NotNull(GameObject.Find("Le trésor"));
    }

    [Fact]
    public void Retour_mission_debloquee_descend_sous_la_camera()
    {
        Jeu.Nouveau();
        SceneManager.LoadScene("carte");
        Player.RunUntilIdle();
        Jeu.Etat(3).progression_etat = 0;
        GameControl.control.animation_intro_carte_mission_debloquee_2 = 3;

        SceneManager.LoadScene("carte");
        Player.Frame();
        // After one frame only the newly unlocked marker is partway down, between 1000 and 5500,
        // while a marker that was already shown sits at 7 straight away.
        Assert.InRange(Position("Le parvis").y, 1000, 5500);
        Assert.Equal(7f, Position("Le clocher").y);
        Player.RunUntilIdle();

        Vector3 parvis = Position("Le parvis");
        Assert.Equal(7f, parvis.y);
        // Once the scene is idle, the camera sits over the unlocked marker, 2070 further along z
        // and at the same height as on a first visit.
        Assert.Equal(new Vector3(parvis.x, -1853.1f, parvis.z + 2070), Position("Main Camera"));
        Assert.Null(GameObject.Find("popup_tutoriel_carte"));
        Assert.Equal(0, GameControl.control.animation_intro_carte_mission_debloquee_2);
    }

    [Fact]
    public void Tap_choisit_la_mission_et_garde_la_camera_pour_le_retour()
    {
        Jeu.Nouveau();
        SceneManager.LoadScene("carte");
        Player.RunUntilIdle();
        GameControl avant = GameControl.control;
        GameObject.Find("Main Camera").transform.position = new Vector3(300, -1853.1f, 900);

        // SendMessage stands in for a tap here, because the stub calls OnMouseDown on every script
        // of the object.
        GameObject.Find("La tour").SendMessage("OnMouseDown");
        Assert.Equal(9, GameControl.control.current_mission_selected);
        Assert.Equal("La tour", GameObject.Find("popup_detail_mission").transform.Find("titre").GetComponent<UnityEngine.UI.Text>().text);

        SceneManager.LoadScene("carte");
        Player.Frame();
        // The same controller instance survives the reload, and so does the camera position set
        // before the tap.
        Assert.Same(avant, GameControl.control);
        Assert.Equal(new Vector3(300, -1853.1f, 900), Position("Main Camera"));
    }
}
