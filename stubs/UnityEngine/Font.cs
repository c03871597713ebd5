// Stand-in for Unity's Font: a named font asset.
namespace UnityEngine
{
    public sealed class Font : Object
    {
    }
}
