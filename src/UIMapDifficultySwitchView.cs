/*
 * Empty MonoBehaviour whose Start and Update methods have no body.
 */
using UnityEngine;

public class UIMapDifficultySwitchView : MonoBehaviour
{


	private void Start ()
	{

	}
	
	private void Update ()
	{
	
	}

}
