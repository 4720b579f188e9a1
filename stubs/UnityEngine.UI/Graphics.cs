// Stand-in for Unity UI's Graphic and Image: a tinted picture on the canvas (nothing is drawn).
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }
}
