// Stand-in for Unity UI's RawImage: a texture shown as is.
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
    }
}
