/*
 * Shows a text with two buttons, using SetActive on the popup and on each button.
 * ouvrir_popup_info shows the popup with both buttons hidden, and update_text_popup sets its text.
 * The two activer methods then show one button each, and fermer_popup_info hides the whole popup.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup d'information: un texte, un bouton d'information et un bouton de retour à l'accueil.
/// </summary>
public class pop_up_info_script : MonoBehaviour
{
    public Text texte_popup_info;
    public GameObject bouton_popup_info;
    public GameObject bouton_retour_accueil;

    public void ouvrir_popup_info()
    {
        gameObject.SetActive(true);
        bouton_popup_info.SetActive(false);
        bouton_retour_accueil.SetActive(false);
    }

    public void update_text_popup(string texte)
    {
        texte_popup_info.text = texte;
    }

    public void fermer_popup_info()
    {
        gameObject.SetActive(false);
    }

    public void activer_popup_info_bouton()
    {
        bouton_popup_info.SetActive(true);
    }

    public void activer_popup_bouton_retour_accueil()
    {
        bouton_retour_accueil.SetActive(true);
    }
}
