/*
 * Stores string arrays under a resource name on a component and derives a postfix from the
 * object's name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class OtomeStringHolder : MonoBehaviour
{
	private string _Postfix;
	
	//保存所有sldata里对应的唯一字符串
	[Serializable]
	public struct StringHolderEx
	{
		public string ResName;
		public string[] Holder;
	};
	
	public List<StringHolderEx> stringHolders = new List<StringHolderEx>();
	
	/// <summary>
	/// Duplicate names are added as separate entries.
	/// </summary>
	public void AddStringHolder( string ResName , string[] holder )
	{
		StringHolderEx stringHolderEx = new StringHolderEx();
		
		stringHolderEx.ResName = ResName;
		stringHolderEx.Holder = holder;
		
		stringHolders.Add( stringHolderEx );
	}
	
	/// <summary>
	/// Linear search; returns the first entry with a matching name, or null when none matches.
	/// </summary>
	public string[] GetStringHolder( string ResName )
	{
		for( int i = 0 ; i < stringHolders.Count ; i ++ ) {
			StringHolderEx holder = stringHolders[i];
			if ( holder.ResName == ResName ) {
				return stringHolders[i].Holder;
			}
		}
		
		return null;
	}
	
	public string GetPostfix()
	{
		if ( null == gameObject ) {
			Logger.LogError("Game Object is null, can not get postfix");
			return "PHY_ERROR";
		}
		
		if ( _Postfix == null ) {
			// The postfix is the text after the last underscore, so "Body_Girl_A" gives "A" and a
			// name with no underscore gives the whole name. It is cached, so later renames are not
			// picked up.
			string [] go_names = transform.name.Split('_');
			_Postfix = go_names[go_names.Length - 1];
		}
		
		return _Postfix;
	}
	
	void Start()
	{
	}
	
	void Update()
	{
	}
}
