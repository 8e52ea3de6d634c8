/*
 * Drives the ParticleSystem on this same object from Start, either as one timed burst or as a
 * repeating one. With continuous off it plays after firstSpawn seconds, then after secondSpawn
 * more seconds stops and plays again; with the defaults that is a play at 5 s and a stop-and-play
 * at 20 s. With continuous on it plays every intervals seconds with no end, and the first play
 * comes only after one full interval.
 */
using UnityEngine;
using System.Collections;

public class LeavesParticlesController : MonoBehaviour {

    public bool continuous;
    public float firstSpawn = 5f;
    public float secondSpawn = 15f;
    public float intervals = 15f;

	// Use this for initialization
	void Start () 
    {
        if (continuous)
            StartCoroutine ("LeavesSpawnerContinuous");
        else
            StartCoroutine ("LeavesSpawner");
    }
    
    IEnumerator LeavesSpawner()
    {
        yield return new WaitForSeconds(firstSpawn);
        
        gameObject.GetComponent<ParticleSystem>().Play();
        
        yield return new WaitForSeconds(secondSpawn);
        
        gameObject.GetComponent<ParticleSystem>().Stop();
        gameObject.GetComponent<ParticleSystem>().Play();
    }

    IEnumerator LeavesSpawnerContinuous()
    {
        for(; ;)
        {						
            yield return new WaitForSeconds(intervals);        
            gameObject.GetComponent<ParticleSystem>().Play();
        }
    }

}
