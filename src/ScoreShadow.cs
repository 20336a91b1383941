/*
 * Copies the shared score into its own GUI text every physics step and gives a static helper for a
 * second derived value.
 */
using UnityEngine;

public class ScoreShadow : MonoBehaviour {

	private Score score;

	void Awake () {
	}
	
	// Use this for initialization
	void Start () {
		score = GameObject.Find("Score Text").GetComponent<Score> ();
	}

	void FixedUpdate () {
		guiText.text = score.score.ToString();
	}

	public static int iData200(int iData)
	{
		// Returns 5n + 14; for example, 10 gives 64.
		return iData * 5 + 14;
	}
}
