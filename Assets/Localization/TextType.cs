/*
 * Four text kinds valued 0 to 3, with None as the default.
 */
namespace Localization
{
    public enum TextType
    {
        None, UiText, MeshText, TextMeshPro
    }
}
