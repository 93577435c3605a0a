using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the VuforiaAbstractConfiguration.
    /// </summary>
    public class VuforiaConfiguration : VuforiaAbstractConfiguration
    {
    }
}
