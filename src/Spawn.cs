/*
 * Spawns the assigned prefab at random heights from this object's x position while a round is
 * running. Update starts the repeating call the first frame play is active, and stops it on pause
 * or game over. After an unpause the first spawn again waits spawnDelay.
 */
using UnityEngine;

public class Spawn : MonoBehaviour {

	public GameObject spawnobject;
	public float spawnTime = 1.8f;
	public float spawnDelay = 1.0f;
	public float maxYpos = -5f;
	public float minYpos = 6.5f;

	private bool bThisStarted; 

	
	void Start () {
	}
	
	void Update () {
		if ((GlobalScript.bGameStarted && !GlobalScript.bGamePaused) && !bThisStarted)
		{
			// InvokeRepeating calls SpawnObject by name, so renaming that method silently stops
			// spawning.
			InvokeRepeating ("SpawnObject", spawnDelay, spawnTime);
			bThisStarted = true;
		}
		if (((GlobalScript.bGamePaused && bThisStarted) || GlobalScript.bGameOver)) 
		{
			CancelInvoke();
			bThisStarted = false;
		}
	}
		
	void SpawnObject ()
	{
		if (!GlobalScript.bGameStarted || GlobalScript.bGamePaused || GlobalScript.bGameOver)
		{
				return;
		}
		// With the defaults, y falls between -5 and 6.5, whichever field holds the larger value.
		Vector3 spawnPos = new Vector3(transform.position.x, Random.Range(minYpos, maxYpos), transform.position.z);
		Instantiate (spawnobject, spawnPos, transform.rotation); 
	}
}
