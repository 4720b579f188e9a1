using DG.Tweening;
using UnityEngine;

public class MaterialAnimation : MonoBehaviour
{
    Material mat;
    public float duration;
    public Vector2 offset = Vector2.one;
    // Start is called before the first frame update
    void Start()
    {
        // Reading .material gives this renderer its own material copy, so only this object
        // scrolls.
        mat = GetComponent<Renderer>().material;

        // Incremental loops keep adding the offset, so the texture scrolls without jumping back.
        mat.DOOffset(offset, duration).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
    }
}
