using UnityEngine;

/// <summary>
/// Passe d'une latitude et d'une longitude à la position x, z sur la carte (projection équirectangulaire
/// autour de l'origine de la carte).
/// </summary>
public class LatLong_Conversion : MonoBehaviour
{
    public float origine_lat;
    public float origine_lon;
    //unités de la carte par degré
    public float echelle = 100000f;

    public Vector2 calc_position(float lat, float lon)
    {
        float x = (lon - origine_lon) * echelle * Mathf.Cos(origine_lat * Mathf.Deg2Rad);
        float z = (lat - origine_lat) * echelle;
        return new Vector2(x, z);
    }
}
