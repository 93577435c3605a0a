namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the WordAbstractBehaviour.
    /// </summary>
    public class WordBehaviour : WordAbstractBehaviour
    {
    }
}
