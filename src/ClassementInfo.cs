/*
 * Holds a leaderboard reply parsed by Unity's JsonUtility: an array of per-player entries plus a
 * status message, where JSON keys must match these public field names.
 */
using UnityEngine;

[System.Serializable]
public class ClassementInfo
{
	[System.Serializable]
	public struct ArrayEntry
	{
		public string nom;
        public string prenom;
        public string sexe;
        public int total_competence_1;
        public int total_competence_2;
        public int total_competence_3;
        public int total_competence_4;
        public int multiplicateur_competence;
		public int niveau;
    }
    public ArrayEntry[] return_arr;
    public string message;

    public static ClassementInfo CreateFromJSON(string jsonString)
    {
        return JsonUtility.FromJson<ClassementInfo>(jsonString);
    }
}
