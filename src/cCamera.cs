using UnityEngine;

/// <summary>
/// Orbit camera that follows this hero from a fixed distance scaled by the wheel zoom, and keeps
/// the lens above scene geometry behind the hero.
/// </summary>
public class cCamera : Hero {

	public Transform target;
	
	public float distance = 4f;
	public float eyeHeight = 0.8f;
	public float rotateSpeed = 2f;
	public bool needRMB = true;
	public float lookUpLimit = 40.0f;
	public float lookDownLimit = -60.0f;
	
	Camera mainCamera;
	Transform cameraTransform;
	
	float rotateX;
	float rotateY;
	float zoom = 0.6f;
	float maxHeight = 0.8f;

	Vector3 eyePosition
	{
		get
		{
			return transform.position + Vector3.up*eyeHeight;
		}
	}
	
	void Start () 
	{
		mainCamera = Camera.main;
		cameraTransform = mainCamera.transform;
		// The first child of the main camera is taken as the look target. It stays under the camera,
		// so the player of every fight finds it.
		target = Camera.main.transform.GetChild(0);
	}

	void LateUpdate ()
	{
		// Input is read before the pose is built so the same frame's mouse delta is applied, and
		// LateUpdate runs after the hero has moved.
		CameraInput();
		CameraMovementC();
	}
	
	
	
	void CameraInput()
	{
		if(needRMB == false || Input.GetMouseButton(1))
		{
			// Yaw is wrapped only within plus or minus 360, while pitch is clamped between the
			// look limits.
			rotateX += Input.GetAxis("Mouse X") * rotateSpeed;
			rotateY += Input.GetAxis("Mouse Y") * rotateSpeed;
			
			if(rotateX > 360.0f){ rotateX -= 360.0f; }
			if(rotateX < -360.0f){ rotateX += 360.0f; }
			
			if(rotateY > lookUpLimit){ rotateY = lookUpLimit; }
			if(rotateY < lookDownLimit){rotateY = lookDownLimit;}
		}
		
		// Scroll up lowers zoom. The range 0.3 to 1 gives a camera distance from 1.2 to 4 at the
		// default distance of 4.
		zoom = Mathf.Clamp(zoom - Input.GetAxis("Mouse ScrollWheel"),0.3f,1f);
	}
	void CameraMovementC()
	{
		cameraTransform.rotation = Quaternion.Euler(new Vector3(-rotateY,rotateX,0));
		cameraTransform.position = eyePosition - cameraTransform.forward*distance*zoom;
		
		Ray ray = new Ray(eyePosition,-cameraTransform.forward);
		RaycastHit hitInfo;
		
		// The ray reaches one unit past the camera so that a surface just behind it still pulls
		// the camera in.
		if(Physics.Raycast(ray, out hitInfo, distance * zoom + 1, (int)cDefine.ins.sceneLayer))
		{
			float a = eyePosition.y - hitInfo.point.y;
			// The camera is placed on the eye-to-hit line where it stands a quarter of eyeHeight
			// above the hit height. For example, with a hit 2 below the eye, b = (2-0.2)/2 = 0.9
			// of the way to the hit. A hit less than that below the eye, such as a wall at eye
			// height, puts it a quarter of eyeHeight in front of the hit instead.
			float b = a > eyeHeight*0.25f ? (a - eyeHeight*0.25f) / a : (hitInfo.distance - eyeHeight*0.25f) / hitInfo.distance;
			Vector3 c = eyePosition + b * (hitInfo.point-eyePosition);
			
			// The camera is only ever moved closer, never pushed further out than its zoomed
			// distance.
			if (Vector3.Distance(c,eyePosition) < Vector3.Distance(cameraTransform.position, eyePosition))
				cameraTransform.position = c;
		}
	}
	
	/// <summary>
	/// Alternative shoulder-offset placement. LateUpdate calls CameraMovementC instead of this
	/// method.
	/// </summary>
	void CameraMovement()
	{
		Vector3 newDirection = 5.0f * target.forward + 1.0f * target.right;
			newDirection = newDirection.normalized;
			
		float newEyeHeight = eyeHeight;
		float newDistance = distance * zoom;
		float minDis = distance * 0.1f;
		
		Transform t = transform;
		LayerMask sceneLayer = cDefine.ins.sceneLayer;
		
		Vector3 eyePosition = t.position + new Vector3(0, newEyeHeight, 0);

		RaycastHit hitInfo;
		
		// Check if there are obstacle at hero's eye
		if(Physics.Raycast(eyePosition, newDirection, out hitInfo, newDistance + 0.2f, (int)sceneLayer))
		{
			float thickness = hitInfo.distance - 0.1f;
				thickness -= minDis;
				// Maps the hit distance into 0..1 between minDis and the full distance, and near
				// hits lift the eye toward maxHeight.
				thickness /= newDistance - minDis;
			
			newEyeHeight = Mathf.Lerp(maxHeight, newEyeHeight, Mathf.Clamp(thickness, 0, 1));
			
			eyePosition = t.position + new Vector3(0,newEyeHeight,0);
		}
		
		// Check max distance from Camera to hero
		if(Physics.Raycast(eyePosition, newDirection, out hitInfo, newDistance + 0.2f, (int)sceneLayer))
			newDistance = hitInfo.distance - 0.1f;
		
		Vector3 lookAt = eyePosition;
		lookAt += target.right * Vector3.Dot(newDirection * newDistance, target.right);
		
		cameraTransform.position = eyePosition + newDirection * newDistance;
		cameraTransform.LookAt(lookAt);
		
		target.position = eyePosition;
		target.rotation = Quaternion.Euler(rotateY,rotateX,0);
	}
}
