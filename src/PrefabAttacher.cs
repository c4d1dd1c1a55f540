/*
 * On Awake, loads the named prefab from Resources and places an instance at this object's local
 * origin, on this object's layer.
 */
using System;
using UnityEngine;

public class PrefabAttacher : MonoBehaviour
{
	public string PrefabName;// for instantiate prefab

	// Use this for initialization
	void Awake()
	{	
		// An empty name does nothing; a name that cannot be found is logged and skipped.
		if(!string.IsNullOrEmpty(PrefabName))
		{
			UnityEngine.Object obj = Resources.Load(PrefabName) as GameObject ;
			if(null == obj){
				Logger.LogError(string.Format("Can not find prefab {0}", PrefabName));
				return;
			}
			
			GameObject go = GameObject.Instantiate(obj) as GameObject ;
			go.transform.parent = this.gameObject.transform ;
			go.transform.localPosition = Vector3.zero;
			
			// The layer is passed by name, taken from this object's layer number.
			GlobalFunc.SetLayerRecursion(go,  LayerMask.LayerToName(gameObject.layer));
		}
	}
}
