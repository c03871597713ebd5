// Stand-in for Unity UI's Image: the sprite it shows.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;
    }
}
