/*
 * Fits a camera to the screen rectangle between two world-space corner transforms, as seen through
 * sourceCamera.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	private Camera mCam;
	public float fullSize = 1f;
	
	private void Start()
	{
		this.mCam = base.GetComponent<Camera>();
		if (this.sourceCamera == null)
		{
			// With no source camera assigned, this falls back to the main camera.
			this.sourceCamera = Camera.main;
		}
	}
	
	private void LateUpdate()
	{
		// If either corner is unset, the camera is left exactly as it is.
		if (this.topLeft != null && this.bottomRight != null)
		{
			if (this.topLeft.gameObject.activeInHierarchy)
			{
				Vector3 topLeftOnScreen = this.sourceCamera.WorldToScreenPoint(this.topLeft.position);
				Vector3 bottomRightOnScreen = this.sourceCamera.WorldToScreenPoint(this.bottomRight.position);
				// Screen y grows upward, so the bottom corner gives the rect's y. For example,
				// corners at screen (100,500) and (300,200) on a 1000x800 screen give x 0.1, y
				// 0.25, width 0.2 and height 0.375.
				Rect rect = new Rect(
					topLeftOnScreen.x / Screen.width, 
					bottomRightOnScreen.y / Screen.height, 
					(bottomRightOnScreen.x - topLeftOnScreen.x) / Screen.width, 
					(topLeftOnScreen.y - bottomRightOnScreen.y) / Screen.height);
				// The orthographic size scales with the rect height, so a height of 0.375 gives
				// 0.375 times fullSize.
				float size = this.fullSize * rect.height;
				if (rect != this.mCam.rect)
				{
					this.mCam.rect = rect;
				}
				if (this.mCam.orthographicSize != size)
				{
					this.mCam.orthographicSize = size;
				}
				this.mCam.enabled = true;
			}
			else
			{
				// An inactive topLeft object switches the camera off until it becomes active
				// again.
				this.mCam.enabled = false;
			}
		}
	}

	public Camera sourceCamera;
	
	public Transform topLeft;
	
	public Transform bottomRight;
}
