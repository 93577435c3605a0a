/*
 * Fetches a top-10 leaderboard from a web server and builds one UI row per entry.
 * classement_oblevio shows the info pop-up with a loading text and starts the coroutine. The
 * coroutine posts a form, parses the JSON reply, clones the row template for each entry and
 * parents each clone under the list content. On success the pop-up closes; otherwise it shows an
 * error text and a button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class classement : MonoBehaviour {

	/// <summary>
	/// Must carry a pop_up_info_script, because every status change of the loading flow goes
	/// through it.
	/// </summary>
	public GameObject pop_up_info;

	//adresse du serveur du classement
	public string adresse_serveur_classement = "http://leaderboard.example/index.php";

	/// <summary>
	/// Each clone needs children named numero, utilisateur, competence_1 to competence_4, niveau
	/// and Image, or Find returns null.
	/// </summary>
	public GameObject ligne_classement_Template;
	public GameObject contenu_liste;


	/// <summary>
	/// Avatar sprites by level tier, four per value of sexe: levels 0–4, 5–9, 10–19, and 20 and
	/// above.
	/// </summary>
	public Sprite boy_1;
	public Sprite boy_2;
	public Sprite boy_3;
	public Sprite boy_4;
	public Sprite girl_1;
	public Sprite girl_2;
	public Sprite girl_3;
	public Sprite girl_4;

	void Start () {
		classement_oblevio();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Each call appends new rows and leaves earlier ones in place.
	/// </summary>
	public void classement_oblevio()
	{
		pop_up_info.GetComponent<pop_up_info_script> ().ouvrir_popup_info ();
		pop_up_info.GetComponent<pop_up_info_script> ().update_text_popup("Chargement...");
		StartCoroutine (classement_oblevio_Co ());
    }

	IEnumerator classement_oblevio_Co()
	{
        WWWForm postForm = new WWWForm();
        postForm.AddField("option", "com_jsonaccess");
        postForm.AddField("task", "get_top10");

        WWW upload = new WWW(adresse_serveur_classement, postForm);

        // Yielding suspends the coroutine until the request completes. error is null only when the
        // transfer succeeded.
        yield return upload;
        if (upload.error == null)
        {
            Debug.Log("connexion ok");
            Debug.Log(upload.text);

			ClassementInfo receive = ClassementInfo.CreateFromJSON(upload.text);
            Debug.Log(receive.message);

			// Only the exact text Success counts as success.
			if (receive.message == "Success")
			{
            	Debug.Log("affichage liste top 10 faire une boucle");
				if (receive.return_arr.Length > 0)
				{
					Debug.Log(receive.return_arr[0].nom);
					Debug.Log(receive.return_arr[0].prenom);
				}

				// The displayed rank is the 1-based position in the returned array, so the
				// server's order decides the ranking.
				int numero_ligne=0;
				foreach (ClassementInfo.ArrayEntry array in receive.return_arr)
				{
					numero_ligne=numero_ligne+1;
					GameObject newLine = Instantiate(ligne_classement_Template);
					newLine.SetActive (true);
					newLine.transform.Find ("numero").GetComponent<Text> ().text = numero_ligne.ToString ();
					newLine.transform.Find ("utilisateur").GetComponent<Text> ().text = array.nom;
					newLine.transform.Find ("competence_1").GetComponent<Text> ().text = array.total_competence_1.ToString ();
					newLine.transform.Find ("competence_2").GetComponent<Text> ().text = array.total_competence_2.ToString ();
					newLine.transform.Find ("competence_3").GetComponent<Text> ().text = array.total_competence_3.ToString ();
					newLine.transform.Find ("competence_4").GetComponent<Text> ().text = array.total_competence_4.ToString ();
					newLine.transform.Find ("niveau").GetComponent<Text> ().text = "Niv. " + array.niveau.ToString ();


					newLine.transform.Find ("Image").GetComponent<Image> ().canvasRenderer.SetAlpha(0f);
					// Any sexe other than exactly Fille, including null, gets the boy sprites.
					if(array.sexe == "Fille")
					{
						Debug.Log ("array.niveau : " + array.niveau);

						// Later checks overwrite earlier ones, so the highest threshold reached
						// wins. For example, level 12 passes 0, 5 and 10 and ends on girl_3. A
						// negative level matches none and keeps the template's sprite.
						if(array.niveau >= 0)
						{
							newLine.transform.Find ("Image").GetComponent<Image> ().sprite = girl_1; 
						}

						if(array.niveau >= 5)
						{
							newLine.transform.Find ("Image").GetComponent<Image> ().sprite = girl_2; 
						}

						if(array.niveau >= 10)
						{
							newLine.transform.Find ("Image").GetComponent<Image> ().sprite = girl_3; 
						}

						if(array.niveau >= 20)
						{
							newLine.transform.Find ("Image").GetComponent<Image> ().sprite = girl_4; 
						}

					}
					else
					{
						if(array.niveau >= 0)
						{
							newLine.transform.Find ("Image").GetComponent<Image> ().sprite = boy_1; 
						}

						if(array.niveau >= 5)
						{
							newLine.transform.Find ("Image").GetComponent<Image> ().sprite = boy_2; 
						}

						if(array.niveau >= 10)
						{
							newLine.transform.Find ("Image").GetComponent<Image> ().sprite = boy_3; 
						}

						if(array.niveau >= 20)
						{
							newLine.transform.Find ("Image").GetComponent<Image> ().sprite = boy_4; 
						}
					}
					// Fades in from the zero alpha set above. Passing false for ignoreTimeScale
					// ties the fade to Time.timeScale.
					newLine.transform.Find ("Image").GetComponent<Image> ().CrossFadeAlpha(255f, 500f, false);

					newLine.transform.SetParent (contenu_liste.transform, false);
				}
				pop_up_info.GetComponent<pop_up_info_script> ().fermer_popup_info ();
			}
			else
			{
				Debug.Log(receive.message);
				// The server's own message replaces the loading text, and the pop-up button is
				// enabled.
				pop_up_info.GetComponent<pop_up_info_script> ().update_text_popup(receive.message);
				pop_up_info.GetComponent<pop_up_info_script> ().activer_popup_info_bouton ();
			}
        }
        else
        {
            Debug.Log("ERREUR");
			// Any transport error is reported as a missing internet connection.
			pop_up_info.GetComponent<pop_up_info_script> ().update_text_popup("Pas de connexion internet");
			pop_up_info.GetComponent<pop_up_info_script> ().activer_popup_bouton_retour_accueil();
        }
    }
}
