/*
 * Turns a single-finger tap into a raycast against the AcceptRaycast layer and passes the
 * transform that was hit to every registered handler. Handlers and a reference count are static
 * and shared through one instance. Enable adds a handler and turns the instance on; Disable
 * removes one and turns it off when the count reaches zero. Both calls do nothing until an
 * instance exists.
 */
using System;
using UnityEngine;

public class RaycastInput : MonoBehaviour
{
	public const string RAYCAST_LAYER_NAME = "AcceptRaycast";
	static event Action<Transform> s_Clicked;
	static int s_MaskLayer;
	static RaycastInput s_Instance;
	static int s_nRefCount;
	Vector3 m_OriginPos;
	bool m_IsMoved;
	Camera m_RayCamera;
	public Camera RayCamera {
		get {
			if (m_RayCamera == null) {
				// Falls back to the main camera first, then to BackgroundManager.ModelCamera.
				m_RayCamera = Camera.main ?? BackgroundManager.ModelCamera;
			}
			return m_RayCamera;
		}
		set {
			m_RayCamera = value;
		}
	}
	public static RaycastInput GetInstance(GameObject backupObj = null)
	{
		if (s_Instance != null) {
			return s_Instance;
		}
		else if (backupObj != null) {
			// The new component sits on the root object disabled; its Awake makes it the shared
			// instance.
			var comp = backupObj.transform.root.gameObject.AddComponent<RaycastInput>();
			comp.enabled = false;
			return comp;
		}
		else {
			return null;
		}
	}
	public static void Enable(Action<Transform> clickHandler)
	{
		if (s_Instance != null && clickHandler != null) {
			s_nRefCount++;
			s_Clicked += clickHandler;
			s_Instance.enabled = true;
		}
	}
	public static void Disable(Action<Transform> clickHandler)
	{
		if (s_Instance != null && clickHandler != null) {
			s_nRefCount--;
			s_Clicked -= clickHandler;
			// Ending with a count of zero or less disables Update, so taps stop being handled.
			if (s_nRefCount <= 0) {
				s_Instance.enabled = false;
			}
		}
	}
	void SendRayEvent(Vector3 clickPos)
	{
		Ray ray = RayCamera.ScreenPointToRay(clickPos);
		RaycastHit hit;
		// Only hits within 100 units on the AcceptRaycast layer count.
		if (Physics.Raycast(ray, out hit, 100f, 1 << s_MaskLayer)
		    && s_Clicked != null && hit.transform != null)
		{
			s_Clicked(hit.transform);
		}
	}
	void MobilePick()
	{
		if (RayCamera != null) {
			// Only exactly one touch is handled. A tap is a touch that ends without any Moved
			// phase in between; a Stationary phase does not count as movement.
			if (Input.touchCount == 1) {
				Touch touch = Input.GetTouch(0);
				switch (touch.phase)
				{
				case TouchPhase.Began:
					m_IsMoved = false;
					break;
				case TouchPhase.Moved:
					m_IsMoved = true;
					break;
				case TouchPhase.Ended:
					if (!m_IsMoved) {
						SendRayEvent(touch.position);
					}
					m_IsMoved = false;
					break;
				}
			}
		}
		else {
			Logger.LogError("RayCamera is null.");
		}
	}
	void MousePick()
	{
		if (Input.GetKeyDown(KeyCode.Mouse0)) {
			m_OriginPos = Input.mousePosition;
		}
		else if (Input.GetKeyUp(KeyCode.Mouse0)) {
			if (m_OriginPos == Input.mousePosition) {
				if (RayCamera != null) {
					SendRayEvent(Input.mousePosition);
				}
				else {
					Logger.LogError("RayCamera is null.");
				}
			}
		}
	}
	
	void Awake()
	{
		if (s_Instance == null) {
			s_Instance = this;
			s_nRefCount = 0;
		}
		else {
			// A newer instance destroys the older component and takes over, keeping the existing
			// count and handlers.
			Destroy(s_Instance);
			s_Instance = this;
		}
		s_MaskLayer = LayerMask.NameToLayer(RAYCAST_LAYER_NAME);
	}
	void Update()
	{
		MobilePick();
	}
}
