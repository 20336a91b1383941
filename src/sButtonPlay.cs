/*
 * Sets a static flag when the play button is clicked while visible. Both player scripts read it
 * and clear it.
 */
using UnityEngine;

public class sButtonPlay : MonoBehaviour {

	[HideInInspector]
	public static bool bOnMouseDown = false;

	// Use this for initialization
	void Start () {
		bOnMouseDown = false;
	}

    void OnMouseDown()
    {
		// Because this rendered check is here, a click on the hidden button cannot register.
		if (renderer.enabled)
		{
			bOnMouseDown = true;
		}
    }
}
