// Stand-in for Unity UI's Text: the string a label shows.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = "";
    }
}
