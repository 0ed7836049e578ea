using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollowCSharp : MonoBehaviour
{
	public Transform target;
	private Vector3 wantedPosition;
	public GameObject tempObj;
	public float distance = 6.0f;
	public float height = 1.5f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
    
    private void Start()
    {
    }

	/// <summary>
	/// LateUpdate runs after every Update, so the camera trails the target's final position for the
	/// frame.
	/// </summary>
	private void LateUpdate ()
	{
        // The target is taken from tempObj every frame, so any value set in the target field is
        // replaced.
        target = tempObj.transform;
		// Early out if we don't have a target
		if (!target)
			return;		
		// Calculate the current rotation angles
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * distance;
		
		// Set the height of the camera
		wantedPosition = target.position;
		wantedPosition.y = currentHeight;
		wantedPosition += currentRotation * new Vector3(0, 0, -distance);
		transform.position = wantedPosition;
		transform.LookAt (target);
	}
}
