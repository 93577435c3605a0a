namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the VuMarkAbstractBehaviour.
    /// </summary>
    public class VuMarkBehaviour : VuMarkAbstractBehaviour
    {
    }
}
