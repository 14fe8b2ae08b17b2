using UnityEngine;

public class ThirdPersonCamera : MonoBehaviour {
	
	public float distanceAway;
	public float distanceUp;
	public float distanceForward;
	public float smooth;
	GameObject hovercraft;
	Vector3 targetPosition;
	float targetPositionX;
	float targetPositionY;
	float targetPositionZ;
	public Transform follow;
	float[] speeds;
	int ind;
	float lastZ;
	bool dontFolow;
	public ParkourController controller;

	//Places the camera behind the followed object at the start of the scene 
	void Start () {
		// Starts the camera at its resting offset so the first LateUpdate does not sweep it in
		// from elsewhere.
		transform.position = follow.position + Vector3.up * distanceUp - follow.forward * distanceAway;
		lastZ = follow.position.z;
		// Ring buffer of the last 20 per-frame forward speeds; ind wraps through 0 to 19.
		speeds = new float[20];
	}
	
	//Updates with each frame
	void Update () {
		if (dontFolow){
			return;
		}

		if (controller.IsFalling ()) {
			Ray ray = new Ray (follow.position, Vector3.down);
			RaycastHit hitInfo;
			// Looks 100 units straight down, hitting only layer 16. Without ground below a falling
			// runner, the camera freezes until Follow is called.
			bool hitGround = Physics.Raycast (ray, out hitInfo, 100f, 1 << 16);
			if (!hitGround){
				dontFolow = true;
			}
		}
	}

	void LateUpdate()
	{
		if (dontFolow){
			return;
		}

		//Averages the recent forward speed
		speeds[ind] = (follow.position.z - lastZ) / Time.deltaTime;
		lastZ = follow.position.z;
		ind = (ind + 1) % speeds.Length;
		float sp = 0;
		for (int i = 0; i < speeds.Length; i++) {
			sp += speeds[i];
		}
		// Mean of the last 20 frames, floored at 0 so moving backwards never yields a negative
		// speed.
		sp /= speeds.Length;
		if (sp < 0)
			sp = 0;
		
		//Finds the target position of the camera behind the followed object
		targetPosition = follow.position + Vector3.up * distanceUp - follow.forward * distanceAway;
		targetPositionX = targetPosition.x;
		targetPositionY = targetPosition.y;
		targetPositionZ = targetPosition.z;

		//Updates the position of the camera to the new position
		if (Time.deltaTime > 0) // If we're not pausing
		{
			// Each axis closes deltaTime * smooth of the remaining gap, e.g. smooth 5 at 0.02 s
			// covers 10%. Mathf.Lerp clamps, so a factor of 1 or more snaps straight to the
			// target.
			float x = Mathf.Lerp(transform.position.x, targetPositionX, Time.deltaTime * smooth);
			float y = Mathf.Lerp(transform.position.y, targetPositionY, Time.deltaTime * smooth);
			float z = Mathf.Lerp(transform.position.z, targetPositionZ, Time.deltaTime * smooth);
			// Keeps the camera at height 1 or above even when the target drops lower.
			if (y < 1) {
				y = 1;
			}
			if (!float.IsNaN(x)) { //sometimes x is NaN for some reason
				transform.position = new Vector3(x, y, z);
			}
		}
	}

	/// <summary>
	/// Resumes following and does one LateUpdate step at once, so the camera moves this frame.
	/// </summary>
	public void Follow() {
		dontFolow = false;
		speeds[ind] = (follow.position.z - lastZ) / Time.deltaTime;
		lastZ = follow.position.z;
		ind = (ind + 1) % speeds.Length;
		float sp = 0;
		for (int i = 0; i < speeds.Length; i++) {
			sp += speeds[i];
		}
		sp /= speeds.Length;
		if (sp < 0)
			sp = 0;
		
		//Finds the target position of the camera behind the followed object
		targetPosition = follow.position + Vector3.up * distanceUp - follow.forward * distanceAway;
		targetPositionX = targetPosition.x;
		targetPositionY = targetPosition.y;
		targetPositionZ = targetPosition.z;

		//Updates the position of the camera to the new position
		if (Time.deltaTime > 0) // If we're not pausing
		{
			float x = Mathf.Lerp(transform.position.x, targetPositionX, Time.deltaTime * smooth);
			float y = Mathf.Lerp(transform.position.y, targetPositionY, Time.deltaTime * smooth);
			float z = Mathf.Lerp(transform.position.z, targetPositionZ, Time.deltaTime * smooth);
			if (y < 1) {
				y = 1;
			}
			if (!float.IsNaN(x)) { //sometimes x is NaN for some reason
				transform.position = new Vector3(x, y, z);
			}
		}
	}
}
