using UnityEngine;

namespace Vuforia
{    
    /// <summary>
    /// A custom implementation of the VirtualButtonAbstractBehaviour.
    /// </summary>
    public class VirtualButtonBehaviour : VirtualButtonAbstractBehaviour
    {
    }
}
