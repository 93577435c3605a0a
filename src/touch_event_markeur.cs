using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marqueur d'une mission sur la carte, rempli par Loop_Missions. Un tap choisit sa mission pour les écrans
/// et ouvre le détail de la mission.
/// </summary>
public class touch_event_markeur : MonoBehaviour
{
    public int id_mission;
    public int progression_etat;

    public Transform laCamera;
    public Camera Camera;
    public Lean.Touch.LeanZoomCameraSmooth currenfieldofview;
    public float position_x_markeur_clique;
    public float position_y_markeur_clique;

    public GameObject popup_info_mission;
    public Text popup_info_mission_text;
    public GameObject popup_detail_mission;
    public Text titre_popup_detail_mission;
    public Text text_popup_detail_mission;

    //SonFx
    public AudioSource son_clic_evenement;
    public AudioSource son_clic_markeur;
    public AudioSource son_clic_jeu;

    void OnMouseDown()
    {
        GameControl.control.current_mission_selected = id_mission;
        //position de la camera gardée pour le retour sur la carte
        GameControl.control.Camera3dPosition = laCamera.position;

        titre_popup_detail_mission.text = GameControl.control.MissionsData_List.Find(x => x.id_mission == id_mission).titre;
        popup_detail_mission.SetActive(true);
    }
}
