/*
 * Finds face bones under the player model, caching the face root located through the player name
 * and path held by the CustomFaceCfgs singleton.
 */
using UnityEngine;

public static class CustomFaceUtils {
	static Transform m_FaceBonesRoot = null;
	public static Transform FaceBonesRoot
	{
		get
		{
			// A failed lookup leaves the cache null, so the search repeats on the next access.
			if (m_FaceBonesRoot == null)
			{
				GameObject goPlayer = GameObject.Find(CustomFaceCfgs.Instance.m_PlayerGameObjectName);
				if (goPlayer != null)
				{
					m_FaceBonesRoot = goPlayer.transform.FindDeepChild(CustomFaceCfgs.Instance.m_FaceRootBonePath);
				}
				else
				{
					Debug.LogError("Can't find player GameObject by name " + CustomFaceCfgs.Instance.m_PlayerGameObjectName);
				}
			}
			
			return m_FaceBonesRoot;
		}
	}
	
	public static Transform FindFaceBone(string name)
	{
		if (!string.IsNullOrEmpty(name) && FaceBonesRoot != null)
		{
			return FaceBonesRoot.FindDeepChild(name);
		}
		return null;
	}
}
