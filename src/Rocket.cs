/*
 * Destroys its object 2 seconds after it appears. Every trigger it enters spawns the explosion
 * prefab with a random rotation.
 */
using UnityEngine;

public class Rocket : MonoBehaviour {
			
	public GameObject explosion;

	void Start () {
	  Destroy(gameObject , 2.0f);
	}
	
	void OnExplode()
	{
		var rot = Quaternion.Euler (0, 0, Random.Range (0f, 360f));
		Instantiate(explosion, transform.position, rot);
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{
		OnExplode();
	}
}
