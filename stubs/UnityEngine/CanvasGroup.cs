// Stand-in for Unity's CanvasGroup: a fade and input switch over a panel and its children.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
