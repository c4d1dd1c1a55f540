using UnityEngine;

/// <summary>
/// This component holds no state and does nothing at runtime.
/// </summary>
public class UI_CommonItem:MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
