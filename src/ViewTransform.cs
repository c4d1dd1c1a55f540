using UnityEngine;


/// <summary>
/// A test component. Used to export the reference transfromation from art.
/// 一个测试组件用于导出策划表现位置
/// </summary>
public class ViewTransform : MonoBehaviour {

	public Color showColor;
	 
	/// <summary>
	/// Draws a 0.02 cube at this position only while the object is selected in the editor.
	/// </summary>
	void OnDrawGizmosSelected()
	{
		Gizmos.color = showColor;
		Gizmos.DrawCube(this.gameObject.transform.position, new Vector3(0.02f,0.02f,0.02f));
	}

}
