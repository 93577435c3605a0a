/*
 * Runs a free-text riddle screen for the mission chosen in
 * GameControl.control.current_mission_selected. Start loads the mission and fills the title and
 * question; test_reponse compares what the player typed with the stored answer, ignoring case and
 * accents. A match adds the mission's four competence points, marks the mission with state 9,
 * reopens linked missions in state 8, saves and shows the victory popup. A miss only shakes and
 * reddens the answer box, writing no progression and no wait time, so the player can try again at
 * once.
 */
using UnityEngine;
using UnityEngine.UI; // Required when Using UI elements.
using DG.Tweening;



public class get_enigme_localdata : MonoBehaviour {
    int current_id_mission;
    MissionsData mission_infos;
    ProgressionData MissionProgressionData_infos;
    /// <summary>
    /// Scratch slot for whichever linked mission is being checked; it ends up holding the last one
    /// looked at.
    /// </summary>
    ProgressionData MissionLieeProgressionData_infos;

    public Text titre_enigme;
    public Text question_enigme;

    public Text reponse_joueur;
    /// <summary>
    /// The box that holds the typed answer, shaken and tinted on a wrong answer.
    /// </summary>
    public GameObject bloc_reponse_joueur;

    
    string reponse_enigme;

    public GameObject popup_victoire_gains;
    public Text texte_fin;

    public AudioSource son_victoire;
    public AudioSource son_perdu;


    // Use this for initialization
    void Start() {

        popup_victoire_gains.SetActive(false);

        current_id_mission = GameControl.control.current_mission_selected;
        Debug.Log(current_id_mission);
        // Find returns the first mission with this id; the methods below assume one was found.
        mission_infos = GameControl.control.MissionsData_List.Find(x => x.id_mission == current_id_mission);
        Debug.Log(mission_infos.id_mission + " - " + mission_infos.question_jeux + " - " + mission_infos.reponse_jeux + " - " + mission_infos.titre_jeux + " - " + mission_infos.points_competence_1 + " - " + mission_infos.points_competence_2 + " - " + mission_infos.points_competence_3 + " - " + mission_infos.points_competence_4);

        titre_enigme.text = mission_infos.titre_jeux;
        // Turns the literal two-character sequence backslash-n stored in the data into real line
        // breaks.
        question_enigme.text = mission_infos.question_jeux.Replace("\\n", "\n");
        reponse_enigme = mission_infos.reponse_jeux;
    }



    /// <summary>
    /// Called from the answer control; grants the rewards only when the typed text matches.
    /// </summary>
    public void test_reponse()
    {
        

        string completeWord = reponse_joueur.text;
        string match = reponse_enigme;

        // IgnoreCase with IgnoreNonSpace under the current culture makes "Été" equal "ete", since
        // accents are nonspacing marks; spaces and punctuation still count.
        if (System.String.Compare(completeWord, match, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.CompareOptions.IgnoreCase | System.Globalization.CompareOptions.IgnoreNonSpace) == 0)
        {
            son_victoire.Play();
            Debug.Log("bravo");
            GameControl.control.total_competence_1 = GameControl.control.total_competence_1 + mission_infos.points_competence_1;
            GameControl.control.total_competence_2 = GameControl.control.total_competence_2 + mission_infos.points_competence_2;
            GameControl.control.total_competence_3 = GameControl.control.total_competence_3 + mission_infos.points_competence_3;
            GameControl.control.total_competence_4 = GameControl.control.total_competence_4 + mission_infos.points_competence_4;
            GameControl.control.Save_joueur_local();

            // The old entry of this mission is removed before the state-9 entry is added, so one
            // entry per mission remains.
            MissionProgressionData_infos = GameControl.control.ProgressionData_List.Find(x => x.progression_mission == mission_infos.id_mission);
            if (GameControl.control.ProgressionData_List.Contains(MissionProgressionData_infos))
            {
                GameControl.control.ProgressionData_List.Remove(MissionProgressionData_infos);
            }
            GameControl.control.ProgressionData_List.Add(new ProgressionData(mission_infos.id_mission, 9, System.DateTime.Now.ToString("O")));


            // A link id of 0 means none; each of the three links reopens its mission only when its
            // entry is in state 8.
            if (mission_infos.debloque_la_mission_1 != 0)
            {
                MissionLieeProgressionData_infos = GameControl.control.ProgressionData_List.Find(x => x.progression_mission == mission_infos.debloque_la_mission_1);

                //premiere chose on vérifie que la mission n'a pas déjà été faite, car ces ouverture peuvent revenir en attente sinon
                if (GameControl.control.ProgressionData_List.Contains(MissionLieeProgressionData_infos) && MissionLieeProgressionData_infos.progression_etat == 8)
                {
                    GameControl.control.ProgressionData_List.Remove(MissionLieeProgressionData_infos);
                    // Reopened missions get state 0 and a timestamp two days in the past, and
                    // their id is stored in GameControl for the unlock animation.
                    GameControl.control.ProgressionData_List.Add(new ProgressionData(mission_infos.debloque_la_mission_1, 0, System.DateTime.Now.AddDays(-2).ToString("O")));
                    GameControl.control.animation_intro_carte_mission_debloquee_1 = mission_infos.debloque_la_mission_1;
                }
            }

            if (mission_infos.debloque_la_mission_2 != 0)
            {
                MissionLieeProgressionData_infos = GameControl.control.ProgressionData_List.Find(x => x.progression_mission == mission_infos.debloque_la_mission_2);

                //premiere chose on vérifie que la mission n'a pas déjà été faite, car ces ouverture peuvent revenir en attente sinon
                if (GameControl.control.ProgressionData_List.Contains(MissionLieeProgressionData_infos) && MissionLieeProgressionData_infos.progression_etat == 8)
                {
                    GameControl.control.ProgressionData_List.Remove(MissionLieeProgressionData_infos);
                    GameControl.control.ProgressionData_List.Add(new ProgressionData(mission_infos.debloque_la_mission_2, 0, System.DateTime.Now.AddDays(-2).ToString("O")));
                    GameControl.control.animation_intro_carte_mission_debloquee_2 = mission_infos.debloque_la_mission_2;
                }
            }

            if (mission_infos.debloque_la_mission_3 != 0)
            {
                MissionLieeProgressionData_infos = GameControl.control.ProgressionData_List.Find(x => x.progression_mission == mission_infos.debloque_la_mission_3);

                //premiere chose on vérifie que la mission n'a pas déjà été faite, car ces ouverture peuvent revenir en attente sinon
                if (GameControl.control.ProgressionData_List.Contains(MissionLieeProgressionData_infos) && MissionLieeProgressionData_infos.progression_etat == 8)
                {
                    GameControl.control.ProgressionData_List.Remove(MissionLieeProgressionData_infos);
                    GameControl.control.ProgressionData_List.Add(new ProgressionData(mission_infos.debloque_la_mission_3, 0, System.DateTime.Now.AddDays(-2).ToString("O")));
                    GameControl.control.animation_intro_carte_mission_debloquee_3 = mission_infos.debloque_la_mission_3;
                }
            }
            // A single save persists this mission's state and every linked change above.
            GameControl.control.Save_progression_local();

            // The ending text also gets its escaped line breaks turned into real ones before the
            // popup shows.
            texte_fin.text = mission_infos.texte_fin.Replace("\\n", "\n");

            popup_victoire_gains.SetActive(true);

        }
        else
        {
            
            // DOTween shakes the box's anchored position for 2 seconds with strength 10, vibrato
            // 2, no randomness and no pixel snapping, easing out at the end.
            bloc_reponse_joueur.GetComponent<RectTransform>().DOShakeAnchorPos(2f, 10f, 2, 0f, false, true);
            son_perdu.Play();

            // Unity Color takes 0 to 1 components, so 255 works as full red.
            var colorchange = new Color(255f, 0f, 0f); // rouge
            bloc_reponse_joueur.GetComponent<Image>().color = colorchange;

            Debug.Log("perdu");

        }
    }


    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Resets the answer box to white after a red failure tint.
    /// </summary>
    public void bloc_reponse_blanc()
    {
        var colorchange = new Color(255f, 255f, 255f); // blanc
        bloc_reponse_joueur.GetComponent<Image>().color = colorchange;
    }
}
