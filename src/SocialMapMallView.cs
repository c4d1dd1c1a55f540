/*
 * A Unity component whose Start and Update methods have empty bodies.
 */
using Protocols;
using UnityEngine;
//帮会商店
public class SocialMapMallView : MonoBehaviour 
{
	void Start () 
    {
	
	}
	
	void Update () 
    {
	    
	}
}
