/*
 * Caches the GameObject, Transform and ParticleSystem of a pool of lose effects and of one diamond
 * effect in Awake, then replays them at requested positions. A lose effect goes to a randomly
 * picked idle entry. If no idle entry is found, every entry is turned off and the first one is
 * restarted.
 */
using UnityEngine;

public class Particles_Manager : MonoBehaviour
{
    [Header("Values")]
    public GameObject[] LoseParticles;
    public GameObject DiamondParticle;
    //privates
    private ParticlesValues[] LoseParticlesValues;
    private ParticlesValues DiamondParticleValues;

    private void Awake()
    {
        InitializeParticlesValues();
    }

    private void InitializeParticlesValues()
    {
        //lose
        LoseParticlesValues=new ParticlesValues[LoseParticles.Length];
        for (int i = 0; i < LoseParticles.Length; i++)
        {
            ParticlesValues _tempParticlesValues = new ParticlesValues();
            _tempParticlesValues.thisGO=LoseParticles[i];
            _tempParticlesValues.thisTransform=LoseParticles[i].transform;
            _tempParticlesValues.thisParticle=LoseParticles[i].GetComponent<ParticleSystem>();
            LoseParticlesValues[i]=_tempParticlesValues;
        }
        //consume
        ParticlesValues _diamondParticlesValues = new ParticlesValues();
        _diamondParticlesValues.thisGO=DiamondParticle;
        _diamondParticlesValues.thisTransform=DiamondParticle.transform;
        _diamondParticlesValues.thisParticle=DiamondParticle.GetComponent<ParticleSystem>();
        DiamondParticleValues=_diamondParticlesValues;
    }

    public void PlayLoseParticle(Vector3 position)
    {
        bool _free=true;
        // Picks are random and may repeat, so idle entries can be missed: with 4 entries and 3
        // busy, all five picks land on busy ones with odds of (3/4)^5, about 24 percent.
        for (int i = 0; i < 5; i++)
        {
            // LoseParticles needs at least one entry; with none, this index is 0 and the array is
            // empty.
            int _random = Random.Range(0, LoseParticlesValues.Length);
            if(!LoseParticlesValues[_random].thisParticle.IsAlive()){
                LoseParticlesValues[_random].thisGO.SetActive(true);
                LoseParticlesValues[_random].thisTransform.position=position;
                LoseParticlesValues[_random].thisParticle.Play();
                _free=false;
                break;
            }
        }
        if(_free){
            //turn off all
            for (int i = 0; i < LoseParticlesValues.Length; i++)
            {
                LoseParticlesValues[i].thisGO.SetActive(false);
            }
            LoseParticlesValues[0].thisGO.SetActive(true);
            LoseParticlesValues[0].thisTransform.position=position;
            LoseParticlesValues[0].thisParticle.Play();
        }
    }

    public void PlayDiamondParticle(Vector3 position)
    {
        // The effect's height is fixed at 2 whatever y is passed in.
        position.y = 2f;
        DiamondParticleValues.thisGO.SetActive(true);
        DiamondParticleValues.thisTransform.position=position;
        DiamondParticleValues.thisParticle.Play();
    }
}

/// <summary>
/// Holds the three cached references for one particle object so the lookups happen once, in Awake.
/// </summary>
public class ParticlesValues
{
    public GameObject thisGO;
    public Transform thisTransform;
    public ParticleSystem thisParticle;
}
