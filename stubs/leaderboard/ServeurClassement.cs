// Stand-in for the game's leaderboard server (the real one is not reachable here), written for this
// project. It listens on 127.0.0.1 at the port it is given and reads the players from the JSON file it is
// given (an array with the fields of ClassementInfo.ArrayEntry). A POST of index.php with
// option=com_jsonaccess and task=get_top10 gets {"message":"Success","return_arr":[...]}: the ten players
// of highest niveau, highest first. Any other option or task gets a message that says so, and no rows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

public static class ServeurClassement
{
    public static int Main(string[] args)
    {
        if (args.Length != 2 || !int.TryParse(args[0], out int port))
        {
            Console.WriteLine("usage: <port> <joueurs.json>");
            return 2;
        }
        Demarrer(port, args[1]);
        Console.WriteLine($"classement sur http://127.0.0.1:{port}/index.php (Ctrl+C pour arrêter)");
        Task.Delay(-1).Wait();
        return 0;
    }

    public static HttpListener Demarrer(int port, string fichierJoueurs)
    {
        var serveur = new HttpListener();
        serveur.Prefixes.Add($"http://127.0.0.1:{port}/");
        serveur.Start();
        Task.Run(async () =>
        {
            while (serveur.IsListening)
            {
                HttpListenerContext requete;
                try { requete = await serveur.GetContextAsync(); }
                catch (Exception) { return; }
                Repondre(requete, fichierJoueurs);
            }
        });
        return serveur;
    }

    static void Repondre(HttpListenerContext requete, string fichierJoueurs)
    {
        using HttpListenerResponse reponse = requete.Response;
        if (requete.Request.HttpMethod != "POST" || requete.Request.Url.AbsolutePath != "/index.php")
        {
            reponse.StatusCode = 404;
            return;
        }
        string corps = new StreamReader(requete.Request.InputStream).ReadToEnd();
        var champs = corps.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(c => c.Split('=', 2))
            .ToDictionary(c => WebUtility.UrlDecode(c[0]), c => c.Length > 1 ? WebUtility.UrlDecode(c[1]) : "");
        string option = champs.GetValueOrDefault("option"), tache = champs.GetValueOrDefault("task");

        var resultat = new JsonObject();
        if (option == "com_jsonaccess" && tache == "get_top10")
        {
            JsonArray joueurs = JsonNode.Parse(File.ReadAllText(fichierJoueurs)).AsArray();
            resultat["message"] = "Success";
            resultat["return_arr"] = new JsonArray(joueurs.OrderByDescending(j => (int)j["niveau"]).Take(10).Select(j => j.DeepClone()).ToArray());
        }
        else
        {
            resultat["message"] = $"Option ou tâche inconnue : {option} / {tache}";
            resultat["return_arr"] = new JsonArray();
        }
        byte[] octets = Encoding.UTF8.GetBytes(resultat.ToJsonString());
        reponse.ContentType = "application/json; charset=utf-8";
        reponse.OutputStream.Write(octets);
    }
}
