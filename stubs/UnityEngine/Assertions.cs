// Stand-in for Unity's engine: UnityEngine.Assertions. The game imports the namespace but calls no
// assertion, so Assert holds nothing.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
