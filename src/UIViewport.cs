using UnityEngine;

/// <summary>
/// Sometimes a scene should have multiple orthographic cameras displayed at once.
/// One camera can render the 3D environment, while another can render the interface, and different sub-sections of the screen in the interface should be rendered by a different camera.
/// Now you don't have to resort to using multiple panels -- just attach this script to a child object, assign a viewport rectangle by specifying its coordinates using the sides of the screen, and voila!  You've got yourself another viewport.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1.0f;
	
	Camera mCam;
	
	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// Viewport rect is normalized 0..1 from the corners' screen points; screen y grows
			// upward, so bottomRight gives the lower edge. Corners at (100,500) and (300,200) on a
			// 1000x1000 screen give (0.1, 0.2, 0.2, 0.3).
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			// Orthographic size scales with rect height, so fullSize 1 and height 0.3 give 0.3.
			float size = fullSize * rect.height;
			// Assign only on change so an unchanged rect is left alone each frame.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
