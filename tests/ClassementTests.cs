/*
 * Tests of the leaderboard scene "classement" against a local HTTP server: ServeurClassement
 * reading joueurs.json, a listener that answers one request with a fixed message, or nothing at
 * all on a freed port. Each test points Scenes.adresse_classement at that port, loads the scene
 * and waits until it is idle. It then checks the rows under contenu_liste, the text of pop_up_info
 * and which button is active.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ClassementTests
{
    /// <summary>
    /// Port 0 lets the system pick a free loopback port, which is released at once so that a server
    /// can take it.
    /// </summary>
    static int PortLibre()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>
    /// Gives null when pop_up_info is inactive or absent, because GameObject.Find skips inactive
    /// objects.
    /// </summary>
    static string Popup() => GameObject.Find("pop_up_info") == null ? null : GameObject.Find("pop_up_info").transform.Find("texte").GetComponent<Text>().text;

    static bool Actif(string nom) => GameObject.Find(nom) != null;

    static Transform[] Lignes(int port)
    {
        Scenes.adresse_classement = $"http://127.0.0.1:{port}/index.php";
        SceneManager.LoadScene("classement");
        Player.RunUntilIdle(30);
        Transform liste = GameObject.Find("contenu_liste").transform;
        // GetComponentsInChildren also returns liste itself and deeper descendants; keeping only
        // direct children leaves one Transform per active row.
        return liste.GetComponentsInChildren<Transform>(false).Where(t => t.parent == liste).ToArray();
    }

    [Fact]
    public void Dix_meilleurs_avec_avatar_par_sexe_et_niveau()
    {
        Jeu.Nouveau();
        int port = PortLibre();
        HttpListener serveur = ServeurClassement.Demarrer(port, "joueurs.json");
        try
        {
            Transform[] lignes = Lignes(port);
            string Champ(int i, string nom) => lignes[i].Find(nom).GetComponent<Text>().text;
            Assert.Equal(new[] { "1", "Camille", "120", "95", "80", "60", "Niv. 25" },
                new[] { "numero", "utilisateur", "competence_1", "competence_2", "competence_3", "competence_4", "niveau" }.Select(n => Champ(0, n)));
            // The names follow the server's order, by descending niveau; joueurs.json is read from
            // the working directory.
            Assert.Equal(new[] { "Camille", "Lucas", "Inès", "Hugo", "Léa", "Nathan", "Chloé", "Jules", "Manon", "Emma" }, lignes.Select((l, i) => Champ(i, "utilisateur")));
            Assert.Equal(new[] { "girl_4", "boy_4", "girl_3", "boy_3", "girl_3", "boy_2", "girl_2", "boy_2", "boy_1", "girl_1" },
                lignes.Select(l => l.Find("Image").GetComponent<Image>().sprite.name));
            Assert.Equal("10", Champ(9, "numero"));
            Assert.Null(Popup());
        }
        finally { serveur.Close(); }
    }

    [Fact]
    public void Message_du_serveur_affiche_avec_le_bouton_info()
    {
        Jeu.Nouveau();
        int port = PortLibre();
        var serveur = new HttpListener();
        serveur.Prefixes.Add($"http://127.0.0.1:{port}/");
        serveur.Start();
        Task.Run(() =>
        {
            HttpListenerContext c = serveur.GetContext();
            // The listener answers only one request, with a message and no rows.
            c.Response.OutputStream.Write(Encoding.UTF8.GetBytes("{\"message\":\"Serveur en maintenance\",\"return_arr\":[]}"));
            c.Response.Close();
        });
        try
        {
            Assert.Empty(Lignes(port));
            Assert.Equal("Serveur en maintenance", Popup());
            Assert.True(Actif("bouton_info"));
            Assert.False(Actif("bouton_retour_accueil"));
        }
        finally { serveur.Close(); }
    }

    [Fact]
    public void Sans_serveur_pas_de_connexion_et_retour_accueil()
    {
        Jeu.Nouveau();
        // Nothing listens on the freed port, so the request fails and the scene shows the
        // no-connection text.
        Assert.Empty(Lignes(PortLibre()));
        Assert.Equal("Pas de connexion internet", Popup());
        Assert.True(Actif("bouton_retour_accueil"));
        Assert.False(Actif("bouton_info"));
    }
}
