/// <summary>
/// Fits this camera's viewport to the screen area framed by topLeft and bottomRight, following them
/// while they move.
/// </summary>
[UnityEngine.AddComponentMenu("NGUI/UI/Viewport Camera")]
[UnityEngine.ExecuteInEditMode]
[UnityEngine.RequireComponent(typeof(UnityEngine.Camera))]
public class UIViewport : UnityEngine.MonoBehaviour
{
	private UnityEngine.Camera mCam;
	public float fullSize = 1f;
	
	public UIViewport()
	{
	}
	
	private void Start()
	{
		this.mCam = base.GetComponent<UnityEngine.Camera>();
		if (this.sourceCamera == null)
		{
			this.sourceCamera = UnityEngine.Camera.main;
		}
	}
	
	private void LateUpdate()
	{
		// With either corner unassigned, the camera is left exactly as it was.
		if (this.topLeft != null && this.bottomRight != null)
		{
			if (this.topLeft.gameObject.activeInHierarchy)
			{
				UnityEngine.Vector3 vector = this.sourceCamera.WorldToScreenPoint(this.topLeft.position);
				UnityEngine.Vector3 vector2 = this.sourceCamera.WorldToScreenPoint(this.bottomRight.position);
				// Viewport rects start bottom-left, so y comes from bottomRight. Corners at
				// (100,500) and (300,200) on a 1000x1000 screen give x 0.1, y 0.2, w 0.2, h 0.3.
				UnityEngine.Rect rect = new UnityEngine.Rect(
					vector.x / (float)UnityEngine.Screen.width, 
					vector2.y / (float)UnityEngine.Screen.height, 
					(vector2.x - vector.x) / (float)UnityEngine.Screen.width, 
					(vector.y - vector2.y) / (float)UnityEngine.Screen.height);
				// The orthographic size scales with the framed height: fullSize 1 and height 0.3
				// give 0.3.
				float num = this.fullSize * rect.height;
				if (rect != this.mCam.rect)
				{
					this.mCam.rect = rect;
				}
				if (this.mCam.orthographicSize != num)
				{
					this.mCam.orthographicSize = num;
				}
				this.mCam.enabled = true;
			}
			else
			{
				// The camera is hidden when the framed area's topLeft object is inactive.
				this.mCam.enabled = false;
			}
		}
	}

	public UnityEngine.Camera sourceCamera;
	
	public UnityEngine.Transform topLeft;
	
	public UnityEngine.Transform bottomRight;
}
