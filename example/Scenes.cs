/*
 * Builds each scene of the game in code, one builder per scene name, which Enregistrer hands to
 * the player so that SceneManager.LoadScene runs it. Builders create objects under the names that
 * the scripts and Program look up with GameObject.Find, and fill the fields the scripts read, so a
 * renamed object or an unset field shows up as a null at run time. Screens that use mission data
 * first add a GameControl; only the first one survives scene loads, and later copies destroy
 * themselves. Objects start active unless a builder says otherwise.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built in code as the Unity scenes would hold them: the objects, names and wiring
/// that the scripts look up. Registered by name, as in the build settings.
/// </summary>
public static class Scenes
{
    /// <summary>The leaderboard server's address that the classement scene gives its script.</summary>
    public static string adresse_classement = "http://leaderboard.example/index.php";

    /// <summary>
    /// Must run before any LoadScene; the keys are the exact names that Program passes to
    /// LoadScene.
    /// </summary>
    public static void Enregistrer()
    {
        Player.AddScene("carte", Carte);
        Player.AddScene("3reponses", TroisReponses);
        Player.AddScene("enigme", Enigme);
        Player.AddScene("evenement", Evenement);
        Player.AddScene("classement", Classement);
        // The options and chargement scenes hold only the object that receives Program's message;
        // introduction holds one empty object so that loading it by name succeeds.
        Player.AddScene("options", () => new GameObject("boutons_qualite").AddComponent<change_quality>());
        Player.AddScene("chargement", () => new GameObject("suite").AddComponent<auto_next_scene_event>());
        Player.AddScene("introduction", () => new GameObject("introduction"));
        Player.AddScene("ar", RealiteAugmentee);
    }

    /// <summary>
    /// Every object gets a RectTransform, as UI objects do; a null parent leaves it at the root,
    /// and actif false creates it hidden, which also hides it and its children from Find.
    /// </summary>
    static GameObject Objet(string nom, GameObject parent = null, bool actif = true)
    {
        var g = new GameObject(nom, typeof(RectTransform));
        g.transform.SetParent(parent?.transform);
        g.SetActive(actif);
        return g;
    }

    /// <summary>
    /// Returns only the new component, so callers can put it straight into a script's field while
    /// the object stays findable by name.
    /// </summary>
    static T Composant<T>(string nom, GameObject parent = null) where T : Component, new() => Objet(nom, parent).AddComponent<T>();

    /// <summary>
    /// The GameControl's Awake loads the missions and the save only for the first one created;
    /// later copies destroy themselves.
    /// </summary>
    static void Donnees() => new GameObject("GameControl").AddComponent<GameControl>();

    /// <summary>
    /// The Collider lets a tap reach the touch script; each name in enfants becomes an empty child,
    /// such as Cylinder or rotation_container.
    /// </summary>
    static GameObject Marqueur(GameObject prefabs, string nom, params string[] enfants)
    {
        GameObject marqueur = Objet(nom, prefabs);
        marqueur.AddComponent<touch_event_markeur>();
        marqueur.AddComponent<Collider>();
        foreach (string enfant in enfants) Objet(enfant, marqueur);
        return marqueur;
    }

    static void Carte()
    {
        Donnees();
        GameObject position = new GameObject("ma_position_model");
        // With origin 45, 5 and the default scale, a mission at latitude 45.001 lands at z = 0.001
        // × 100000 = 100, and one at longitude 5.001 lands at x ≈ 100 × cos 45° ≈ 70.7.
        LatLong_Conversion conversion = position.AddComponent<LatLong_Conversion>();
        conversion.origine_lat = 45.0f;
        conversion.origine_lon = 5.0f;
        // The player's marker sits at height 7, the same height above which Program counts a
        // marker as falling.
        position.transform.position = new Vector3(50, 7, 100);

        var camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0, -1853.1f, 2070f);
        camera.AddComponent<Lean.Touch.LeanZoomCameraSmooth>();

        // Prefabs are not in a Unity scene: here they wait under an object that is not active.
        GameObject prefabs = Objet("prefabs", null, false);
        // Only the event marker has a fanion1 child, and it carries the Animator.
        GameObject evenement = Marqueur(prefabs, "Marqueur_mission_evenement", "fanion1");
        evenement.transform.Find("fanion1").gameObject.AddComponent<Animator>();

        GameObject popup_detail = Objet("popup_detail_mission");
        GameObject popup_info = Objet("popup_info_mission");
        Loop_Missions carte = new GameObject("Loop_Missions").AddComponent<Loop_Missions>();
        carte.Marqueur_mission_evenement = evenement;
        // The jeux and marqueur prefabs carry Cylinder and rotation_container children; Program's
        // finished label depends on the Cylinder child.
        carte.Marqueur_mission_jeux = Marqueur(prefabs, "Marqueur_mission_jeux", "Cylinder", "rotation_container");
        carte.Marqueur_mission_marqueur = Marqueur(prefabs, "Marqueur_mission_marqueur", "Cylinder", "rotation_container");
        carte.Marqueur_mission_tresor = Marqueur(prefabs, "Marqueur_mission_tresor");
        carte.laCamera = camera.transform;
        carte.Camera = camera.AddComponent<Camera>();
        carte.lezoomcamera = camera;
        carte.popup_info_mission = popup_info;
        carte.text_popup_info_mission = Composant<Text>("texte", popup_info);
        carte.popup_detail_mission = popup_detail;
        // This titre under the detail popup is the text Program reads after a tap; the info popup
        // and the detail popup each also hold a child named texte.
        carte.titre_popup_detail_mission = Composant<Text>("titre", popup_detail);
        carte.text_popup_detail_mission = Composant<Text>("texte", popup_detail);
        carte.son_clic_evenement = Composant<AudioSource>("son_clic_evenement");
        carte.son_clic_markeur = Composant<AudioSource>("son_clic_markeur");
        carte.son_clic_jeu = Composant<AudioSource>("son_clic_jeu");
        carte.position_markeur_joueur = position.transform;
        // Created hidden, so Program reports the tutorial closed until open_popup_tutoriel
        // activates it.
        carte.popup_tutoriel_carte = Objet("popup_tutoriel_carte", null, false);
        carte.popup_tutoriel_carte.AddComponent<popup_tutoriel>();
    }

    static void TroisReponses()
    {
        Donnees();
        // Both popups start active, so Program sees them open unless the screen's script hides
        // them.
        GameObject victoire = Objet("popup_victoire_gains");
        GameObject bloque = Objet("popup_perdu_bloque_2jours");
        get_3reponses_localdata ecran = new GameObject("ecran").AddComponent<get_3reponses_localdata>();
        ecran.titre_enigme = Composant<Text>("titre");
        ecran.question_enigme = Composant<Text>("question");
        ecran.reponse_1 = Composant<Text>("reponse_1");
        ecran.reponse_2 = Composant<Text>("reponse_2");
        ecran.reponse_3 = Composant<Text>("reponse_3");
        ecran.popup_victoire_gains = victoire;
        ecran.texte_fin = Composant<Text>("texte_fin", victoire);
        ecran.son_victoire = Composant<AudioSource>("son_victoire");
        ecran.son_perdu = Composant<AudioSource>("son_perdu");
        ecran.popup_perdu_bloque_2jours = bloque;
        ecran.text_time_left = Composant<Text>("text_time_left", bloque);
    }

    static void Enigme()
    {
        Donnees();
        GameObject victoire = Objet("popup_victoire_gains");
        GameObject bloc = Objet("bloc_reponse_joueur");
        // This Image's colour is what Program reports after a wrong answer, and the box's
        // RectTransform is what it samples during the shake.
        bloc.AddComponent<Image>();
        get_enigme_localdata ecran = new GameObject("ecran").AddComponent<get_enigme_localdata>();
        ecran.titre_enigme = Composant<Text>("titre");
        ecran.question_enigme = Composant<Text>("question");
        ecran.bloc_reponse_joueur = bloc;
        ecran.reponse_joueur = Composant<Text>("reponse_joueur", bloc);
        ecran.popup_victoire_gains = victoire;
        ecran.texte_fin = Composant<Text>("texte_fin", victoire);
        ecran.son_victoire = Composant<AudioSource>("son_victoire");
        ecran.son_perdu = Composant<AudioSource>("son_perdu");
    }

    static void Evenement()
    {
        Donnees();
        get_evenement_localdata ecran = new GameObject("ecran").AddComponent<get_evenement_localdata>();
        ecran.titre_evenement = Composant<Text>("titre");
        ecran.texte_evenement = Composant<Text>("texte");
        // The script gets the object rather than the Image; Program reaches the Image again
        // through Find.
        ecran.image_evenement = Composant<Image>("image_evenement").gameObject;
        ecran.bt_plus_dinfo = Objet("bt_plus_dinfo");
    }

    static void Classement()
    {
        GameObject popup = Objet("pop_up_info");
        pop_up_info_script info = popup.AddComponent<pop_up_info_script>();
        info.texte_popup_info = Composant<Text>("texte", popup);
        info.bouton_popup_info = Objet("bouton_info", popup);
        info.bouton_retour_accueil = Objet("bouton_retour_accueil", popup);

        // Created hidden at the root, outside contenu_liste, so the template never counts as a
        // row.
        GameObject ligne = Objet("ligne_classement_Template", null, false);
        foreach (string nom in new[] { "numero", "utilisateur", "competence_1", "competence_2", "competence_3", "competence_4", "niveau" })
            Composant<Text>(nom, ligne);
        Composant<Image>("Image", ligne);

        classement ecran = new GameObject("classement").AddComponent<classement>();
        // Copied when the scene is built; changing adresse_classement later has no effect on a
        // scene already loaded.
        ecran.adresse_serveur_classement = adresse_classement;
        ecran.pop_up_info = popup;
        ecran.ligne_classement_Template = ligne;
        ecran.contenu_liste = Objet("contenu_liste");
        // Sprites are given only a name, enough for Program to print which avatar each row
        // received.
        ecran.boy_1 = new Sprite { name = "boy_1" };
        ecran.boy_2 = new Sprite { name = "boy_2" };
        ecran.boy_3 = new Sprite { name = "boy_3" };
        ecran.boy_4 = new Sprite { name = "boy_4" };
        ecran.girl_1 = new Sprite { name = "girl_1" };
        ecran.girl_2 = new Sprite { name = "girl_2" };
        ecran.girl_3 = new Sprite { name = "girl_3" };
        ecran.girl_4 = new Sprite { name = "girl_4" };
    }

    static void RealiteAugmentee()
    {
        var camera = new GameObject("ARCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<Vuforia.VideoBackgroundBehaviour>();

        var cible = new GameObject("ImageTarget");
        // The TrackableName is the name of the target that the AR scene tracks.
        cible.AddComponent<Vuforia.TrackableBehaviour>().TrackableName = "affiche_du_musee";
        cible.AddComponent<Vuforia.WireframeTrackableEventHandler>();
        GameObject modele = Objet("modele", cible);
        // The renderer, collider and wireframe all start disabled, so any change that Program
        // prints after a status comes from the event handler.
        modele.AddComponent<Renderer>().enabled = false;
        modele.AddComponent<Collider>().enabled = false;
        modele.AddComponent<Vuforia.WireframeBehaviour>().enabled = false;
    }
}
