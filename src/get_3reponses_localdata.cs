/*
 * Runs a three-choice riddle screen for the mission chosen in
 * GameControl.control.current_mission_selected, checking the tapped option against the mission's
 * answer text. Start loads the mission, fills the labels and shows a lockout popup when the last
 * wrong try was under five minutes ago. A correct pick adds the mission's four competence points,
 * marks the mission with state 9, reopens linked missions that sit in state 8 and saves. A wrong
 * pick turns the label red, stamps the current time on the mission's progression entry and starts
 * the countdown that Update draws every frame.
 */
using UnityEngine;
using UnityEngine.UI; // Required when Using UI elements.


public class get_3reponses_localdata : MonoBehaviour {
    /// <summary>
    /// Copied from GameControl.control.current_mission_selected in Start and used only as the
    /// lookup key.
    /// </summary>
    int current_id_mission;
    /// <summary>
    /// Mission row found in MissionsData_List by Start; every test_reponse method reads points,
    /// links and texts from it, so those methods assume Start found a match.
    /// </summary>
    MissionsData mission_infos;
    /// <summary>
    /// The progression entry of this mission, found again before each write because the list entry
    /// is removed and replaced rather than edited.
    /// </summary>
    ProgressionData MissionProgressionData_infos;
    /// <summary>
    /// Reused scratch slot for whichever linked mission is being checked; it holds only the last
    /// one looked at.
    /// </summary>
    ProgressionData MissionLieeProgressionData_infos;

    public Text titre_enigme;
    public Text question_enigme;

    public Text reponse_1;
    public Text reponse_2;
    public Text reponse_3;
    /// <summary>
    /// Copies of the three option texts, so an answer is checked against the mission data rather
    /// than against the label, whose text could change.
    /// </summary>
    string reponse_enigme_1;
    string reponse_enigme_2;
    string reponse_enigme_3;

    /// <summary>
    /// Correct answer text; a choice wins only when its option text equals this exactly, with case
    /// and accents counted.
    /// </summary>
    string reponse_enigme;

    public GameObject popup_victoire_gains;
    public Text texte_fin;

    public AudioSource son_victoire;
    public AudioSource son_perdu;

    //temps avant de pouvoir reessayer de merder l'enigme
    public GameObject popup_perdu_bloque_2jours;
    public Text text_time_left;
    /// <summary>
    /// Time of the last wrong try; it stays at the DateTime default when there is none, which makes
    /// Update's remaining time negative and hides the lockout popup.
    /// </summary>
    System.DateTime date_dernier_essai;

    // Use this for initialization
    void Start() {

        // Both popups start hidden; the lockout popup is shown again below only when the stored
        // try is recent.
        popup_victoire_gains.SetActive(false);
        //temps avant de pouvoir reessayer de merder l'enigme
        popup_perdu_bloque_2jours.SetActive(false);

        current_id_mission = GameControl.control.current_mission_selected;
        Debug.Log(current_id_mission);
        // List.Find returns the first mission with this id, so duplicate ids would be shadowed by
        // the earlier row.
        mission_infos = GameControl.control.MissionsData_List.Find(x => x.id_mission == current_id_mission);
        Debug.Log(mission_infos.id_mission + " - " + mission_infos.question_jeux + " - " + mission_infos.reponse_jeux + " - " + mission_infos.titre_jeux + " - " + mission_infos.points_competence_1 + " - " + mission_infos.points_competence_2 + " - " + mission_infos.points_competence_3 + " - " + mission_infos.points_competence_4);

        titre_enigme.text = mission_infos.titre_jeux;
        // Mission texts hold the two characters backslash and n; this turns them into real line
        // breaks for the Text component.
        question_enigme.text = mission_infos.question_jeux.Replace("\\n", "\n");
        reponse_enigme = mission_infos.reponse_jeux;

        reponse_1.text = mission_infos.parametre_jeux_a;
        reponse_2.text = mission_infos.parametre_jeux_b;
        reponse_3.text = mission_infos.parametre_jeux_c;

        reponse_enigme_1 = mission_infos.parametre_jeux_a;
        reponse_enigme_2 = mission_infos.parametre_jeux_b;
        reponse_enigme_3 = mission_infos.parametre_jeux_c;

        // The Contains test below skips the parse when Find found no entry for this mission.
        MissionProgressionData_infos = GameControl.control.ProgressionData_List.Find(x => x.progression_mission == mission_infos.id_mission);
        if (GameControl.control.ProgressionData_List.Contains(MissionProgressionData_infos))
        {
            // The stored value is written with the round-trip format "O" in the failure branches,
            // which DateTime.Parse reads back to the same instant.
            date_dernier_essai = System.DateTime.Parse(MissionProgressionData_infos.progression_date_essai_3reponses);
            Debug.Log("nombre d'heures : " + (System.DateTime.Now - date_dernier_essai).TotalDays.ToString());
            // Example: a wrong try saved 2 minutes ago gives TotalMinutes 2 < 5, so the lockout
            // popup opens and Update counts down the remaining 3 minutes.
            if ((System.DateTime.Now - date_dernier_essai).TotalMinutes < 5)
            {
                popup_perdu_bloque_2jours.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Bound to the first option; the three test_reponse methods share the same body and differ
    /// only in the option compared and the label tinted on failure.
    /// </summary>
    public void test_reponse_1()
    {
        if (reponse_enigme == reponse_enigme_1)
        {
            Debug.Log("bravo");
            son_victoire.Play();
            // Points are added before the progression change, and the player totals are saved on
            // their own through Save_joueur_local.
            GameControl.control.total_competence_1 = GameControl.control.total_competence_1 + mission_infos.points_competence_1;
            GameControl.control.total_competence_2 = GameControl.control.total_competence_2 + mission_infos.points_competence_2;
            GameControl.control.total_competence_3 = GameControl.control.total_competence_3 + mission_infos.points_competence_3;
            GameControl.control.total_competence_4 = GameControl.control.total_competence_4 + mission_infos.points_competence_4;
            GameControl.control.Save_joueur_local();

            


            // Removing the old entry before adding the new one keeps a single entry for this
            // mission in the list.
            MissionProgressionData_infos = GameControl.control.ProgressionData_List.Find(x => x.progression_mission == mission_infos.id_mission);
            if (GameControl.control.ProgressionData_List.Contains(MissionProgressionData_infos))
            {
                GameControl.control.ProgressionData_List.Remove(MissionProgressionData_infos);
            }
            // Winning writes state 9 with the current time and drops any earlier failure time, so
            // the lockout check in Start no longer applies.
            GameControl.control.ProgressionData_List.Add(new ProgressionData(mission_infos.id_mission, 9, System.DateTime.Now.ToString("O")));

            // A link id of 0 means no linked mission; each of the three links is handled by the
            // same block.
            if (mission_infos.debloque_la_mission_1 != 0)
            {
                MissionLieeProgressionData_infos = GameControl.control.ProgressionData_List.Find(x => x.progression_mission == mission_infos.debloque_la_mission_1);

                //premiere chose on vérifie que la mission n'a pas déjà été faite, car ces ouverture peuvent revenir en attente sinon
                if (GameControl.control.ProgressionData_List.Contains(MissionLieeProgressionData_infos) && MissionLieeProgressionData_infos.progression_etat == 8)
                {
                    GameControl.control.ProgressionData_List.Remove(MissionLieeProgressionData_infos);
                    // The unlocked mission is reset to state 0 with a timestamp two days in the
                    // past, and its id is kept in GameControl so another screen can play the
                    // unlock animation.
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

            // One save covers this mission and every linked mission changed above.
            GameControl.control.Save_progression_local();

            texte_fin.text = mission_infos.texte_fin;

            // The victory popup is shown last, after all totals and progression are stored.
            popup_victoire_gains.SetActive(true);
        }
        else
        {
            Debug.Log("perdu");
            // Unity Color takes 0 to 1 components, so 255 for red counts as full red.
            var colorchange = new Color(255f, 0f, 0f); // rouge
            reponse_1.color = colorchange;
            son_perdu.Play();

            //suppression de l'ancienne date s'il y en avait une dans les data
            MissionProgressionData_infos = GameControl.control.ProgressionData_List.Find(x => x.progression_mission == mission_infos.id_mission);
            // A mission with no entry yet starts from state 0; an existing state is carried over
            // so a wrong try changes only the date.
            int progression_etat_temp = 0;
            if (GameControl.control.ProgressionData_List.Contains(MissionProgressionData_infos))
            {
                progression_etat_temp = MissionProgressionData_infos.progression_etat;
                GameControl.control.ProgressionData_List.Remove(MissionProgressionData_infos);
            }
            // The fresh timestamp is what Start compares on the next visit to decide whether the
            // lockout applies.
            GameControl.control.ProgressionData_List.Add(new ProgressionData(mission_infos.id_mission, progression_etat_temp, System.DateTime.Now.ToString("O")));
            GameControl.control.Save_progression_local();

            //gestion du temps pour le perdant
            date_dernier_essai = System.DateTime.Now;
            popup_perdu_bloque_2jours.SetActive(true);

        }
    }

    /// <summary>
    /// Same flow as test_reponse_1, tied to the second option and its label.
    /// </summary>
    public void test_reponse_2()
    {
        if (reponse_enigme == reponse_enigme_2)
        {
            Debug.Log("bravo");
            son_victoire.Play();
            GameControl.control.total_competence_1 = GameControl.control.total_competence_1 + mission_infos.points_competence_1;
            GameControl.control.total_competence_2 = GameControl.control.total_competence_2 + mission_infos.points_competence_2;
            GameControl.control.total_competence_3 = GameControl.control.total_competence_3 + mission_infos.points_competence_3;
            GameControl.control.total_competence_4 = GameControl.control.total_competence_4 + mission_infos.points_competence_4;
            GameControl.control.Save_joueur_local();

            MissionProgressionData_infos = GameControl.control.ProgressionData_List.Find(x => x.progression_mission == mission_infos.id_mission);
            if (GameControl.control.ProgressionData_List.Contains(MissionProgressionData_infos))
            {
                GameControl.control.ProgressionData_List.Remove(MissionProgressionData_infos);
            }
            // Same rewrite as the first option: state 9 stamped now, replacing any older entry.
            GameControl.control.ProgressionData_List.Add(new ProgressionData(mission_infos.id_mission, 9, System.DateTime.Now.ToString("O")));



            if (mission_infos.debloque_la_mission_1 != 0)
            {
                MissionLieeProgressionData_infos = GameControl.control.ProgressionData_List.Find(x => x.progression_mission == mission_infos.debloque_la_mission_1);

                //premiere chose on vérifie que la mission n'a pas déjà été faite, car ces ouverture peuvent revenir en attente sinon
                if (GameControl.control.ProgressionData_List.Contains(MissionLieeProgressionData_infos) && MissionLieeProgressionData_infos.progression_etat == 8)
                {
                    GameControl.control.ProgressionData_List.Remove(MissionLieeProgressionData_infos);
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

            GameControl.control.Save_progression_local();

            texte_fin.text = mission_infos.texte_fin;

            popup_victoire_gains.SetActive(true);
        }
        else
        {
            Debug.Log("perdu");
            var colorchange = new Color(255f, 0f, 0f); // rouge
            // Only the chosen option turns red; bloc_reponse_blanc resets all three.
            reponse_2.color = colorchange;
            son_perdu.Play();

            //suppression de l'ancienne date s'il y en avait une dans les data
            MissionProgressionData_infos = GameControl.control.ProgressionData_List.Find(x => x.progression_mission == mission_infos.id_mission);
            int progression_etat_temp = 0;
            if (GameControl.control.ProgressionData_List.Contains(MissionProgressionData_infos))
            {
                progression_etat_temp = MissionProgressionData_infos.progression_etat;
                GameControl.control.ProgressionData_List.Remove(MissionProgressionData_infos);
            }
            // Earlier state is kept and only the try date moves to now.
            GameControl.control.ProgressionData_List.Add(new ProgressionData(mission_infos.id_mission, progression_etat_temp, System.DateTime.Now.ToString("O")));
            GameControl.control.Save_progression_local();
            //gestion du temps pour le perdant
            date_dernier_essai = System.DateTime.Now;
            popup_perdu_bloque_2jours.SetActive(true);

        }
    }

    /// <summary>
    /// Same flow as test_reponse_1, tied to the third option and its label.
    /// </summary>
    public void test_reponse_3()
    {
        if (reponse_enigme == reponse_enigme_3)
        {
            Debug.Log("bravo");
            son_victoire.Play();
            GameControl.control.total_competence_1 = GameControl.control.total_competence_1 + mission_infos.points_competence_1;
            GameControl.control.total_competence_2 = GameControl.control.total_competence_2 + mission_infos.points_competence_2;
            GameControl.control.total_competence_3 = GameControl.control.total_competence_3 + mission_infos.points_competence_3;
            GameControl.control.total_competence_4 = GameControl.control.total_competence_4 + mission_infos.points_competence_4;
            GameControl.control.Save_joueur_local();

            MissionProgressionData_infos = GameControl.control.ProgressionData_List.Find(x => x.progression_mission == mission_infos.id_mission);
            if (GameControl.control.ProgressionData_List.Contains(MissionProgressionData_infos))
            {
                GameControl.control.ProgressionData_List.Remove(MissionProgressionData_infos);
            }
            // Same success write as the other options before the linked missions are checked.
            GameControl.control.ProgressionData_List.Add(new ProgressionData(mission_infos.id_mission, 9, System.DateTime.Now.ToString("O")));

            if (mission_infos.debloque_la_mission_1 != 0)
            {
                MissionLieeProgressionData_infos = GameControl.control.ProgressionData_List.Find(x => x.progression_mission == mission_infos.debloque_la_mission_1);

                //premiere chose on vérifie que la mission n'a pas déjà été faite, car ces ouverture peuvent revenir en attente sinon
                if (GameControl.control.ProgressionData_List.Contains(MissionLieeProgressionData_infos) && MissionLieeProgressionData_infos.progression_etat == 8)
                {
                    GameControl.control.ProgressionData_List.Remove(MissionLieeProgressionData_infos);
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

            GameControl.control.Save_progression_local();

            texte_fin.text = mission_infos.texte_fin;

            popup_victoire_gains.SetActive(true);
        }
        else
        {
            Debug.Log("perdu");
            var colorchange = new Color(255f, 0f, 0f); // rouge
            // Tints only the third label; the others keep their color.
            reponse_3.color = colorchange;
            son_perdu.Play();

            //suppression de l'ancienne date s'il y en avait une dans les data
            MissionProgressionData_infos = GameControl.control.ProgressionData_List.Find(x => x.progression_mission == mission_infos.id_mission);
            int progression_etat_temp = 0;
            if (GameControl.control.ProgressionData_List.Contains(MissionProgressionData_infos))
            {
                progression_etat_temp = MissionProgressionData_infos.progression_etat;
                GameControl.control.ProgressionData_List.Remove(MissionProgressionData_infos);
            }
            // Replaces the entry so the list keeps one per mission, with the new failure date.
            GameControl.control.ProgressionData_List.Add(new ProgressionData(mission_infos.id_mission, progression_etat_temp, System.DateTime.Now.ToString("O")));
            GameControl.control.Save_progression_local();


            //gestion du temps pour le perdant
            date_dernier_essai = System.DateTime.Now;
            popup_perdu_bloque_2jours.SetActive(true);
        }
    }

    /// <summary>
    /// Every frame this refreshes the countdown text and hides the lockout popup once five minutes
    /// have passed since date_dernier_essai.
    /// </summary>
    void Update()
    {
        Debug.Log(date_dernier_essai.AddDays(2));

        // Remaining wait: a try at 10:00:00 read at 10:03:20 gives 5 minutes minus 3:20, that is 1
        // minute 40 seconds.
        var time_left = date_dernier_essai.AddMinutes(5) - System.DateTime.Now;

        

        //calcul du temps pour l'affichage
        string timeleftH = Mathf.FloorToInt((float)time_left.TotalHours).ToString();
        string timeleftm = time_left.Minutes.ToString();
        string timelefts = time_left.Seconds.ToString();

        //affichage du temps
        text_time_left.text = timeleftH + "H:" + timeleftm + "m" + timelefts + "s";

        // Once the wait runs out the popup is hidden; with no try recorded, this holds from the
        // first frame.
        if (time_left.TotalSeconds <= 0)
        {
            popup_perdu_bloque_2jours.SetActive(false);
        }
    }

    /// <summary>
    /// Resets all three option labels to white, undoing the red set by a wrong pick.
    /// </summary>
    public void bloc_reponse_blanc()
    {
        var colorchange = new Color(255f, 255f, 255f); // blanc
        reponse_1.color = colorchange;
        reponse_2.color = colorchange;
        reponse_3.color = colorchange;
    }

}
