using UnityEngine;

/// <summary>
/// Popup du tutoriel de la carte.
/// </summary>
public class popup_tutoriel : MonoBehaviour
{
    public void open_popup_tutoriel()
    {
        gameObject.SetActive(true);
    }
}
