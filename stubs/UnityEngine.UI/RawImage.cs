// Stand-in for Unity UI's RawImage: a plain graphic (colour only); nothing is drawn.
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
    }
}
