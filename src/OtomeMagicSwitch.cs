/*
 * Sweeps a height cut from 0 to GIRL_HEIGHT over switchLength real-time seconds and writes it into
 * every material of two objects. Renderers of the "from" object get the band 0 to cube, and those
 * of the "to" object get cube to GIRL_HEIGHT. StartSwitch or StartSwitchEndMethod collects the
 * renderers and resets the timer. Update then advances the cut each frame while working and copies
 * the from object's rotation onto the to object. An optional transform follows the cut height.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OtomeMagicSwitch : MonoBehaviour
{
	public static float GIRL_HEIGHT = 1.65f;
	public static float SWITCH_LENGTH = 5;
	
	public enum MagicSwitchType
	{
		Once ,
		Loop ,
		PingPong ,
	}
	
	#region members
	/// <summary>
	/// Renderers found under goFrom and goTo, refilled by _PrepareRender on each start.
	/// </summary>
	List<Renderer> from;
	
	List<Renderer> to;
	
	private MagicSwitchType swithType = MagicSwitchType.Once;
	
	private bool working = false;
	
	/// <summary>
	/// Current cut height in world units, from 0 to GIRL_HEIGHT.
	/// </summary>
	private float cube = 0;
	
	private GameObject goFrom;
	
	private GameObject goTo;
	
	private float lastUpdateTime = 0;
	

	
	private bool reverse = false;
	
	private float workedTime = 0;
	
	float switchLength;

	Action EndAction = null;
	
	private Transform effectMoveTrans = null; 

	public Transform MagicMoveTrans {
		get { return effectMoveTrans; }
		set { effectMoveTrans = value; }
	}
	#endregion
	void Start()
	{
		
	}
	
	void Update()
	{
		if ( !working ) {
			return;
		}
		
		_UpdateCube();
		
		_SetCubeToRender();
		
		// Both goFrom and goTo are read here, so both must be set while working.
		goTo.transform.rotation =  goFrom.transform.rotation;
	}
	
	void OnDisable()
	{	
	}
	
	void OnDestroy()
	{
		cube = GIRL_HEIGHT;
		from = null;
		to = null;
	}
	
	public void StartSwitch( GameObject from , GameObject to , MagicSwitchType specType ,
	                        float swithLength )
	{
		swithType = specType;
		working = true;
		goFrom = from;
		goTo = to;
		this.switchLength = swithLength;
		_PrepareRender();

		_ResetCube();

		this.EndAction = null;
	}

	/// <summary>
	/// Same as StartSwitch, but endAction runs when a Once switch finishes.
	/// </summary>
	public void StartSwitchEndMethod (GameObject from , GameObject to , MagicSwitchType specType , float swithLength, Action endAction)
	{
		swithType = specType;
		working = true;
		goFrom = from;
		goTo = to;
		this.switchLength = swithLength;
		_PrepareRender ();
		
		_ResetCube ();

		this.EndAction = endAction;
	}
	

	void _ResetCube()
	{
		cube = 0;
		// Real time is used, so the sweep keeps its pace whatever Time.timeScale is.
		lastUpdateTime = Time.realtimeSinceStartup;
		workedTime = 0;
		reverse = false;
	}
	
	void _UpdateCube()
	{
		workedTime += Time.realtimeSinceStartup - lastUpdateTime;
		lastUpdateTime = Time.realtimeSinceStartup;
		
		// After each period the elapsed time starts over; Once stops at the end of the period, and
		// PingPong changes direction so the cut travels back down.
		if ( workedTime > switchLength ) {
			workedTime = 0;
			if ( swithType == MagicSwitchType.Once ) {
				// Stopping only takes effect next frame. The rest of this call still sets the
				// final cut: with workedTime set to switchLength, cube becomes the full
				// GIRL_HEIGHT.
				working = false;

				//The End method only be called once per, So once reverse = false, the method never could be called again, unless the workedTime = switchLength instead of zero
				if (reverse == false)
					workedTime = switchLength;
				else
					workedTime = 0;

				if (EndAction != null) {
					EndAction();
				}
			} else if (swithType == OtomeMagicSwitch.MagicSwitchType.PingPong) {
				reverse = !reverse;
			}
		}
		
		
		
		// Example with switchLength 5 and workedTime 2: forward gives 0.4 × 1.65 = 0.66, and
		// reverse gives 0.6 × 1.65 = 0.99. Loop simply restarts at 0.
		if ( !reverse ) {
			cube = ( workedTime / switchLength ) * GIRL_HEIGHT;
		} else {
			cube = ( 1 - ( workedTime / switchLength ) ) * GIRL_HEIGHT;
		}
		
	}

	void _PrepareRender()
	{
		from = new List<Renderer>() ;
		to = new List<Renderer>() ;

		_CollectMeshRenderer( goFrom , from );
		_CollectMeshRenderer( goTo , to );
	}
	
	/// <summary>
	/// Walks the hierarchy depth first and collects the Renderer on each object that has one.
	/// </summary>
	void _CollectMeshRenderer( GameObject go , List<Renderer> collect )
	{
		if ( null == go)
			return;

		Renderer meshFilter = go.GetComponent<Renderer>();
		if ( null != meshFilter ) {
			collect.Add( meshFilter );
		}

		for ( int i = 0 ; i < go.transform.childCount ; i ++ ) {
			_CollectMeshRenderer( go.transform.GetChild(i).gameObject , collect );
		}
	}
	
	void _SetCubeToRender()
	{
		if (effectMoveTrans != null)
			effectMoveTrans.position = new Vector3 (effectMoveTrans.position.x, cube, effectMoveTrans.position.z);
		for ( int i = 0 ; i < from.Count ; i++ ) {
			Renderer renderer = from[i];
			
			// Renderer.materials gives this renderer its own material instances, so the values set
			// here do not reach other objects that share the material.
			Material[] materials = renderer.materials;
			for ( int j = 0 ; j < materials.Length ; j ++ ) {
				materials[j].SetFloat("_Y1" , 0) ;
				materials[j].SetFloat("_Y2" , cube) ;
			}
		}
		
		for ( int i = 0 ; i < to.Count ; i++ ) {
			Renderer renderer = to[i];

			Material[] materials = renderer.materials;
			for ( int j = 0 ; j < materials.Length ; j ++ ) {
				materials[j].SetFloat("_Y1" , cube) ;
				materials[j].SetFloat("_Y2" , GIRL_HEIGHT) ;
			}
		}
	}
}
