/*
 * Drives a runner character each frame through a CharacterController and an Animator. Update does
 * nothing until Run clears the stopped flag. Once running, it counts down a speed boost, ends the
 * game or respawns after a fall or stall, blinks the renderers, averages forward speed, eases lane
 * changes and reads keys Q and P. For each animator state it refits the capsule to the span of
 * head and feet and clears the bool that started that state. Jump, Left and Right are the action
 * entry points, and NextTry respawns the character and calls Run after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ParkourController : MonoBehaviour {

	// Public properties
	public float DirectionDampTime = .25f;
	public bool ApplyGravity = true;		// Whether to apply gravity.
	
	// Private Variables
	private bool running = true;

	private List<Renderer> renderers = new List<Renderer>();
	/// <summary>
	/// Filled in Start with only the trigger colliders among the children.
	/// </summary>
	private List<Collider> sensors = new List<Collider>();

	public float highSpeed = 1.35f;
	public float normalSpeed = 1f;
	private float sideSpeed = 5f;

	public int continues = 1;

	public Animator animator;						// Reference to the animator component.		
	
	public Transform handMatchHigh;
	public Transform handMatchLow;
	public Transform footMatch;
	
	private CharacterController characterController;
	private float baseCapsuleHeight;
	
	public Transform head;
	public Transform leftFoot;
	public Transform rightFoot;
	public bool rotatateHead;
	private bool falling;

	public GameController gameController;

	private bool stoped = true;

	public bool IsRunning()
	{
		return running;
	}
	
	// Initialization
	void Start ()
	{
		continues = 1;
		// Cache the animator component
		animator = GetComponent<Animator>();
		if (animator == null) {
			Destroy (this);
			return;
		}
		
		// Set the default weight of the curved layer to 1
		if (animator.layerCount >= 2)
			animator.SetLayerWeight(1, 1);
		
		// Cache the character controller component
		characterController = GetComponent<CharacterController>();
		// Store the original height of the character controller
		if (characterController)
			baseCapsuleHeight = characterController.height;

		speeds = new float[10];
		lastZ = transform.position.z;

		renderers.AddRange (GetComponentsInChildren<Renderer> ());

		lastStartPos = transform.position.z;

		sensors.AddRange (GetComponentsInChildren<Collider>());
		// Walks backward so RemoveAt does not shift entries not yet checked.
		for (int i = sensors.Count - 1; i >= 0; i--) {
			if (!sensors [i].isTrigger) {
				sensors.RemoveAt (i);
			}
		}
	}

	public SpawnPoint lastSpawnPoint;

	public float speedUpTimer;

	public float averageSpeed;
	private float[] speeds;
	private int ind;
	private float lastZ;

	private float blink;
	private float blinkTimer;

	private float lastStartPos;
	
	// Update
	void Update ()
	{
		if (stoped) {
			return;
		}

		// While the boost lasts, the animator plays at highSpeed and the ai gets normalSpeed. In
		// the frame it expires, the animator returns to normalSpeed and the ai gets highSpeed.
		if (speedUpTimer > 0f) {
			speedUpTimer -= Time.deltaTime;
			if (speedUpTimer <= 0f) {
				animator.speed = normalSpeed;
				if (ai != null) {
					ai.SetReaction (highSpeed);
				}
			} else {
				animator.speed = highSpeed;
				if (ai != null) {
					ai.SetReaction (normalSpeed);
				}
			}
		}

		// Dropping below y = -5 counts as a fall. The IsInvoking check stops a new NextTry being
		// queued every frame during the 0.5 s delay. Modes other than MultyPlayer end the game instead.
		if (transform.position.y < -5f && !IsInvoking("NextTry")) {
			animator.SetTrigger("Idle");
			if (gameController.gameType != GameController.GameType.MultyPlayer) {
				gameController.GameOver ();
			} else {
				Invoke ("NextTry", 0.5f);
			}
		}

		// blinkTimer climbs 2.5 per second, so one cycle lasts 0.4 s. Renderers are hidden once
		// the timer reaches 0.6 and shown again when it passes 1, about 0.16 s hidden per cycle,
		// until blink runs out.
		if (blink > 0f) {
			if (blinkTimer < 0.7f && blinkTimer + 2.5f * Time.deltaTime >= 0.6f) {
				for (int i = 0; i < renderers.Count; i++) {
					renderers[i].enabled = false;
				}
			}

			blinkTimer += 2.5f * Time.deltaTime;
			if (blinkTimer > 1f) {
				blinkTimer = 0f;
				for (int i = 0; i < renderers.Count; i++) {
					renderers[i].enabled = true;
				}
			}

			blink -= Time.deltaTime;

			if (blink <= 0f) {
				blink = 0;
				blinkTimer = 0;
				for (int i = 0; i < renderers.Count; i++) {
					renderers[i].enabled = true;
				}
			}
		}

		// A ten-frame ring buffer of z velocity; averageSpeed is its mean, and for the first
		// frames after Start it still includes the array's initial zeros.
		speeds [ind] = (transform.position.z - lastZ) / Time.deltaTime;
		lastZ = transform.position.z;
		ind = (ind + 1) % speeds.Length;
		averageSpeed = 0f;
		for (int i = 0; i < speeds.Length; i++) {
			averageSpeed += speeds [i];
		}
		averageSpeed /= speeds.Length;



		// Consumes the pending lane shift at sideSpeed, clamped so it never overshoots: left = 2
		// at 0.02 s frames moves 0.1 per frame for 20 frames. xPos moves along with it and serves
		// as the target x.
		if (left > 0f) {
			float shift = sideSpeed * Time.deltaTime;
			if (shift > left) {
				shift = left;
			}
			left -= shift;
			xPos -= shift;
			characterController.Move (-shift * transform.right);
		} else if (right > 0f) {
			float shift = sideSpeed * Time.deltaTime;
			if (shift > right) {
				shift = right;
			}
			right -= shift;
			xPos += shift;
			characterController.Move (shift * transform.right);
		}

		// After game over, only the lateral movement above still runs.
		if (gameController.gameOver) {
			animator.SetBool ("Fall", false);
			return;
		}

		if (Input.GetKeyDown (KeyCode.Q)) {
			Jump (2);
		}
		if (Input.GetKeyDown (KeyCode.P)) {
			Jump (1);
		}
		
		if (animator)
		{
			// Get the current state
			AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);

			// Fits the capsule to the current pose. Height is the vertical span of both feet and
			// the head plus 0.15, and the center moves 10% of the way toward their midpoint each
			// frame. Feet at 0.1 and 0.2, head at 1.7 and root at 0 give height 1.75 and a target
			// center of 0.9.
			if (state.IsName ("Base Layer.Fall")) {
				running = false;
				float leftY = leftFoot.position.y;
				float rightY = rightFoot.position.y;
				float headY = head.position.y;
				float maxY = Mathf.Max (Mathf.Max (leftY, rightY), headY);
				float minY = Mathf.Min (Mathf.Min (leftY, rightY), headY);
				float height = maxY - minY + 0.15f;
				float rootY = transform.position.y;
				float middleY = (maxY + minY) / 2;
				float centerY = middleY - rootY;

				characterController.height = height;
				characterController.center = new Vector3 (0, 0.9f * characterController.center.y + 0.1f * centerY, 0);

				// Clearing the bool once the state is reached keeps its transition from firing
				// again.
				animator.SetBool ("Fall", false);
			} else {
				// falling is set by CheckInAir and stays set only while the Fall state plays;
				// meanwhile the remaining state handling is skipped.
				falling = false;
			}

			if (falling) {
				return;
			}
			running = true;

			// Update the state if current state is "Run"
			if (state.IsName("Base Layer.Run")) {
				CheckInAir ();
				// Restore the original height of the character controller
				characterController.height = baseCapsuleHeight;
				characterController.center = new Vector3(0, baseCapsuleHeight / 2, 0);


				// Stall check: after moving more than one unit past the last start, an average
				// speed under 2 units per second is handled like a fall.
				if (transform.position.z > lastStartPos + 1f && averageSpeed < 2f && !IsInvoking ("NextTry")) {
					animator.SetTrigger ("Idle");
					if (gameController.gameType != GameController.GameType.MultyPlayer) {
						gameController.GameOver ();
					} else {
						Invoke ("NextTry", 0.5f);
					}
				}


				if (left > 0f) {
					float shift = sideSpeed * Time.deltaTime;
					if (shift > left) {
						shift = left;
					}
					left -= shift;
					xPos -= shift;
					characterController.Move (-shift * transform.right);
				} else if (right > 0f) {
					float shift = sideSpeed * Time.deltaTime;
					if (shift > right) {
						shift = right;
					}
					right -= shift;
					xPos += shift;
					characterController.Move (shift * transform.right);
				}
			}


			if (state.IsName("Base Layer.JumpL") || state.IsName("Base Layer.JumpR")) {
				running = false;
				float leftY = leftFoot.position.y;
				float rightY = rightFoot.position.y;
				float headY = head.position.y;
				float maxY = Mathf.Max (Mathf.Max (leftY, rightY), headY);
				float minY = Mathf.Min (Mathf.Min (leftY, rightY), headY);
				float height = maxY - minY + 0.15f;
				float rootY = transform.position.y;
				float middleY = (maxY + minY) / 2;
				float centerY = middleY - rootY;

				characterController.height = height;
				// Plain jumps ease the center halfway per frame instead of 10%.
				characterController.center = new Vector3 (0, 0.5f * characterController.center.y + 0.5f * centerY, 0);

				animator.SetBool("Jump", false);
			}
			if (state.IsName("Base Layer.JumpFrontL") || state.IsName("Base Layer.JumpFrontR")) {
				running = false;
				float leftY = leftFoot.position.y;
				float rightY = rightFoot.position.y;
				float headY = head.position.y;
				float maxY = Mathf.Max (Mathf.Max (leftY, rightY), headY);
				float minY = Mathf.Min (Mathf.Min (leftY, rightY), headY);
				float height = maxY - minY + 0.15f;
				float rootY = transform.position.y;
				float middleY = (maxY + minY) / 2;
				float centerY = middleY - rootY;

				characterController.height = height;
				characterController.center = new Vector3 (0, 0.9f * characterController.center.y + 0.1f * centerY, 0);

				// When the animation asks for more forward speed than the controller actually has,
				// this frame's share of the difference is added as a move.
				float velocity = animator.GetFloat ("Velocity");
				if (velocity > characterController.velocity.z) {
					float z = (velocity - characterController.velocity.z) * Time.deltaTime;

					characterController.Move (new Vector3(0, 0, z));
				}
				animator.SetBool("JumpFront", false);
				
			}
			if (state.IsName("Base Layer.JumpUpL") || state.IsName("Base Layer.JumpUpR")) {
				running = false;
				// While disabled, the controller neither collides nor applies the x correction at
				// the end of Update; any other state re-enables it below.
				characterController.enabled = false;
				float leftY = leftFoot.position.y;
				float rightY = rightFoot.position.y;
				float headY = head.position.y;
				float maxY = Mathf.Max (Mathf.Max (leftY, rightY), headY);
				float minY = Mathf.Min (Mathf.Min (leftY, rightY), headY);
				float height = maxY - minY + 0.15f;
				float rootY = transform.position.y;
				float middleY = (maxY + minY) / 2;
				float centerY = middleY - rootY;
				
				characterController.height = height;
				characterController.center = new Vector3 (0, 0.9f * characterController.center.y + 0.1f * centerY, 0);

				animator.SetBool("JumpUp", false);
				// Pulls the right hand onto the target position, with rotation weight 0, within
				// the normalized time window read from HandMatchStart and HandMatchEnd.
				if (handMatchHigh != null)
					animator.MatchTarget(handMatchHigh.position, handMatchHigh.rotation, AvatarTarget.RightHand, new MatchTargetWeightMask(new Vector3(1, 1, 1), 0), animator.GetFloat("HandMatchStart"),animator.GetFloat("HandMatchEnd"));
			} else {
				characterController.enabled = true;
			}
			if (state.IsName("Base Layer.SlideL") || state.IsName("Base Layer.SlideR")) {
				running = false;
				float leftY = leftFoot.position.y;
				float rightY = rightFoot.position.y;
				float headY = head.position.y;
				float maxY = Mathf.Max (Mathf.Max (leftY, rightY), headY);
				float minY = Mathf.Min (Mathf.Min (leftY, rightY), headY);
				float height = maxY - minY + 0.15f;
				float rootY = transform.position.y;
				float middleY = (maxY + minY) / 2;
				float centerY = middleY - rootY;
				
				characterController.height = height;
				characterController.center = new Vector3 (0, 0.9f * characterController.center.y + 0.1f * centerY, 0);

				animator.SetBool("Slide", false);
			}
			if (state.IsName("Base Layer.VaultL") || state.IsName("Base Layer.VaultR")) {
				running = false;
				float leftY = leftFoot.position.y;
				float rightY = rightFoot.position.y;
				float headY = head.position.y;
				float maxY = Mathf.Max (Mathf.Max (leftY, rightY), headY);
				float minY = Mathf.Min (Mathf.Min (leftY, rightY), headY);
				float height = maxY - minY + 0.15f;
				float rootY = transform.position.y;
				float middleY = (maxY + minY) / 2;
				float centerY = middleY - rootY;
				
				characterController.height = height;
				characterController.center = new Vector3 (0, 0.9f * characterController.center.y + 0.1f * centerY, 0);

				animator.SetBool("Vault", false);
				if (handMatchLow != null)
					animator.MatchTarget(handMatchLow.position, handMatchLow.rotation, AvatarTarget.RightHand, new MatchTargetWeightMask(new Vector3(1, 1, 1), 0), animator.GetFloat("HandMatchStart"),animator.GetFloat("HandMatchEnd"));
			}
			
			animator.SetFloat ("Speed", 1f);

		}

		// Pulls the character back toward xPos when it drifts more than 0.02 sideways.
		if (characterController.enabled) {
			if (Mathf.Abs (transform.position.x - xPos) > 0.02f) {
				characterController.Move(-transform.right * (transform.position.x - xPos));
			}
		}
	}

	/// <summary>
	/// Waits for the end of the current frame, then enables every trigger collider gathered in
	/// Start.
	/// </summary>
	private IEnumerator EnableSensors()
	{
		yield return new WaitForEndOfFrame ();
		for (int i = 0; i < sensors.Count; i++) {
			sensors [i].enabled = true;
		}
	}

	public float xPos;
	private float left;
	private float right;

	public bool IsFalling()
	{
		return falling;
	}

	/// <summary>
	/// Casts down up to 100 units from the capsule center, ignoring the FootTriggers layer. No hit,
	/// or a hit farther than 1 plus half the height, starts the Fall; height 1.8 allows 1.9. This
	/// method never clears Fall.
	/// </summary>
	public void CheckInAir()
	{
		bool grounded = true;
		
		Vector3 point = characterController.gameObject.transform.position + characterController.center;
		RaycastHit hitInfo;
		
		LayerMask mask = ~(1 << LayerMask.NameToLayer ("FootTriggers"));
		bool cast = Physics.Raycast(point, Vector3.down, out hitInfo, 100, mask);
		if (cast) {
			float fallDist = 1f + characterController.height / 2;
			
			if (hitInfo.distance < fallDist) {
				grounded = true;
			} else {
				grounded = false;
			}
		} else {
			grounded = false;
		}
		
		if (!grounded) {
			animator.SetBool("Fall", true);
			falling = true;
		}
	}
	
	/// <summary>
	/// Acts only in the Run state and when not falling. Mode 1 picks the move by which targets are
	/// set, in the order vault, climb, front jump, plain jump; mode 2 slides, and other modes do
	/// nothing.
	/// </summary>
	public void Jump(int mode)
	{
		if (gameController.gameOver) {
			return;
		}
		if (animator == null) {
			return;
		}
		
		AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
		
		if (falling) {
			return;
		}

		// Jump when on floor
		if (state.IsName ("Base Layer.Run")) {
			if (mode == 1) {
				// vault low
				if (handMatchLow != null) {
					animator.SetBool("Vault", true);
				}
				// jump up top
				else if (handMatchHigh != null) {
					animator.SetBool("JumpUp", true);
				}
				// jump over short thing
				else if (footMatch != null) {
					animator.SetBool("JumpFront", true);
				}
				// jump standard
				else {
					animator.SetBool("Jump", true);
				}
			} else if (mode == 2) {
				animator.SetBool("Slide", true);
			}
		}
	}

	/// <summary>
	/// Lanes are 2 units apart, within x -13.6 to -1.4. Starting while a right move is pending
	/// reverses it: with 0.5 still to go right, 1.5 has been covered, so left becomes 1.5 and
	/// returns to the old lane. Refused while already moving left, outside Run, or while a left
	/// opponent is set.
	/// </summary>
	public bool Left()
	{
		if (left > 0f) {
			return false;
		}
		if (!animator.GetCurrentAnimatorStateInfo(0).IsName ("Base Layer.Run")) {
			return false;
		}

		if (xPos - left - 2f < -13.6f) {
			return false;
		}
		if (leftOpponent != null) {
			return false;
		}

		if (log) {
			Debug.Log ("Left");
		}

		left = 2 - right;
		right = 0f;
		return true;
	}
	/// <summary>
	/// Mirror of Left, bounded by x -1.4.
	/// </summary>
	public bool Right()
	{
		if (right > 0f) {
			return false;
		}
		if (!animator.GetCurrentAnimatorStateInfo(0).IsName ("Base Layer.Run")) {
			return false;
		}

		if (xPos + right + 2f > -1.4f) {
			return false;
		}
		if (rightOpponent != null) {
			return false;
		}

		if (log) {
			Debug.Log ("Right");
		}

		right = 2 - left;
		left = 0f;
		return true;
	}

	/// <summary>
	/// Respawns at the last spawn point, or 10 units back in z when none is set. Resetting
	/// lastStartPos and lastZ keeps the stall check and the speed sample from seeing the jump.
	/// </summary>
	public void NextTry()
	{
		animator.Play ("Idle");
		blink = 0f;
		if (lastSpawnPoint != null) {
			transform.position = lastSpawnPoint.transform.position;
			xPos = transform.position.x;
		} else {
			transform.position = new Vector3 (transform.position.x, transform.position.y, transform.position.z - 10);
		}

		lastStartPos = transform.position.z;
		lastZ = transform.position.z;

		// continues is kept from going below zero.
		continues--;
		if (continues < 0)
			continues = 0;

		var cam = FindObjectOfType<FirstPersonCamera> ();
		if (cam != null) {
			cam.Follow ();
		}
		var thirdCam = FindObjectOfType<ThirdPersonCamera> ();
		if (thirdCam != null) {
			thirdCam.Follow ();
		}

		Invoke ("Run", 0.3f);
	}

	public void SpeedUp(float t)
	{
		// A pickup gives a continue in SinglePlayer and FreeRun. In MultyPlayer it gives a speed boost
		// lasting t seconds.
		if (gameController.gameType == GameController.GameType.SinglePlayer) {
			continues++;
		}

		if (gameController.gameType == GameController.GameType.MultyPlayer) {
			speedUpTimer = t;
			animator.speed = highSpeed;
		}

		if (gameController.gameType == GameController.GameType.FreeRun) {
			continues++;
		}
	}

	/// <summary>
	/// Does nothing while the component is disabled; otherwise Update resumes at once.
	/// </summary>
	public void Run()
	{
		if (!enabled)
			return;
		stoped = false;
		animator.SetTrigger ("Run");
	}

	/// <summary>
	/// Update stops at once; the Idle trigger follows 0.5 s later.
	/// </summary>
	public void Stop()
	{
		stoped = true;
		Invoke ("DoStop", 0.5f);
	}
	void DoStop()
	{
		animator.SetTrigger ("Idle");
	}

	/// <summary>
	/// Left and Right refuse to move while the matching opponent is set.
	/// </summary>
	private ParkourController leftOpponent;
	private ParkourController rightOpponent;
	
	public string nick;
	
	public bool log;
	
	public void SetLeftOpponent(ParkourController opponent)
	{
		leftOpponent = opponent;
	}
	
	public void SetRightOpponent(ParkourController opponent)
	{
		rightOpponent = opponent;
	}
	
	public AI ai;

	public int place;
	public int rating;
}
