/*
 * Puts the attached particle system's renderer on the sorting layer named in the inspector when
 * the object starts.
 */
using UnityEngine;

public class SetParticleSortingLayer : MonoBehaviour {
	
	public string sortingLayerName;

	void Start () {
		particleSystem.renderer.sortingLayerName = sortingLayerName;
	}
}
