/*
 * Sets a static flag on click, and PlayerControlStart consumes it to open the store search.
 */
using UnityEngine;

public class sButtonMore : MonoBehaviour {
	
	[HideInInspector]
	public static bool bOnMouseDown = false;
	
	void Start () {
		bOnMouseDown = false;
	}
	
	void OnMouseDown()
	{
		bOnMouseDown = true;
	}
}
