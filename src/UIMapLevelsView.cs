/*
 * Declares a path list, a point list and an empty ShowLevelsView method; nothing here fills or
 * reads them.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMapLevelsView : MonoBehaviour
{

	List<Vector3> LevelPath;

	List<GameObject> smallPoint;

	public void ShowLevelsView()
	{

	}
}
