/*
 * Tests the mission screens from end to end. Each test starts a fresh player with Jeu.Nouveau,
 * goes from the map into a mission scene with Jeu.Ouvrir, then fires the screen's handlers through
 * SendMessage. It checks the texts, colours, fades and saved progression that result. Frames and
 * time move forward only where a test calls Player.Frame, Run or RunUntilIdle, so each assertion
 * depends on where those calls sit.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class EcransTests
{
    /// <summary>
    /// GameObject.Find returns only active objects, so this reports whether the named object is
    /// currently shown.
    /// </summary>
    static bool Actif(string nom) => GameObject.Find(nom) != null;

    [Fact]
    public void Trois_reponses_bonne_reponse_points_etat_9_mission_liee_rouverte_et_sauvee()
    {
        Jeu.Nouveau();
        Jeu.Ouvrir("Le clocher", "3reponses");
        Assert.Equal("En quelle année le clocher a-t-il été achevé ?\nRegardez la plaque.", Jeu.Trouver<Text>("question").text);

        GameObject.Find("ecran").SendMessage("test_reponse_2");
        Assert.Equal("Bravo, le clocher date de 1720 !", Jeu.Trouver<Text>("texte_fin").text);
        Assert.Equal(3, GameControl.control.animation_intro_carte_mission_debloquee_1);

        // A new GameControl reads back what was saved.
        GameControl.control = null;
        // Because the old instance is cleared first, the totals and states checked below can only
        // come from what was written to disk.
        new GameObject().AddComponent<GameControl>();
        Assert.Equal(new[] { 10, 0, 5, 0 }, new[] { GameControl.control.total_competence_1, GameControl.control.total_competence_2,
            GameControl.control.total_competence_3, GameControl.control.total_competence_4 });
        Assert.Equal(9, Jeu.Etat(2).progression_etat);
        // List.Find returns null when no entry matches, so this asserts that an entry for mission
        // 3 now exists with state 0.
        Assert.Equal(0, Jeu.Etat(3).progression_etat);
    }

    [Fact]
    public void Trois_reponses_mauvaise_reponse_rouge_et_bloquee_cinq_minutes()
    {
        Jeu.Nouveau();
        Jeu.Ouvrir("La fontaine", "3reponses");
        Assert.False(Actif("popup_perdu_bloque_2jours"));

        GameObject.Find("ecran").SendMessage("test_reponse_1");
        Player.Frame();
        Assert.Equal(255f, Jeu.Trouver<Text>("reponse_1").color.r);
        Assert.Equal(0f, Jeu.Trouver<Text>("reponse_1").color.g);
        Assert.False(Actif("popup_victoire_gains"));
        // Right after the wrong answer, just under five minutes of the block remain, so the
        // countdown shows 4 whole minutes.
        Assert.StartsWith("0H:4m", Jeu.Trouver<Text>("text_time_left").text);
        Assert.Equal(0, Jeu.Etat(4).progression_etat);

        // Reloading the scene shows the blocking popup while the attempt date is still recent.
        SceneManager.LoadScene("3reponses");
        Player.Frame();
        Assert.True(Actif("popup_perdu_bloque_2jours"));

        // Moving the attempt date back 5.1 minutes goes just past the five-minute block. The "O"
        // format is the round-trip form that the stored date uses.
        Jeu.Etat(4).progression_date_essai_3reponses = DateTime.Now.AddMinutes(-5.1).ToString("O");
        SceneManager.LoadScene("3reponses");
        Player.Frame();
        Assert.False(Actif("popup_perdu_bloque_2jours"));
    }

    [Fact]
    public void Enigme_casse_et_accents_ignores()
    {
        // Seeds mission 3 at state 0 with an attempt dated two days earlier, so the riddle opens
        // from saved progress.
        Jeu.Nouveau((3, 0));
        Jeu.Ouvrir("Le parvis", "enigme");
        Jeu.Trouver<Text>("reponse_joueur").text = "eglise";
        GameObject.Find("ecran").SendMessage("test_reponse");

        Assert.Equal("Bien vu, c'est l'église Saint-Pierre.\nElle ouvre à 9 h.", Jeu.Trouver<Text>("texte_fin").text);
        Assert.Equal(9, Jeu.Etat(3).progression_etat);
        Assert.Equal(10, GameControl.control.total_competence_2);
    }

    [Fact]
    public void Enigme_mauvaise_reponse_secoue_rougit_et_ne_sauve_rien()
    {
        Jeu.Nouveau();
        Jeu.Ouvrir("Le pont", "enigme");
        // The accent and trailing space don't turn this into a match, so the answer counts as
        // wrong.
        Jeu.Trouver<Text>("reponse_joueur").text = "écureuil ";
        GameObject.Find("ecran").SendMessage("test_reponse");

        RectTransform bloc = (RectTransform)GameObject.Find("bloc_reponse_joueur").transform;
        Player.Run(0.1f);
        Assert.NotEqual(0f, bloc.anchoredPosition.x);
        Player.RunUntilIdle();
        // Once the shake animation ends, the block is back at x = 0 to within three decimals.
        Assert.Equal(0f, bloc.anchoredPosition.x, 3);
        Assert.Equal(0f, bloc.GetComponent<Image>().color.g);
        Assert.False(Actif("popup_victoire_gains"));
        Assert.Null(Jeu.Etat(6));
        // With no seeded progression, Nouveau writes no file, so an empty folder means the wrong
        // answer saved nothing.
        Assert.Empty(System.IO.Directory.GetFiles(Application.persistentDataPath));
    }

    [Fact]
    public void Evenement_texte_image_et_lien()
    {
        Jeu.Nouveau();
        Jeu.Ouvrir("La place du marché", "evenement");
        Image image = Jeu.Trouver<Image>("image_evenement");
        Assert.Equal("Depuis le Moyen Âge, le marché se tient ici chaque samedi.\nCherchez la vieille halle.", Jeu.Trouver<Text>("texte").text);
        Assert.Equal((64f, 48f), (image.sprite.rect.width, image.sprite.rect.height));
        // The image starts fully transparent and is partly or fully visible after one second of
        // fading in.
        Assert.Equal(0f, image.canvasRenderer.GetAlpha(), 2);
        Player.Run(1);
        Assert.InRange(image.canvasRenderer.GetAlpha(), 0.3f, 1f);

        GameObject.Find("ecran").SendMessage("open_url");
        Assert.Equal("https://www.example.org/marche", Application.openedURL);
    }

    [Fact]
    public void Evenement_sans_lien_cache_le_bouton()
    {
        Jeu.Nouveau();
        Jeu.Ouvrir("Le lavoir", "evenement");
        Assert.False(Actif("bt_plus_dinfo"));
    }
}
