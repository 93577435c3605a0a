using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A new player for each test: fresh engine, no GameControl yet, an empty save, the example's scenes.</summary>
static class Jeu
{
    public static void Nouveau(params (int mission, int etat)[] progression)
    {
        Console.SetError(TextWriter.Null);
        Player.Reset();
        GameControl.control = null;
        Application.platform = RuntimePlatform.LinuxPlayer;
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Scenes.Enregistrer();
        if (progression.Length > 0)
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "progression.json"), "{\"progression\":[" + string.Join(",", progression.Select(p =>
                $"{{\"progression_mission\":{p.mission},\"progression_etat\":{p.etat},\"progression_date_essai_3reponses\":\"{DateTime.Now.AddDays(-2):O}\"}}")) + "]}");
    }

    /// <summary>The map, a tap on the mission's marker, then the mission's screen after its first frame.</summary>
    public static void Ouvrir(string titre, string scene)
    {
        SceneManager.LoadScene("carte");
        Player.Frame();
        GameObject.Find(titre).SendMessage("OnMouseDown");
        SceneManager.LoadScene(scene);
        Player.Frame();
    }

    public static T Trouver<T>(string nom) => GameObject.Find(nom).GetComponent<T>();

    public static ProgressionData Etat(int mission) => GameControl.control.ProgressionData_List.Find(p => p.progression_mission == mission);
}
