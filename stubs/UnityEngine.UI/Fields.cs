// Stand-in for Unity UI's InputField and ScrollRect: a typed text and a scroll view's content.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public string text = "";
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
    }
}
