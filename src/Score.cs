/*
 * Shows the shared round score in its GUI text and gives a static helper for a derived value of a
 * score.
 */
using UnityEngine;

public class Score : MonoBehaviour {


	public int score;

	private int previousScore;

	// Use this for initialization
	void Start () {
		guiText.text = score.ToString();
	}

	void FixedUpdate () {
		// The text is rebuilt only when the score changed since the previous physics step.
		if(previousScore != score) 
		{
			guiText.text = score.ToString();
			previousScore = score;
		}
	}

	public static int iData100(int iData)
		{
			// Returns 3n + 14; for example, 10 gives 44.
			return iData * 3 + 14;
		}
}
