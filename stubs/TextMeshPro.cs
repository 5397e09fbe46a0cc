// Stand-in for TextMeshPro (no engine here): the text component that the scripts write to.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
    }
}
