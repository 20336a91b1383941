/*
 * Moves a scoring object leftward while a round is running and adds one point to the shared score
 * each time the player enters its trigger.
 */
using UnityEngine;

public class ScoreHit : MonoBehaviour {

	public float fSpeed = 5f; 
	public AudioClip audioScore;

	private Score score;

	// Use this for initialization
	void Start () {
		score = GameObject.Find("Score Text").GetComponent<Score> ();
	}

	void FixedUpdate () {
		if (GlobalScript.bGameStarted && !GlobalScript.bGameOver && !GlobalScript.bGamePaused)
		{
			// While the round runs the velocity is set every step, and any other state stops the
			// object, which is how pause freezes it.
			rigidbody2D.velocity = new Vector2(fSpeed * -1, 0); 

			if (transform.position.x < -25)
			{
				// The whole hierarchy under the root is removed once it passes x = -25.
				Destroy(transform.root.gameObject);
			}
		}
		else
		{
			rigidbody2D.velocity = new Vector2 (0, 0);
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{	
		if (GlobalScript.bGameStarted && !GlobalScript.bGameOver && other.tag == "Player")
		{
			score.score++;
			AudioSource.PlayClipAtPoint (audioScore, transform.position);
		}
	}
}
