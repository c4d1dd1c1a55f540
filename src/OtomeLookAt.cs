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
		// Eyes are only re-aimed when the target has moved, which saves work each frame.
		if ( null != Target && LastTarget != Target.position) {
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

	void _ApplyEyeLimit( Transform eye )
	{
		if ( EnableLimit ) {
			// Euler angles come back in 0 to 360, so a turn of minus 15 degrees reads as 345;
			// values between the limit and 360 minus the limit are clamped to the nearer edge.
			if ( eye.rotation.eulerAngles.y > horizontalLimit && eye.rotation.eulerAngles.y < (360-horizontalLimit) ) {
				eye.rotation = Quaternion.Euler( eye.rotation.eulerAngles.x , ( eye.rotation.eulerAngles.y > 180 ) ?
				                                (360-horizontalLimit):horizontalLimit , eye.rotation.eulerAngles.z );
			}

			// The vertical clamp reads the rotation again after the horizontal clamp, so the order
			// of the two checks matters.
			if ( eye.rotation.eulerAngles.x > verticalityLimit && eye.rotation.eulerAngles.x < (360-verticalityLimit) ) {
				eye.rotation = Quaternion.Euler( eye.rotation.eulerAngles.x > 180 ?
				                                (360-verticalityLimit):verticalityLimit ,
				                                eye.rotation.eulerAngles.y , eye.rotation.eulerAngles.z );
			}
		}
	}
}
