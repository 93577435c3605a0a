// Stand-in for Lean Touch (namespace Lean.Touch): the camera zoom component that the map hands to its
// markers. No touch input here, so it holds nothing.
namespace Lean.Touch
{
    public class LeanZoomCameraSmooth : UnityEngine.MonoBehaviour
    {
    }
}
