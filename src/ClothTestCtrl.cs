/*
 * A test controller for showing clothes. It keeps one of the SwitchObj objects as the target on
 * display. Start saves the first object's position and rotation in a new empty GameObject, and
 * OnChange moves each newly chosen object to that saved pose. A horizontal drag turns the target.
 * When focus is on, a vertical drag moves the main camera. A double click toggles focus and
 * switches the camera's field of view between a close and a wide setting.
 */
using UnityEngine;
public class ClothTestCtrl : MonoBehaviour
{
	private GameObject target;
	public GameObject[] SwitchObj;
	public GameObject ClickEffect;
	public GameObject DragEffect;
	private bool focus;
	private int Switcher;
	private Transform tf;

	public float rotateSpeed = 1f;
	public float VerMoveSpeed = 0.002f;
	public float maxSpeed = 12f;

	/// <summary>
	/// The saved pose is taken only when there are objects to show. OnChange checks the same length
	/// before it reads tf, so tf is never read while unset.
	/// </summary>
	private void Start()
	{
		if (SwitchObj.Length > 0)
		{
			target = SwitchObj[0];
			GameObject temp = new GameObject();
			temp.transform.position = target.transform.position;
			temp.transform.rotation = target.transform.rotation;
			tf = temp.transform;
		}
	}
	
	private void Update()
	{
		
	}

	public void GoBack()
	{
		SceneManager.Instance.ShowScene(GameScene.Hall);
	}

	/// <summary>
	/// Switcher starts at 0, so the first call shows SwitchObj[1]. With three objects the order is
	/// 1, 2, 0, 1. With a single object it stays on index 0. The object leaving the display is
	/// parked at the world origin.
	/// </summary>
	public void OnChange()
	{
		if (SwitchObj.Length == 0)
			return;
		++Switcher;
		if (Switcher >= SwitchObj.Length)
			Switcher = 0;
		if (null != target)
			target.transform.position = Vector3.zero;

		GameObject go = SwitchObj[Switcher];
		if (null != go)
		{
			go.transform.position = tf.position;
			go.transform.rotation = tf.rotation;
		}
		target = go;
	}



	/// <summary>
	/// The argument's x value sets the turn speed, limited to plus or minus maxSpeed. For example,
	/// x = 20 with maxSpeed 12 and rotateSpeed 1 gives velocity 12, which turns the target -12
	/// degrees about Y. The camera moves only when focus is on and there is at most one touch. With
	/// y = 50 and VerMoveSpeed 0.002, the camera moves -0.1 on Y.
	/// </summary>
	void OnDrag(Vector2 pressPos)
	{
		GameObject body = target;
		if (Input.touchCount <= 1)
		{
			float velocity = pressPos.x > 0f ? Mathf.Min(maxSpeed, pressPos.x) : Mathf.Max(-maxSpeed, pressPos.x);
			if (null != body)
				body.transform.Rotate(0, -rotateSpeed * velocity, 0);

			if (null != DragEffect)
			{
				DragEffect.transform.position = UICamera.currentCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
			}
		}
		if (Input.touchCount <= 1 && focus)
		{
			GameObject cam = GameObject.Find("Main Camera");
			if (null != cam)
			{
				cam.transform.position += new Vector3(0f, -VerMoveSpeed * pressPos.y, 0f);
			}
		}
    }
	
	void OnClick()
	{
		if (null != ClickEffect)
		{
			ClickEffect.transform.position = UICamera.currentCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
			// Turning the effect off and on again restarts it, even if it is still playing from a
			// previous click.
			ClickEffect.SetActive(false);
			ClickEffect.SetActive(true);
		}
	}

	void OnDoubleClick()
	{
		focus = !focus;
		GameObject gc = GameObject.Find("Main Camera");
		if (null == gc)
			return;

		Camera cam = gc.GetComponent<Camera>();

		if (null == cam)
			return;

		// A field of view of 15 zooms in for focus mode, and 30 is the normal view.
		if (focus)
		{
			cam.fieldOfView = 15;
		}
		else
		{	
			cam.fieldOfView = 30;
		}
	}
}
