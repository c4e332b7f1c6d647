using UnityEngine;

/// <summary>
/// Camera that follows the target (the player when not set) each LateUpdate, kept so that its
/// view stays inside the current LevelAttributes bounds.
/// </summary>
public class CameraScrolling : MonoBehaviour
{
	public Transform target;
	public Camera mCamera;
	public LevelAttributes levelAttributes;
	public Vector2 offset;

	void Start()
	{
		if (target == null && PlayerController.GetInstance() != null)
			target = PlayerController.GetInstance().transform;
		if (mCamera == null)
			mCamera = GetComponent<Camera>();
	}

	void LateUpdate()
	{
		if (target == null)
			return;
		float x = target.position.x + offset.x;
		float y = target.position.y + offset.y;
		if (levelAttributes != null)
		{
			float halfHeight = mCamera != null ? mCamera.orthographicSize : 0;
			float halfWidth = mCamera != null ? halfHeight * mCamera.aspect : 0;
			Rect b = levelAttributes.bounds;
			x = Clamp(x, b.x + halfWidth, b.x + b.width - halfWidth);
			y = Clamp(y, b.y + halfHeight, b.y + b.height - halfHeight);
		}
		transform.position = new Vector3(x, y, transform.position.z);
	}

	/// <summary>
	/// Bounds smaller than the view keep the camera on their middle.
	/// </summary>
	static float Clamp(float value, float min, float max)
	{
		if (min > max)
			return (min + max) / 2f;
		return Mathf.Clamp(value, min, max);
	}

	public void ChangeCurrentLevelAtrtibutes(LevelAttributes newAttributes)
	{
		levelAttributes = newAttributes;
	}
}
