/// <summary>
/// Une mission de la carte, telle que missions.json la décrit.
/// </summary>
[System.Serializable]
public class MissionsData
{
    public int id_mission;
    public string titre;
    public string mecanisme;
    public float lat;
    public float lon;

    //jeux: enigme à 3 réponses ou à réponse libre
    public string titre_jeux;
    public string question_jeux;
    public string reponse_jeux;
    public string parametre_jeux_a;
    public string parametre_jeux_b;
    public string parametre_jeux_c;
    public string texte_fin;
    public int points_competence_1;
    public int points_competence_2;
    public int points_competence_3;
    public int points_competence_4;

    //missions débloquées par la réussite, 0 pour aucune
    public int debloque_la_mission_1;
    public int debloque_la_mission_2;
    public int debloque_la_mission_3;

    //evenement
    public string titre_evenement;
    public string texte_evenement;
    public string image_evenement;
    public string lien_evenement;
}
