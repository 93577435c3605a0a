/// <summary>
/// L'avancement du joueur dans une mission: état 0 ouverte, 8 en attente (cachée), 9 réussie, et la date
/// du dernier essai au format "O".
/// </summary>
[System.Serializable]
public class ProgressionData
{
    public int progression_mission;
    public int progression_etat;
    public string progression_date_essai_3reponses;

    public ProgressionData()
    {
    }

    public ProgressionData(int mission, int etat, string date)
    {
        progression_mission = mission;
        progression_etat = etat;
        progression_date_essai_3reponses = date;
    }
}
