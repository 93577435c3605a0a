/*
 * Builds the mission map when the scene starts. For each mission in the shared GameControl list,
 * it looks up the player's progression state and decides whether to show the mission. It converts
 * the mission's latitude and longitude to map coordinates, spawns a marker prefab chosen by
 * mechanism, and hands that marker's touch_event_markeur the camera, popups, sounds and zoom data.
 * When GameControl flags an intro or freshly unlocked missions, the markers drop from height 5500
 * to 7 inside one DOTween sequence that also moves the camera over them. Start clears those flags,
 * so the drop plays only on the first map load after they are set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;

public class Loop_Missions : MonoBehaviour
{

    public GameObject Marqueur_mission_evenement;
    public GameObject Marqueur_mission_jeux;
	public GameObject Marqueur_mission_marqueur;
	public GameObject Marqueur_mission_tresor;

    /// <summary>
    /// Holds the progression entry found for the mission currently processed in Start; it is
    /// overwritten on each iteration.
    /// </summary>
    ProgressionData MissionProgressionData_infos;

    public Transform laCamera;
    public Camera Camera;

    public GameObject popup_info_mission;
    public UnityEngine.UI.Text text_popup_info_mission;

    public GameObject popup_detail_mission;
    public UnityEngine.UI.Text titre_popup_detail_mission;
    public UnityEngine.UI.Text text_popup_detail_mission;

    public GameObject lezoomcamera;

    //SonFx
    public AudioSource son_clic_evenement;
    public AudioSource son_clic_markeur;
    public AudioSource son_clic_jeu;

    public Transform position_markeur_joueur;
    /// <summary>
    /// Camera target coordinates taken from the player marker in Update; the z value already
    /// includes the 2070 camera offset.
    /// </summary>
    float position_markeur_joueur_x;
    float position_markeur_joueur_z;

    /// <summary>
    /// Counts how many of missions 4, 6 and 9 are in state 9. Mission 10 unlocks at 3, so those
    /// missions must come before mission 10 in MissionsData_List for the count to be complete when
    /// mission 10 is reached.
    /// </summary>
    private int debloque_la_mission_10 = 0;
    private bool la_mission_10_est_debloquee = false;

    public GameObject popup_tutoriel_carte;


    // Use this for initialization
    void Start()
    {

        // One sequence collects every marker animation and DOTween plays it automatically.
        // Appended tweens run one after another, while joined tweens run alongside the step
        // appended before them.
        Sequence SeqAniMaMissionDebloquee;
        SeqAniMaMissionDebloquee = DOTween.Sequence();

        // Mise en invisible des popups
        popup_info_mission.SetActive(false);
        popup_detail_mission.SetActive(false);

        GameControl.control.distance_joueur_marqueur = 9999999f;

        //remet le centrage du joueur sur le précentenu de la camera de la carte.
        if (GameControl.control.Camera3dPosition.x != 0)
        {
            // An x of 0 is taken to mean no saved camera position, so the camera keeps its scene
            // position.
            laCamera.position = GameControl.control.Camera3dPosition;
        }

        // State 8 is only the starting value. It survives, and the mission is skipped, only when
        // the found entry itself has state 8. An empty progression list or a missing entry both
        // give state 0, so missions that have not been started are still displayed.
        foreach (MissionsData la_mission in GameControl.control.MissionsData_List) {

            //met le marqueur dans la couleur par default
            int progression_etat_marqeur_couleur = 8;


            //recherche l'avancement du joueur dans la mission
            if (GameControl.control.ProgressionData_List.Count > 0) {
                MissionProgressionData_infos = GameControl.control.ProgressionData_List.Find(
                    x => x.progression_mission == la_mission.id_mission
                );

                // Contains confirms that Find returned an entry from the list; otherwise the state
                // falls back to 0.
                if (GameControl.control.ProgressionData_List.Contains(MissionProgressionData_infos))
                {

                    Debug.Log("MissionProgressionData_infos " + MissionProgressionData_infos.progression_etat);
                    progression_etat_marqeur_couleur = MissionProgressionData_infos.progression_etat;

                }
                else
                {
                    progression_etat_marqeur_couleur = 0;

                }

            }
            else {
                progression_etat_marqeur_couleur = 0;
            }

            // /!\ la mission ne s'affiche que si le joueur a commencé la mission ou s'il n'a pas démarré la mision /!\
            if (progression_etat_marqeur_couleur!=8) {

				// Example: with missions 4, 6 and 9 all in state 9 and placed earlier in the list,
				// the counter reaches 3 and mission 10 is then drawn.
				if (la_mission.id_mission==4 && progression_etat_marqeur_couleur==9) {
					debloque_la_mission_10++;
				}
				if (la_mission.id_mission==6 && progression_etat_marqeur_couleur==9) {
					debloque_la_mission_10++;
				}
				if (la_mission.id_mission==9 && progression_etat_marqeur_couleur==9) {
					debloque_la_mission_10++;
				}
				if (la_mission.id_mission==10 && debloque_la_mission_10==3) {
					la_mission_10_est_debloquee = true;
				}

				// Equivalent to: every mission except 10 is drawn, and mission 10 only once it is
				// unlocked.
				if (la_mission.id_mission != 10 || (la_mission.id_mission == 10 && la_mission_10_est_debloquee)) {

					//met le calcul du mecano
					GameObject position_model = GameObject.Find("ma_position_model");
					// Looked up again for each mission. The Vector2 from calc_position supplies
					// the marker's world x (from its x) and world z (from its y).
					LatLong_Conversion latloncomponent = position_model.GetComponent("LatLong_Conversion") as LatLong_Conversion;
					Vector2 CalcPositionArray = latloncomponent.calc_position(la_mission.lat, la_mission.lon);
					
						
					// type d'objet marqueur
					Debug.Log(la_mission.mecanisme);
					GameObject Marqueur_mission;
					// Any mechanism value not matched below falls back to the evenement prefab,
					// but without the random flag setup.
					if (la_mission.mecanisme == "evenement") {
						// met le prefab du marqueur de mission
						Marqueur_mission = Instantiate(
							Marqueur_mission_evenement,
							this.transform.position,
							Quaternion.identity
						);
						// met l'animation sur le fanion aléatoirement
						GameObject fanion = Marqueur_mission.transform.Find("fanion1").gameObject;
						// Each flag instance gets its own random decalage value between 0 and 1 on
						// its Animator.
						fanion.GetComponent<Animator>().SetFloat("decalage", UnityEngine.Random.Range(0.0f, 1.0f));
					}
					else if (la_mission.mecanisme == "jeux") {
						// met le prefab du marqueur de mission
						Marqueur_mission = Instantiate(
							Marqueur_mission_jeux,
							this.transform.position,
							Quaternion.identity
						);

						// For jeux and marqueur markers, state 9 hides the Cylinder and
						// rotation_container children.
						if (progression_etat_marqeur_couleur==9) {
							GameObject mon_cylindre = Marqueur_mission.transform.Find("Cylinder").gameObject;
							mon_cylindre.SetActive(false);
							GameObject mon_rotation_container = Marqueur_mission.transform.Find("rotation_container").gameObject;
							mon_rotation_container.SetActive(false);
						}
						
					}
					else if (la_mission.mecanisme == "marqueur") {
						// met le prefab du marqueur de mission
						Marqueur_mission = Instantiate(
							Marqueur_mission_marqueur,
							this.transform.position,
							Quaternion.identity
						);

						if (progression_etat_marqeur_couleur==9) {
							GameObject mon_cylindre = Marqueur_mission.transform.Find("Cylinder").gameObject;
							mon_cylindre.SetActive(false);
							GameObject mon_rotation_container = Marqueur_mission.transform.Find("rotation_container").gameObject;
							mon_rotation_container.SetActive(false);
						}
						
					}
					else if (la_mission.mecanisme == "tresor") {
						// met le prefab du marqueur de mission
						Marqueur_mission = Instantiate(
							Marqueur_mission_tresor,
							this.transform.position,
							Quaternion.identity
						);
					}
					else { 
						// met le prefab du marqueur de mission
						Marqueur_mission = Instantiate(
							Marqueur_mission_evenement,
							this.transform.position,
							Quaternion.identity
						);
					}
				
				
					//colore le marqueur en fonction etat de la mission
					Marqueur_mission.GetComponent<touch_event_markeur>().progression_etat = progression_etat_marqeur_couleur;



					//met le marqueur à la position calculée
					Marqueur_mission.transform.position = new Vector3(
							CalcPositionArray.x * 1.0f,
							5500f,
							CalcPositionArray.y * 1.0f
						);
					
					//met un nom spécifique sur le marqueur de mission
					Marqueur_mission.name = la_mission.titre;

					//on met dans le script du marqueur le id_mission correspondant
					Marqueur_mission.GetComponent<touch_event_markeur>().id_mission = la_mission.id_mission;

					//passe à l'objet script du marqueur la camera et tous les panneaux popup
					Marqueur_mission.GetComponent<touch_event_markeur>().laCamera = laCamera;

					// Every marker receives references to the same scene popups and text fields;
					// none are copied per marker.
					Marqueur_mission.GetComponent<touch_event_markeur>().popup_info_mission = popup_info_mission;
					Marqueur_mission.GetComponent<touch_event_markeur>().popup_info_mission_text = text_popup_info_mission;
					Marqueur_mission.GetComponent<touch_event_markeur>().popup_detail_mission = popup_detail_mission;
					Marqueur_mission.GetComponent<touch_event_markeur>().titre_popup_detail_mission = titre_popup_detail_mission;
					Marqueur_mission.GetComponent<touch_event_markeur>().text_popup_detail_mission = text_popup_detail_mission;
					
					//sonFX
					Marqueur_mission.GetComponent<touch_event_markeur>().son_clic_evenement = son_clic_evenement;
					Marqueur_mission.GetComponent<touch_event_markeur>().son_clic_markeur = son_clic_markeur;
					Marqueur_mission.GetComponent<touch_event_markeur>().son_clic_jeu = son_clic_jeu;
					
					//met les info de position pour le zoom camera
					Marqueur_mission.GetComponent<touch_event_markeur>().position_x_markeur_clique = CalcPositionArray.x * 1.0f;
					// The marker's world x and z are stored so the camera zoom can target the
					// marker when it is clicked.
					Marqueur_mission.GetComponent<touch_event_markeur>().position_y_markeur_clique = CalcPositionArray.y * 1.0f;
					Marqueur_mission.GetComponent<touch_event_markeur>().Camera = Camera;
					// All markers share the single LeanZoomCameraSmooth component found on
					// lezoomcamera.
					Marqueur_mission.GetComponent<touch_event_markeur>().currenfieldofview = lezoomcamera.GetComponent<Lean.Touch.LeanZoomCameraSmooth>();

					

					//si c'est au retour en jeu, on afiche l'animation
					if (GameControl.control.animation_intro_carte) {

						//si la mission est à completé
						if (Marqueur_mission.GetComponent<touch_event_markeur>().progression_etat != 9 && la_mission.mecanisme=="evenement" )
						{
						// The camera stops at y -1853.1 and 2070 units further along z than the
						// marker; for example, a marker at (120, 300) gives the camera target
						// (120, -1853.1, 2370). Only evenement markers not in state 9 get this
						// camera stop.
						SeqAniMaMissionDebloquee.Append(laCamera.DOMove(new Vector3(CalcPositionArray.x * 1.0f, -1853.1f, CalcPositionArray.y * 1.0f + 2070.0f), 1.0f));
						SeqAniMaMissionDebloquee.Append(laCamera.DOMove(new Vector3(CalcPositionArray.x * 1.0f, -1853.1f, CalcPositionArray.y * 1.0f + 2070.0f), 1.0f));
						}
						// Join ties the 0.2 s drop from 5500 to 7 to the latest appended step.
						// Markers without their own camera stop therefore fall during the previous
						// marker's camera move.
						SeqAniMaMissionDebloquee.Join(Marqueur_mission.transform.DOMove(new Vector3(CalcPositionArray.x * 1.0f, 7.0f, CalcPositionArray.y * 1.0f), 0.2f));
						SeqAniMaMissionDebloquee.Join(Marqueur_mission.transform.DOMove(new Vector3(CalcPositionArray.x * 1.0f, 7.0f, CalcPositionArray.y * 1.0f), 0.2f));

						// DOTween keeps a single OnComplete callback, so setting it for each
						// marker still leaves one une_pause call at the end of the sequence.
						SeqAniMaMissionDebloquee.OnComplete(une_pause);


					} else {
						// Without the intro, markers appear at their final height immediately.
						Marqueur_mission.transform.position = new Vector3(
							CalcPositionArray.x * 1.0f,
							7.0f,
							CalcPositionArray.y * 1.0f
						);

						//recherche des missions terminées en objectif et ma position retour de mission
						if ( 
							(GameControl.control.animation_intro_carte_mission_debloquee_1 != 0 && la_mission.id_mission == GameControl.control.animation_intro_carte_mission_debloquee_1 || 
							GameControl.control.animation_intro_carte_mission_debloquee_2 != 0 && la_mission.id_mission == GameControl.control.animation_intro_carte_mission_debloquee_2 ||
							GameControl.control.animation_intro_carte_mission_debloquee_3 != 0 && la_mission.id_mission == GameControl.control.animation_intro_carte_mission_debloquee_3) 
							)
							{	

								// A slot value of 0 means that slot holds no unlocked mission.
								// Missions listed as unlocked are lifted back to 5500 so they drop
								// in while the camera travels to them. This path sets no
								// OnComplete, so the camera stays over the last unlocked marker.
								Marqueur_mission.transform.position = new Vector3(
									CalcPositionArray.x * 1.0f,
									5500f,
									CalcPositionArray.y * 1.0f
								);
								
								SeqAniMaMissionDebloquee.Append(laCamera.DOMove(new Vector3(CalcPositionArray.x * 1.0f, -1853.1f, CalcPositionArray.y * 1.0f + 2070.0f), 1.0f));
																
								SeqAniMaMissionDebloquee.Join(Marqueur_mission.transform.DOMove(new Vector3(CalcPositionArray.x * 1.0f, 7.0f, CalcPositionArray.y * 1.0f), 0.5f));
							}
						
					}
				}


            }


        }

        // These flags are cleared after the loop, so any later load of the map shows markers in
        // place without animation.
        GameControl.control.animation_intro_carte = false;
        GameControl.control.animation_intro_carte_mission_debloquee_1 = 0;
        GameControl.control.animation_intro_carte_mission_debloquee_2 = 0;
        GameControl.control.animation_intro_carte_mission_debloquee_3 = 0;
    }


    public void une_pause() {
        // Runs as a coroutine so the return to the player can wait one second after the sequence
        // ends.
        StartCoroutine(go_to_user_position());
    }



    public IEnumerator go_to_user_position()
    {
        yield return new WaitForSeconds(1);
		laCamera.DOMove(new Vector3(position_markeur_joueur_x, -1853.1f, position_markeur_joueur_z), 1.0f);
        // The tutorial popup opens as soon as the camera move starts, without waiting for it to
        // finish.
        if (GameControl.control.tutoriel) {
            popup_tutoriel_carte.GetComponent<popup_tutoriel>().open_popup_tutoriel();
        }		
    }

    public void go_to_my_position()
    {
		// Same camera move as go_to_user_position, but immediate and without the tutorial check.
		laCamera.DOMove(new Vector3(position_markeur_joueur_x, -1853.1f, position_markeur_joueur_z), 1.0f);
    }


    // Update is called once per frame
    void Update()
    {

        position_markeur_joueur_x = position_markeur_joueur.transform.position.x;
        // Adding 2070 matches the z offset used for camera stops over markers, so the player is
        // framed the same way as a mission.
        position_markeur_joueur_z = position_markeur_joueur.transform.position.z + 2070.0f;

        Debug.Log("position_markeur_joueur_x " + position_markeur_joueur_x);
        Debug.Log("position_markeur_joueur_z " + position_markeur_joueur_z);
    }



}
