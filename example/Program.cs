/*
 * Drives the game's scenes from the command line: Main reads a command from the first argument,
 * loads the scene it names through SceneManager and steps the player frame by frame. It sends the
 * messages that a tap or button press would send, then prints what the named scene objects show.
 * Scenes must be registered and the save folder set before any load, because the first GameControl
 * reads its save while the scene loads. Most screen commands go through Ecran, which replays the
 * map, a marker tap, the screen and the return, with GameControl.control carrying the chosen
 * mission across loads.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part of the Unity player: registers the scenes, runs the frames, turns the arguments into
/// taps, clicks and typed text, and prints what each screen shows. The player log goes to standard error.
/// </summary>
public static class Program
{
    /// <summary>
    /// Erreur prints this and returns 2 for any command or argument count that no switch case
    /// accepts.
    /// </summary>
    const string usage = "usage: carte [id] | 3reponses <id> <1|2|3> | enigme <id> <réponse> | evenement <id> | "
        + "classement <adresse> | qualite <basse|moyenne|haute> | suivant | ar [plateforme]";

    public static int Main(string[] args)
    {
        // Set before the first scene loads, because the first GameControl reads progression.json
        // and joueur.json from this folder when it wakes; the environment variable lets separate
        // runs keep separate saves.
        Application.persistentDataPath = Environment.GetEnvironmentVariable("CARTE_SAUVEGARDE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "carte_missions");
        Scenes.Enregistrer();
        string commande = args.FirstOrDefault();
        int id = 0;
        // For every command except the three whose second argument is text (address, quality
        // level, platform), that argument must parse as a mission id: "carte 12" sets id to 12,
        // while "carte abc" prints usage and returns 2.
        if (args.Length > 1 && commande != "classement" && commande != "qualite" && commande != "ar" && !int.TryParse(args[1], out id))
            return Erreur(usage);

        switch (commande)
        {
            case "carte":
                Carte();
                // Without an id only the map is printed; with one the marker is also tapped, and
                // Tap's 2 becomes the exit code when no marker exists.
                return args.Length > 1 ? Tap(id) : 0;
            // Only answers 1, 2 or 3 match; any other answer falls through to the default case and
            // prints usage.
            case "3reponses" when args.Length == 3 && args[2] is "1" or "2" or "3":
                return Ecran(id, "3reponses", () => TroisReponses(args[2]));
            case "enigme" when args.Length == 3:
                return Ecran(id, "enigme", () => Enigme(args[2]));
            case "evenement" when args.Length == 2:
                return Ecran(id, "evenement", Evenement);
            case "classement" when args.Length == 2:
                // Set before the scene loads, because the classement builder copies this value
                // into the leaderboard script when it builds the scene.
                Scenes.adresse_classement = args[1];
                return Classement();
            case "qualite" when args.Length == 2 && args[1] is "basse" or "moyenne" or "haute":
                SceneManager.LoadScene("options");
                Player.Frame();
                // The message name is built from the level, so "haute" sends quality_haute; the
                // printed level is read back from QualitySettings afterwards.
                GameObject.Find("boutons_qualite").SendMessage("quality_" + args[1]);
                Console.WriteLine("niveau de qualité: " + QualitySettings.GetQualityLevel());
                return 0;
            case "suivant" when args.Length == 1:
                SceneManager.LoadScene("chargement");
                Player.Frame();
                Console.WriteLine("scène: " + SceneManager.GetActiveScene().name);
                // The active scene is printed before and after the message, so the output shows
                // whether next_scene switched scenes.
                GameObject.Find("suite").SendMessage("next_scene");
                Console.WriteLine("scène après next_scene: " + SceneManager.GetActiveScene().name);
                return 0;
            case "ar" when args.Length <= 2:
                // With no platform argument the scene runs as LinuxPlayer.
                return RealiteAugmentee(args.Skip(1).FirstOrDefault() ?? "LinuxPlayer");
            default:
                return Erreur(usage);
        }
    }

    /// <summary>
    /// Writes to standard output, like the screens, and returns 2, the failure exit code used
    /// throughout.
    /// </summary>
    static int Erreur(string message)
    {
        Console.WriteLine(message);
        return 2;
    }

    /// <summary>
    /// Yields null when Find returns no object; line breaks become " / " so each field stays on one
    /// output line. The named object must carry a Text.
    /// </summary>
    static string Texte(string nom) => GameObject.Find(nom)?.GetComponent<Text>().text.Replace("\n", " / ");

    /// <summary>
    /// Popups are opened and closed with SetActive, and Unity's Find returns only active objects,
    /// so this reads as "is it shown".
    /// </summary>
    static bool Actif(string nom) => GameObject.Find(nom) != null;

    /// <summary>
    /// Only the green channel is tested: (1, 0, 0) prints "en rouge", and the default (1, 1, 1) or
    /// any other green prints "en blanc".
    /// </summary>
    static string Couleur(Graphic g) => g.color.g == 0 ? "en rouge" : "en blanc";

    // The map, run until its animations end.
    static void Carte()
    {
        SceneManager.LoadScene("carte");
        Player.Frame();
        // Taken after one frame and before the animations run: markers still above the height 7 at
        // that point are the ones that then drop, so they are remembered here for labelling later.
        var tombent = GameControl.control.MissionsData_List.Select(m => GameObject.Find(m.titre)).Where(g => g != null && g.transform.position.y > 7).ToList();
        Player.RunUntilIdle();
        Console.WriteLine("carte:");
        foreach (MissionsData m in GameControl.control.MissionsData_List)
        {
            GameObject marqueur = GameObject.Find(m.titre);
            if (marqueur == null)
            {
                Console.WriteLine($"  {m.id_mission} {m.titre} ({m.mecanisme}): pas de marqueur");
                continue;
            }
            // A marker whose Cylinder child exists but is inactive is labelled finished; markers
            // built without a Cylinder child get no label.
            string termine = marqueur.transform.Find("Cylinder") is Transform c && !c.gameObject.activeSelf ? ", sans cylindre ni rotation" : "";
            string arrive = tombent.Contains(marqueur) ? ", descendu du ciel" : "";
            Console.WriteLine($"  {m.id_mission} {m.titre} ({m.mecanisme}): état {marqueur.GetComponent<touch_event_markeur>().progression_etat} en {marqueur.transform.position}{termine}{arrive}");
        }
        Console.WriteLine("caméra en " + GameObject.Find("Main Camera").transform.position);
        Console.WriteLine("popup tutoriel: " + (Actif("popup_tutoriel_carte") ? "ouverte" : "fermée"));
    }

    static int Tap(int id)
    {
        // Markers are named after mission titles, so the id is first turned into a title; an
        // unknown id or a missing marker both end in error 2.
        MissionsData mission = GameControl.control.MissionsData_List.Find(m => m.id_mission == id);
        GameObject marqueur = mission == null ? null : GameObject.Find(mission.titre);
        if (marqueur == null) return Erreur($"pas de marqueur pour la mission {id} sur la carte");
        // Sent as Unity would on a click on the marker's collider: it stores the chosen mission in
        // GameControl and fills the detail popup's title, which is then read back.
        marqueur.SendMessage("OnMouseDown");
        Console.WriteLine($"tap sur {mission.titre}: mission choisie {GameControl.control.current_mission_selected}, popup détail \"{Texte("titre")}\"");
        return 0;
    }

    // The map, a tap on the mission's marker, its screen, then back to the map.
    static int Ecran(int id, string scene, Action jouer)
    {
        Carte();
        // Tap has already printed the error, so only the code is passed on.
        if (Tap(id) != 0) return 2;
        SceneManager.LoadScene(scene);
        Player.Frame();
        // Runs after one frame, so the screen's start code has already filled its texts from the
        // selected mission.
        jouer();
        SceneManager.LoadScene("carte");
        // The map is printed a second time, showing the state and markers after the screen's
        // result.
        Carte();
        return 0;
    }

    static void TroisReponses(string choix)
    {
        Console.WriteLine($"{Texte("titre")}: {Texte("question")}");
        Console.WriteLine($"  1. {Texte("reponse_1")}  2. {Texte("reponse_2")}  3. {Texte("reponse_3")}");
        // When the blocked popup is still shown after the first frame, no answer is sent; only the
        // remaining wait is printed.
        if (Actif("popup_perdu_bloque_2jours"))
        {
            Console.WriteLine($"bloqué: réessayer dans {Texte("text_time_left")}; le choix {choix} n'atteint pas les boutons");
            return;
        }
        // The handler name is built from the choice: "2" sends test_reponse_2.
        GameObject.Find("ecran").SendMessage("test_reponse_" + choix);
        Player.Frame();
        // One frame after the answer, an active victory popup means a win and the totals are
        // printed; otherwise the chosen answer's colour and the new wait time are printed.
        if (Actif("popup_victoire_gains"))
            Console.WriteLine($"victoire: {Texte("texte_fin")} (compétences {GameControl.control.total_competence_1}, {GameControl.control.total_competence_2}, "
                + $"{GameControl.control.total_competence_3}, {GameControl.control.total_competence_4})");
        else
            Console.WriteLine($"perdu: réponse {choix} {Couleur(GameObject.Find("reponse_" + choix).GetComponent<Text>())}; bloqué, réessayer dans {Texte("text_time_left")}");
    }

    static void Enigme(string reponse)
    {
        Console.WriteLine($"{Texte("titre")}: {Texte("question")}");
        // The answer is written straight into the player's Text, as typing would, before
        // test_reponse reads it.
        GameObject.Find("reponse_joueur").GetComponent<Text>().text = reponse;
        GameObject.Find("ecran").SendMessage("test_reponse");
        if (Actif("popup_victoire_gains"))
        {
            Console.WriteLine($"\"{reponse}\": victoire, {Texte("texte_fin")}");
            return;
        }
        // Taken before the shake runs so its offset can be sampled while it moves.
        RectTransform bloc = (RectTransform)GameObject.Find("bloc_reponse_joueur").transform;
        // At 0.3 s the box is partway through its shake; RunUntilIdle then lets it finish before
        // its end position and colour are read.
        Player.Run(0.3f);
        Console.Write($"\"{reponse}\": faux, la case tremble (décalée de {bloc.anchoredPosition.x:0.0})");
        Player.RunUntilIdle();
        Console.WriteLine($", revient en {bloc.anchoredPosition.x:0.0}, case {Couleur(bloc.GetComponent<Image>())}");
    }

    static void Evenement()
    {
        // Two seconds pass before reading, so the printed opacity is wherever the image's fade
        // stands at that time.
        Player.Run(2);
        Image image = GameObject.Find("image_evenement").GetComponent<Image>();
        Console.WriteLine($"{Texte("titre")}: {Texte("texte")}");
        Console.WriteLine(image.sprite == null ? "pas d'image" : $"image {image.sprite.rect.width}x{image.sprite.rect.height}, opacité {image.canvasRenderer.GetAlpha():0.00} après 2 s");
        if (!Actif("bt_plus_dinfo"))
        {
            Console.WriteLine("pas de bouton plus d'info");
            return;
        }
        // Application.openedURL holds the link that open_url asked to open.
        GameObject.Find("ecran").SendMessage("open_url");
        Console.WriteLine("plus d'info: ouvre " + Application.openedURL);
    }

    static int Classement()
    {
        SceneManager.LoadScene("classement");
        Player.RunUntilIdle();
        Transform liste = GameObject.Find("contenu_liste").transform;
        // GetComponentsInChildren also returns the list itself and every field inside a row, so
        // only direct children count as rows; inactive ones are skipped.
        foreach (Transform ligne in liste.GetComponentsInChildren<Transform>(false).Where(t => t.parent == liste))
        {
            string Champ(string nom) => ligne.Find(nom).GetComponent<Text>().text;
            // Fixed widths line up the table: rank right-aligned in 2, name left-aligned in 10,
            // each skill in 4, level in 7, then the avatar's sprite name.
            Console.WriteLine($"{Champ("numero"),2}. {Champ("utilisateur"),-10} {Champ("competence_1"),4} {Champ("competence_2"),4} {Champ("competence_3"),4} {Champ("competence_4"),4}  {Champ("niveau"),-7} {ligne.Find("Image").GetComponent<Image>().sprite.name}");
        }
        if (Actif("pop_up_info"))
            Console.WriteLine($"popup: {Texte("texte")}" + (Actif("bouton_info") ? " [bouton info]" : "") + (Actif("bouton_retour_accueil") ? " [retour à l'accueil]" : ""));
        return 0;
    }

    static int RealiteAugmentee(string plateforme)
    {
        // An unknown platform name prints every RuntimePlatform name; a valid name such as
        // "Android" parses to that value.
        if (!Enum.TryParse(plateforme, out RuntimePlatform platform)) return Erreur("plateformes: " + string.Join(", ", Enum.GetNames<RuntimePlatform>()));
        // Set before the scene loads so the scene's scripts see this platform from their first
        // frame.
        Application.platform = platform;
        SceneManager.LoadScene("ar");
        Player.Frame();
        Console.WriteLine($"{platform}: {Vuforia.VuforiaRuntime.Instance.UnityPlayer?.GetType().Name}, Vuforia démarré: {Vuforia.VuforiaRuntime.Instance.Started}");
        var cible = GameObject.Find("ImageTarget").GetComponent<Vuforia.TrackableBehaviour>();
        // The target reports TRACKED and then NO_POSE; after each, the model's renderer, collider
        // and wireframe switches are printed.
        foreach (var statut in new[] { Vuforia.TrackableBehaviour.Status.TRACKED, Vuforia.TrackableBehaviour.Status.NO_POSE })
        {
            cible.SignalerStatut(statut);
            GameObject modele = GameObject.Find("modele");
            Console.WriteLine($"cible {statut}: rendu {modele.GetComponent<Renderer>().enabled}, collision {modele.GetComponent<Collider>().enabled}, "
                + $"fil de fer {modele.GetComponent<Vuforia.WireframeBehaviour>().enabled}");
        }
        return 0;
    }
}
