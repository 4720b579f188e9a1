/*
 * Keeps the diamond's DiamondLogic and collider switched off from Awake until its renderer becomes
 * visible to a camera, and off again once it is no longer seen.
 */
using UnityEngine;

public class DiamondEnabler : MonoBehaviour
{
    public DiamondLogic diamondLogic;
    public Collider thisCollider;

    private void Awake()
    {
        diamondLogic.enabled=false;
        thisCollider.enabled=false;
    }

    private void OnBecameInvisible()
    {
        diamondLogic.enabled=false;
        thisCollider.enabled=false;
    }

    private void OnBecameVisible()
    {
        diamondLogic.enabled=true;
        thisCollider.enabled=true;
    }
}
