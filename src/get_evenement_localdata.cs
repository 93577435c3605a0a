/*
 * Shows an event screen for the mission chosen in GameControl.control.current_mission_selected:
 * title, text, an image read from StreamingAssets and a link button. Start runs start_bis as a
 * coroutine so the image can load without blocking; the image stays transparent until loading
 * succeeds. open_url opens the link that start_bis stored.
 */
using UnityEngine;
using UnityEngine.UI; // Required when Using UI elements.
using System.Collections;
using System.IO;


public class get_evenement_localdata : MonoBehaviour {
    int current_id_mission;
    MissionsData mission_infos;

    public Text titre_evenement;
    public Text texte_evenement;
    public GameObject image_evenement;
    public GameObject bt_plus_dinfo;
    string current_url;


    // Use this for initialization
    void Start() {
        StartCoroutine(start_bis());
    }



    public IEnumerator start_bis()
    {
        // Hides the image until a sprite has loaded; if loading fails it stays invisible.
        image_evenement.GetComponent<Image>().canvasRenderer.SetAlpha(0f);

        current_id_mission = GameControl.control.current_mission_selected;
        Debug.Log(current_id_mission);
        mission_infos = GameControl.control.MissionsData_List.Find(x => x.id_mission == current_id_mission);
        Debug.Log(mission_infos.id_mission + " - " + mission_infos.image_evenement + " - " + mission_infos.texte_evenement + " - " + mission_infos.titre_evenement + " - " + mission_infos.lien_evenement);
        titre_evenement.text = mission_infos.titre_evenement;
        texte_evenement.text = mission_infos.texte_evenement.Replace("\\n", "\n");




        string filePath = Path.Combine(Application.streamingAssetsPath, "images_events/" + mission_infos.image_evenement);

        // A path holding "://" is a URL (such as the jar path on Android) that File cannot read,
        // so WWW fetches it; otherwise the file is read from disk.
        if (filePath.Contains("://"))
        {
            WWW www = new WWW(filePath);
            yield return www;
            print("Loading from the device");

            if (string.IsNullOrEmpty(www.error))
            {
                Rect rec = new Rect(0, 0, www.texture.width, www.texture.height);
                image_evenement.GetComponent<Image>().sprite = Sprite.Create(www.texture, rec, new Vector2(0.5f, 0.5f), 100);
                image_evenement.GetComponent<Image>().CrossFadeAlpha(255, 500, false);
            }
            www.Dispose();
        }
        else if (File.Exists(Application.streamingAssetsPath + "/images_events/" + mission_infos.image_evenement))
        {
            print("Loading from the device");
            byte[] dataByte = File.ReadAllBytes(Application.streamingAssetsPath + "/images_events/" + mission_infos.image_evenement);
            // The 8x8 size is only a starting size; LoadImage resizes the texture to the decoded
            // image.
            Texture2D texture = new Texture2D(8, 8);
            texture.LoadImage(dataByte);

            Rect rec = new Rect(0, 0, texture.width, texture.height);
            image_evenement.GetComponent<Image>().sprite = Sprite.Create(texture, rec, new Vector2(0.5f, 0.5f), 100);
            image_evenement.GetComponent<Image>().CrossFadeAlpha(255, 500, false);
        }




        current_url = mission_infos.lien_evenement;
        // Only an empty string hides the button; a null link leaves it shown.
        if (current_url == string.Empty)
        {
            bt_plus_dinfo.SetActive(false);
        }
    }

    public void open_url()
    {
        Application.OpenURL(current_url);
    }


    // Update is called once per frame
    void Update() {
    }
}
