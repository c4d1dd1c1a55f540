using UnityEngine;

public class CustomFaceCfgs : MonoBehaviour {
	/// <summary>
	/// Model root
	/// </summary>
	public string m_PlayerGameObjectName;
	/// <summary>
	/// Path of face node
	/// </summary>
	public string m_FaceRootBonePath;
	/// <summary>
	/// Face configs
	/// </summary>
	public CustomFaceCfgItem[] m_CustomFaceConfigs;

	/// <summary>
	/// singleton
	/// </summary>
	static CustomFaceCfgs s_Instance;
	public static CustomFaceCfgs Instance
	{
		get{ return s_Instance; }
	}
	
	/// <summary>
	/// Keeps the first instance. Any later copy destroys its whole GameObject, so Instance never
	/// switches to a newer config.
	/// </summary>
	void Awake()
	{
		if (s_Instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			s_Instance = this;
		}
	}
}
