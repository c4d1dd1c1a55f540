/*
 * Turns two eye transforms toward a target every frame and clamps their local rotation to a
 * horizontal and a vertical limit. ExecuteInEditMode makes this also run in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class OtomeLookAt : MonoBehaviour
{
	#region member
	Vector3 LastTarget = Vector3.zero;
	public Transform Target;
	public Transform LeftEye;
	public Transform RightEye;

	public float horizontalLimit = 10;
	public float verticalityLimit = 5;
	public float Speed = 0.2f;

	public bool EnableLimit = true;
	#endregion

	void Start()
	{
	}

	void Update()
	{
		// Eyes are re-aimed every frame so they follow both the target and the head.
		if ( null != Target ) {
			// Each eye is optional; an unset eye is skipped.
			if ( ( bool )LeftEye ) {
				LeftEye.LookAt( Target );
				_ApplyEyeLimit( LeftEye );
				
			}
			
			if ( ( bool )RightEye ) {
				RightEye.LookAt( Target );
				_ApplyEyeLimit( RightEye );
			}

			LastTarget = Target.position;
		}
	}

	/// <summary>
	/// Local Euler angles run from 0 to 360, so any value strictly between limit and 360 minus
	/// limit is past the limit on one side. With horizontalLimit 10, a yaw of 30 becomes 10 and a
	/// yaw of 340 becomes 350. Pitch is handled the same way with verticalityLimit.
	/// </summary>
	void _ApplyEyeLimit( Transform eye )
	{
		if ( EnableLimit ) {
			if ( eye.localRotation.eulerAngles.y > horizontalLimit && eye.localRotation.eulerAngles.y < (360-horizontalLimit) ) {
				eye.localRotation = Quaternion.Euler( eye.localRotation.eulerAngles.x , ( eye.localRotation.eulerAngles.y > 180 ) ?
				                                (360-horizontalLimit):horizontalLimit , eye.localRotation.eulerAngles.z );
			}

			if ( eye.localRotation.eulerAngles.x > verticalityLimit && eye.localRotation.eulerAngles.x < (360-verticalityLimit) ) {
				eye.localRotation = Quaternion.Euler( eye.localRotation.eulerAngles.x > 180 ?
				                                (360-verticalityLimit):verticalityLimit ,
				                                eye.localRotation.eulerAngles.y , eye.localRotation.eulerAngles.z );
			}
		}
	}
}
