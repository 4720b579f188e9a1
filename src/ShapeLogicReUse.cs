/*
 * Pooled shape that Shapes_Manager activates at a point. It rolls its size and points, waits 10
 * seconds, shrinks to zero over 4 seconds with DOTween and then deactivates itself. It also
 * deactivates as soon as its renderer is no longer visible. Deactivation by either path runs
 * OnDisable, which returns the object to its pool state.
 */
using UnityEngine;
using DG.Tweening;

public class ShapeLogicReUse : MonoBehaviour
{
    private GameObject thisGO;
    private Transform thisTransform;
    private ParticleSystem thisParticle;
    private Vector3 minScale=new Vector3(2.5f, 2.5f, 2.5f);
    private Vector3 maxScale=new Vector3(7.5f, 7.5f, 7.5f);
    private float lengthMinPoints=1;
    private float lengthMaxPoints=30;
    private float lengthPoints;
    [Header("Values")]
    public Collider thisCollider;

    private void Awake()
    {
        //references
        thisGO=gameObject;
        thisTransform=transform;
        thisParticle=GetComponent<ParticleSystem>();
        thisParticle.Stop();
        thisCollider.enabled=false;
    }

    private void OnDisable()
    {
        // Stops a pending or running shrink so a reused shape does not go on with one left over
        // from its last use.
        CancelInvoke();
        thisTransform.DOKill();
        // Restores the tag that Shapes_Manager may have replaced with ShapeReUseTale for this use.
        thisTransform.tag="ShapeReUse";
    }

    private void OnBecameInvisible()
    {
        thisCollider.enabled=false;
        thisParticle.Stop();
        thisGO.SetActive(false);
    }

    private void OnBecameVisible()
    {
        thisCollider.enabled=true;
        thisParticle.Play();
    }

    public void InvokeAnimation()
    {
        // Called by string name, so renaming ShapeAnimationStart breaks this without a compile
        // error.
        Invoke("ShapeAnimationStart", 10);
    }

    private void ShapeAnimationStart()
    {
        float _duration = 4;
        thisTransform.DOScale(Vector3.zero, _duration).SetEase(Ease.InOutCirc).OnComplete(()=> {
            ShapeAnimationEnd();
        });
    }

    private void ShapeAnimationEnd()
    {
        gameObject.SetActive(false);
    }

    public void SetValues()
    {
        float _random =UnityEngine.Random.value;
        lengthPoints=Mathf.Lerp(lengthMinPoints, lengthMaxPoints, _random);
        // Also undoes a finished shrink, since a reused shape comes back with zero scale.
        thisTransform.localScale=Vector3.Lerp(minScale, maxScale, _random);
    }

    public void SetState(bool state)
    {
        gameObject.SetActive(state);
    }

    public float ReturnLengthPoints()
    {
        return lengthPoints;
    }
}
