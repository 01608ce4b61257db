/*
 * Follows the first player's dino from behind, changing height and aim offset for jumps and
 * crouches and shaking on collisions. Update binds the target from SetupGame once its list has an
 * entry. It copies that dino's camera tuning and registers the jump, crouch and collision
 * callbacks. The callbacks change height, reqYOffSet and the shake state, which LateUpdate reads
 * to place the camera after movement. In the editor, B toggles an FPS label, and holding Y asks
 * SetScreen for full screen.
 */
using UnityEngine;
using System.Collections;

public class ThirdPersonCamera : AvatarMainCamera {
		
		public System.Collections.ArrayList allCams = new System.Collections.ArrayList ();
		public Transform cam;
		public Transform target;
		public static float Shake = 0;
		public float distance = 10.0f;
		private float initialHeight = 5.0f;
		public float height = 5.0f;
		public float jumpHeight = 9.0f;
		public float crouchHeight;
		public float reqYOffSet = 3.0f;
		private float InitialYOffSet = 3.0f;
		public float JumpYOffSet = 3.0f;
		public float CrouchYOffSet = 3.0f;
		private float YOffSet = 3.0f;
		public float YOffSetDamping = 2.0f;
		public float heightDamping = 2.0f;
		public float distanceDamping = 6f;
		public float rotationDamping = 3f;
		public float yawOffSet = 90f;
		public AnimationCurve jumpCameraAimOffset = new AnimationCurve ();
		public AnimationCurve jumpCameraOffSet = new AnimationCurve ();
		/// <summary>
		/// Seconds since the last jump began. It starts high, is reset to 0 by jumpCallBack and
		/// samples both jump curves.
		/// </summary>
		private float jumpStatTime = 10.0f;
		private bool isJumping = false;
		private float jumpStartValue;
		public float updateInterval = 0.5f;
		//for shaking the camera
		public float shakeAmplitude;
		public float shakeSpeed;
		public float jumpCameraDuration = 1.0f;
		private float shakeDuration = 0.3f;
		private float nextShakeDelay = 3.0f;
		private Vector3 targetPos = new Vector3 ();
		private float currentDistance = 10.0f;
		public static bool blur = false;
		public static float fov = 60;
		public static float blurAmount;
		public float shakeAmount = 0.2f;
		public float shakeDecreaseFactor = 1.0f;
		public float blurStep = 0.05f;
		public float blurStepDecrese = 0.01f;
		public float fovStep = 1.0f;
		public float fovStepDecrease = 0.2f;
		public SetScreen SetScreenObj;
		private SetupGame setupGame;
		private float accum = 0;
		private int frames = 0;
		private float timeleft = 0;
		private bool bDisplayFPS;
		private string fpsString;
		private float lastHeight;
		private float lastYOffSet;
		private float lastHeightDamping;
		private float shakeStartTime;
		private bool isCameraShakeOn = false;
		private float currShakeAmplitude;
		public int crouchCount = 0;

		void Start ()
		{

				setupGame = (SetupGame)FindObjectOfType (typeof(SetupGame));
				SetScreenObj = (SetScreen)FindObjectOfType (typeof(SetScreen));

		}
		
		public bool IsMainCamer ()
		{
				return true;
		}
		
		void Trace ()
		{
				RaycastHit hit;
				if (Physics.Raycast (target.position, transform.position, out hit)) {
						Debug.Log (hit.collider.gameObject.name);
						transform.position = hit.point;
				}
		}
		
		void OnGUI ()
		{
				if (bDisplayFPS) {
						GUI.Label (new Rect (400, 200, 100, 100), new GUIContent (fpsString, string.Empty));
				}
		}
		
		private void displayFPS ()
		{
				if (Application.isEditor && Input.GetKeyDown (KeyCode.B)) {
						bDisplayFPS = !bDisplayFPS;
				}

				// Averages timeScale/deltaTime over the frames in each interval. For example, 30
				// frames at 1/60 s with timeScale 1 give accum 1800 and 60.00 FPS.
				timeleft -= Time.deltaTime;
				accum += Time.timeScale / Time.deltaTime;
				++frames;
						
				if (timeleft <= 0.0) {
						//show FPS
			
						float fps = accum / frames;
						string format = System.String.Format ("{0:F2} FPS", fps);
						fpsString = format;
			
						//reset 
						timeleft = updateInterval;
						accum = 0.0F;
						frames = 0;
				}
		}

		private void SetScreen ()
		{
				// GetKey is true while the key is held, so this calls SetFullScreen every frame Y
				// is down.
				if (SetScreenObj != null && Input.GetKey (KeyCode.Y)) {
						SetScreenObj.SetFullScreen ();
				}
		}
		
		void Update ()
		{
				displayFPS ();
				SetScreen ();
				// Runs until a target is bound; after that, the tuning and delegates are not read
				// again.
				if (target == null && setupGame != null && setupGame.playerAndDino [0].Count > 0) {
						target = setupGame.playerAndDino [0] [0].dino.transform;
						if (target != null) {
								DinoController dino = target.GetComponent<DinoController> ();
								if (dino != null) {
										// initialHeight and InitialYOffSet are what jump and
										// crouch restore when they end.
										initialHeight = height = dino.cameraHeight;
										distance = dino.cameraDistance;
										jumpHeight = dino.cameraJumpHeight;
										crouchHeight = dino.cameraCrouchHeight;
										InitialYOffSet = reqYOffSet = dino.cameraYOffSet;
										JumpYOffSet = dino.cameraJumpYOffSet;
										CrouchYOffSet = dino.cameraCrouchYOffSet;
										dino.jumpDelegate = jumpCallBack;
										dino.crouchDelegate = crouchCallBack;
										dino.collisionDelegate = collisionCallBack;
								}
						}
				}
		}
		
		public void jumpCallBack (bool isJumping)
		{
				if (isJumping == true) {
						height = jumpHeight;
						lastYOffSet = reqYOffSet;
						reqYOffSet = JumpYOffSet;
						lastHeightDamping = heightDamping;
						heightDamping = 0.5f;
						this.isJumping = true;
						jumpStatTime = 0.0f;
						// The target-to-camera height gap at takeoff. With target y 0 and camera y
						// 5 it is -5, so during the jump the camera stays at target y + 5 plus the
						// curve value.
						jumpStartValue = target.position.y - transform.position.y;
				} else {
						// Ending a jump restores the initial height, the initial aim offset and
						// the saved heightDamping.
						height = initialHeight;
						reqYOffSet = InitialYOffSet;
						heightDamping = lastHeightDamping;
						this.isJumping = false;
				}
		}
		
		public void crouchCallBack (bool isCrouching)
		{
			
				if (isCrouching == true) {
						lastYOffSet = reqYOffSet;
						height = crouchHeight;
						reqYOffSet = CrouchYOffSet;
						crouchCount++;
				} else {
						crouchCount--;
						height = initialHeight;
						reqYOffSet = InitialYOffSet;
				}
		}
		
		public void collisionCallBack (float amount)
		{
				// Shakes start at most once every nextShakeDelay seconds. The amount is clamped to
				// 0..1, so 2 gives full amplitude and 0.4 gives 40%.
				if ((shakeStartTime + nextShakeDelay) < Time.time) {
						isCameraShakeOn = true;
						shakeStartTime = Time.time;
						float factor = Mathf.Clamp (amount, 0, 1.0f);
						currShakeAmplitude = shakeAmplitude * factor;
				}
		}
		
		public void enableCamShake (bool flag)
		{
				isCameraShakeOn = flag;
		}
		
		void LateUpdate ()
		{
				if (!target)
						return;
		
				// While the right mouse button is held, the mouse changes yaw, height and base
				// height, and the scroll wheel changes distance at 10 units per step.
				if (Input.GetMouseButton (1)) {
						yawOffSet += Input.GetAxisRaw ("Mouse X");
						distance -= Input.GetAxisRaw ("Mouse ScrollWheel") * 10;		
						height += Input.GetAxisRaw ("Mouse Y");
						this.initialHeight += Input.GetAxisRaw ("Mouse Y");
				}
				// A single wrap is enough because yaw changes only a little each frame.
				if (yawOffSet < 0.0f)
						yawOffSet += 360;
		
				if (yawOffSet > 360.0f)
						yawOffSet -= 360;
		
				distance = Mathf.Clamp (distance, 5, 100);
				jumpStatTime += Time.deltaTime;
				if (isJumping == false) {
						// Outside a jump the aim offset eases toward reqYOffSet at rate 3. During
						// a jump it eases toward the aim curve at rate 1.
						YOffSet = Mathf.Lerp (YOffSet, reqYOffSet, 3.0f * Time.deltaTime);
						targetPos.Set (target.position.x, target.position.y + YOffSet, target.position.z);
				} else {
						YOffSet = Mathf.Lerp (YOffSet, jumpCameraAimOffset.Evaluate (jumpStatTime), Time.deltaTime);
						targetPos.Set (target.position.x, target.position.y + YOffSet, target.position.z);
				}

				// The wanted angle is the target's heading plus yawOffSet; LerpAngle takes the
				// short way across 0/360.
				float wantedRotationAngle = target.eulerAngles.y + yawOffSet;
				float currentRotationAngle = transform.eulerAngles.y;
				currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
				currentDistance = Mathf.Lerp (currentDistance, distance, distanceDamping * Time.deltaTime);
				height = Mathf.Clamp (height, -4, 40);
				float wantedHeight = target.position.y + height;
				float currentHeight = transform.position.y;
				if (isJumping == false) {
						currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
				} else {
						// During a jump the height skips damping and follows the target directly,
						// plus the offset curve.
						currentHeight = target.position.y - jumpStartValue + jumpCameraOffSet.Evaluate (jumpStatTime);
				}
				Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
				// Places the camera currentDistance behind the aim point along the damped heading;
				// the height is set separately below.
				transform.position = targetPos;
				transform.position -= currentRotation * Vector3.forward * currentDistance;

			// Only when the camera is moving down: a ray is cast from the current position to 1
			// below the wanted height. A hit holds the camera 1 unit above that surface.
			if(currentHeight<transform.position.y)
			{
				RaycastHit hit;
				Vector3 start = new Vector3(transform.position.x,currentHeight-1f,transform.position.z);
				Debug.DrawLine(start,transform.position,Color.white);
				if(Physics.Raycast(transform.position,Vector3.down,out hit,Vector3.Distance(transform.position,start)))
				{
					Debug.DrawLine(start,transform.position,Color.red);
					currentHeight = hit.point.y + 1;
				}
			}

				transform.position = new Vector3 (transform.position.x, currentHeight, transform.position.z);
				if (isCameraShakeOn) {
						// For shakeDuration seconds the look point bobs up and down between 0 and
						// currShakeAmplitude. After that the shake turns itself off.
						if ((shakeStartTime + shakeDuration) > Time.time) {
								transform.LookAt (new Vector3 (targetPos.x, targetPos.y + Mathf.PingPong (Time.time * shakeSpeed, currShakeAmplitude), targetPos.z));          
						} else {
								isCameraShakeOn = false;
						}	
				} else {
						transform.LookAt (targetPos);
				}
		}
		

}
