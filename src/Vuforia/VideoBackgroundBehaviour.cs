using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the VideoBackgroundAbstractBehaviour.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class VideoBackgroundBehaviour : VideoBackgroundAbstractBehaviour
    {
    }
}
