using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Données du jeu gardées d'une scène à l'autre: les missions, la progression et les totaux du joueur.
/// Le premier GameControl est gardé au chargement des scènes, une copie venue avec une scène se détruit.
/// </summary>
public class GameControl : MonoBehaviour
{
    public static GameControl control;

    public List<MissionsData> MissionsData_List = new List<MissionsData>();
    public List<ProgressionData> ProgressionData_List = new List<ProgressionData>();

    //mission choisie sur la carte et position de la camera pour le retour
    public int current_mission_selected;
    public Vector3 Camera3dPosition;
    public float distance_joueur_marqueur;

    //animation de la carte au lancement, et missions debloquees a montrer au retour sur la carte
    public bool animation_intro_carte = true;
    public int animation_intro_carte_mission_debloquee_1;
    public int animation_intro_carte_mission_debloquee_2;
    public int animation_intro_carte_mission_debloquee_3;

    public bool tutoriel = true;

    public int total_competence_1;
    public int total_competence_2;
    public int total_competence_3;
    public int total_competence_4;

    [System.Serializable]
    class ListeMissions { public List<MissionsData> missions; }

    [System.Serializable]
    class ListeProgression { public List<ProgressionData> progression; }

    [System.Serializable]
    class DonneesJoueur { public int total_competence_1, total_competence_2, total_competence_3, total_competence_4; }

    void Awake()
    {
        if (control == null)
        {
            DontDestroyOnLoad(gameObject);
            control = this;
            chargement_donnees();
        }
        else if (control != this)
        {
            Destroy(gameObject);
        }
    }

    // Les missions viennent de StreamingAssets; la progression sauvegardée, sinon la progression initiale.
    void chargement_donnees()
    {
        MissionsData_List = JsonUtility.FromJson<ListeMissions>(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "missions.json"))).missions;

        string fichier_progression = Path.Combine(Application.persistentDataPath, "progression.json");
        if (!File.Exists(fichier_progression))
        {
            fichier_progression = Path.Combine(Application.streamingAssetsPath, "progression_initiale.json");
        }
        ProgressionData_List = JsonUtility.FromJson<ListeProgression>(File.ReadAllText(fichier_progression)).progression;

        string fichier_joueur = Path.Combine(Application.persistentDataPath, "joueur.json");
        if (File.Exists(fichier_joueur))
        {
            DonneesJoueur joueur = JsonUtility.FromJson<DonneesJoueur>(File.ReadAllText(fichier_joueur));
            total_competence_1 = joueur.total_competence_1;
            total_competence_2 = joueur.total_competence_2;
            total_competence_3 = joueur.total_competence_3;
            total_competence_4 = joueur.total_competence_4;
        }
    }

    public void Save_joueur_local()
    {
        ecrire("joueur.json", JsonUtility.ToJson(new DonneesJoueur
        {
            total_competence_1 = total_competence_1,
            total_competence_2 = total_competence_2,
            total_competence_3 = total_competence_3,
            total_competence_4 = total_competence_4
        }));
    }

    public void Save_progression_local()
    {
        ecrire("progression.json", JsonUtility.ToJson(new ListeProgression { progression = ProgressionData_List }));
    }

    void ecrire(string fichier, string json)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(Path.Combine(Application.persistentDataPath, fichier), json);
    }
}
