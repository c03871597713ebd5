// Stand-in for Unity UI's Text: the string a label shows.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public string text = "";
    }
}
