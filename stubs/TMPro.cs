// Stand-in for TextMesh Pro, which can't be had here: the text that src/ sets, kept for the start to show.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
