/*
 * Gives a static shape one random size and a matching points value, and runs its collider and
 * particle system only while its renderer is visible.
 */
using UnityEngine;

public class ShapeLogic : MonoBehaviour
{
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
        thisTransform=transform;
        thisParticle=GetComponent<ParticleSystem>();
        thisParticle.Stop();
        thisCollider.enabled=false;
    }

    private void OnBecameInvisible()
    {
        thisCollider.enabled=false;
        thisParticle.Stop();
    }

    private void OnBecameVisible()
    {
        thisCollider.enabled=true;
        thisParticle.Play();
    }

    public void SetValues()
    {
        float _random =UnityEngine.Random.value;
        // Both values share one random draw: 0.5 gives 15.5 points and a uniform scale of 5, so
        // bigger shapes are worth more.
        lengthPoints=Mathf.Lerp(lengthMinPoints, lengthMaxPoints, _random);
        thisTransform.localScale=Vector3.Lerp(minScale, maxScale, _random);
    }

    public float ReturnLengthPoints()
    {
        return lengthPoints;
    }
}
