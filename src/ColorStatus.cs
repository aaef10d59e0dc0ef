/*
 * A MonoBehaviour whose Start and Update hooks are empty, so it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorStatus : MonoBehaviour {
	void Start () {
		
	}
	
	void Update () {
		
	}
}
