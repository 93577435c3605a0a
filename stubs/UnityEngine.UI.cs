// Stand-in for Unity's UI package (namespace UnityEngine.UI): Text and Image with their colour, and an
// alpha that CrossFadeAlpha moves over the frames. Written for this project; not Unity's code.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        float alphaDepart = 1, alphaCible = 1, debutFondu, dureeFondu;

        public Color color { get; set; } = new Color(1, 1, 1);

        public CanvasRenderer canvasRenderer => new CanvasRenderer(this);

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            alphaDepart = Alpha;
            alphaCible = alpha;
            debutFondu = Time.time;
            dureeFondu = duration;
        }

        internal float Alpha => Time.time >= debutFondu + dureeFondu
            ? alphaCible
            : alphaDepart + (alphaCible - alphaDepart) * (Time.time - debutFondu) / dureeFondu;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }
}
