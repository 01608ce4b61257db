/*
 * Turns animation-event flags and the dino controller's state into footstep, splash, hurt, jump
 * and crouch sounds and particles. Start looks up the scene's ParticleManager and SoundManager and
 * picks whichever controller is enabled as currentController. Each Update runs footstep, boost,
 * hurt, jump and crouch handling in that order. Footstep and hurt requests arrive through
 * PlayFootstep and PlayHurt, which only set a flag. The Process methods clear that flag when they
 * act on it, so each request gives one effect. Jump and crouch voice clips use a played-once latch
 * that is cleared when the state ends.
 */
using UnityEngine;

public class AnimationEventHandler : MonoBehaviour
{
		protected SoundManager soundMgr;
		protected ParticleManager particleMgr;
		private Controller currentController;
		private DinoAIController aiController;
		private DinoController dinoController;
		private GameObject particleRun;
		private Transform runTransform;
		/// <summary>
		/// Minimum seconds between water splash spawns; waterParticleTime counts down from it to 0.
		/// </summary>
		private float waterInterval = 0.1f;
		private float waterParticleTime;
		/// <summary>
		/// Alternates between 0 (left clip) and 1 (right clip).
		/// </summary>
		private int foot;
		private GameObject particleBoost;
		private Transform boostTransform;
		private bool bPlayHurt = false;
		private bool bPlayFootstep = false;
		private bool jumpStart = false;
		private bool jumpSoundPlayed = false;
		private bool crouchSoundPlayed = false;
		private bool bPlayBoost= false;
		void Start ()
		{
				GameObject particleManager = GameObject.Find ("ParticleManager");
				particleMgr = particleManager.GetComponent<ParticleManager> ();
				
				if (particleMgr == null) {
						Debug.LogError ("Particle manager is NULL");
				}
				
				GameObject soundManager = GameObject.Find ("SoundManager");
				soundMgr = soundManager.GetComponent<SoundManager> ();
				
				if (soundMgr == null) {
						Debug.LogError ("soundMgr manager is NULL");
				}
				
				dinoController = GetComponent<DinoController> ();
				aiController = GetComponent<DinoAIController> ();
				if (dinoController == null) {
						Debug.LogError ("problem with dinos dinocontroller");
				}
				if (aiController == null) {
						Debug.LogError ("problem with dinos aicontroller");
				}
				if (dinoController.enabled) {
						currentController = dinoController;
				}
				// The AI controller is checked last, so it wins if both controllers are enabled.
				if (aiController.enabled) {
						currentController = aiController;
				}
		}
		
		void Update ()
		{
				ProcessFootStep ();
				ProcessBoost ();
				ProcessHurt ();
				ProcessJump ();
				ProcessCrouch ();
		}
		
		void ProcessFootStep ()
		{
				// The countdown clamps at 0, and a splash spawns only at exactly 0. At 60 fps an
				// interval of 0.1 lets about one splash through every six frames.
				if (waterParticleTime != 0) {
						waterParticleTime -= Time.deltaTime;
						if (waterParticleTime < 0) {
								waterParticleTime = 0;
						}
				}
				// The run particle is created once and then moved around, not spawned again for
				// each step.
				if (!particleRun) {
						if (particleMgr.DinoRun != null)
								particleRun = (GameObject)Instantiate (particleMgr.DinoRun);
						//setting particle Transform
						runTransform = transform.Find ("pelvis_J");
				}
				// Ten units ahead of the dino and half a unit below it; both the splash and the
				// run particle use this point.
				Vector3 waterParticlePosition = this.transform.position + (transform.forward * 10.0f) - (transform.up * 0.5f);
				if (currentController.bInWater && currentController.currSpeed > 5 && waterParticleTime == 0) {
						if (particleMgr.DinoRunWater != null)
								Instantiate (particleMgr.DinoRunWater, waterParticlePosition, Quaternion.identity);
						waterParticleTime = waterInterval;
				}
				// The footstep flag is only cleared above speed 10, so a step requested while
				// slower stays pending until the dino speeds up.
				if (currentController.currSpeed > 10 && bPlayFootstep) {
						bPlayFootstep = false;

						Quaternion rotation = new Quaternion (0, 0,0,0);
						rotation.eulerAngles = new Vector3 (90, transform.eulerAngles.y, 0);

						particleRun.transform.position = waterParticlePosition;
						particleRun.transform.rotation = transform.rotation;										
						// Tilts the emitter 90 degrees about its local x axis after matching the
						// dino's facing.
						particleRun.transform.Rotate (90, 0, 0);						
						// A step clip that is still playing is not cut off. The request has
						// already been cleared, so that step makes no sound.
						if (!audio.isPlaying) {
								AudioClip clip = null;
								if (currentController.bInWater) {
										// In water, step sounds play only while a driver is
										// riding.
										if (dinoController.driver != null) {
												if (foot == 0)
														clip = soundMgr.DinoSounds [(int)currentController.dinoType].waterStepLeft;
												if (foot == 1)
														clip = soundMgr.DinoSounds [(int)currentController.dinoType].waterStepRight;
										}
								} else {
										if (foot == 0)
												clip = soundMgr.DinoSounds [(int)currentController.dinoType].leftFoot;
										if (foot == 1)
												clip = soundMgr.DinoSounds [(int)currentController.dinoType].rightFoot;
								}
								if (clip != null) {
										audio.clip = clip;
										if (!audio.isPlaying) {
												audio.Play ();
										}
										// The foot advances only when a clip was assigned, so left
										// and right keep alternating.
										foot++;
										if (foot > 1) {
												foot = 0;
										}
								}
						}
				} else {
						// Below speed 10 the run particle is parked at y = -100, out of view; at
						// exactly 10 neither branch moves it.
						if (currentController.currSpeed < 10) {
								particleRun.transform.position = new Vector3 (0, -100, 0);
						}
				}
		}
		
		void ProcessBoost ()
		{
				if (particleBoost == null) {
				}
				if (bPlayBoost) {
				}	
		}
		
		void ProcessHurt ()
		{
				//check to see if dino was hit and play particles
				if (bPlayHurt) {
						// Cleared first so that one PlayHurt call produces one hurt pass.
						bPlayHurt = false;
						if (particleMgr == null)
								return;
						if (dinoController.driver != null) {
								//play cutsier sounds
								if (dinoController.driver.charType == CHARACTERS.MAX) {
										// Random.Range with int bounds excludes the upper bound,
										// so any index of the clip array can be chosen.
										int random = Random.Range (0, soundMgr.MaxHurt.Length);
										dinoController.driver.audio.clip = soundMgr.MaxHurt [random];
								} else {
										int random = Random.Range (0, soundMgr.LeenaHurt.Length);
										dinoController.driver.audio.clip = soundMgr.LeenaHurt [random];
								}
								dinoController.driver.audio.Play ();
						}
						//dino sounds
						audio.clip = soundMgr.DinoSounds [(int)currentController.dinoType].hurt;
						audio.Play ();
						
						Transform pelvis = transform.Find ("pelvis_J/tail_01_J/tail_02_J/tail_03_J");
						int random1 = Random.Range (0, particleMgr.dinoHitParticle.Length - 1);
						
						particleMgr.startHurtParticle (transform, false);
				}
		}
		
		protected void PlayFootstep ()
		{
				bPlayFootstep = true;
		}
		
		protected void startJump ()
		{
				jumpStart = true;
		}
		
		protected void startCrouch ()
		{
		}
		
		/// <summary>
		/// Lets outside code clear the latch, so a crouch still in progress can play its voice clip
		/// again on the next frame.
		/// </summary>
		public void crouchCompleted ()
		{
				crouchSoundPlayed = false;
		}
		
		protected void ProcessJump ()
		{
				if (dinoController.isJumping) {
						// jumpSoundPlayed holds the voice clip to one play per jump; the else
						// branch clears it once isJumping goes false.
						if (dinoController.driver != null && dinoController != null && jumpSoundPlayed == false) {
								//play cutsier sound
								if (dinoController.driver.charType == CHARACTERS.MAX) {
										int random = Random.Range (0, soundMgr.MaxJumpSuccess.Length);
										dinoController.driver.audio.clip = soundMgr.MaxJumpSuccess [random];
								} else {
										int random = Random.Range (0, soundMgr.LeenaJumpSuccess.Length);
										dinoController.driver.audio.clip = soundMgr.LeenaJumpSuccess [random];
								}
								dinoController.driver.audio.loop = false;
								dinoController.driver.audio.Play ();
								jumpSoundPlayed = true;
						}
				} else {
						jumpSoundPlayed = false;
				}
		}
		
		void ProcessCrouch ()
		{
				// Crouching picks from the same jump-success clip arrays and uses its own latch,
				// crouchSoundPlayed.
				if (dinoController.isCrouching) {
						if (dinoController.driver != null && dinoController != null && crouchSoundPlayed == false) {
								//play cutsier sounds
								if (dinoController.driver.charType == CHARACTERS.MAX) {
										int random = Random.Range (0, soundMgr.MaxJumpSuccess.Length);
										dinoController.driver.audio.clip = soundMgr.MaxJumpSuccess [random];
								} else {
										int random = Random.Range (0, soundMgr.LeenaJumpSuccess.Length);
										dinoController.driver.audio.clip = soundMgr.LeenaJumpSuccess [random];
								}
								
								dinoController.driver.audio.Play ();
								crouchSoundPlayed = true;
						}
				} else {
						crouchSoundPlayed = false;
				}
		}

		protected void PlayFootStepTurning ()
		{
		}
		
		protected void PlayBoostEffects ()
		{
				bPlayBoost= true;
		}
		
		private void PlayBrakeEffects ()
		{
		}	

		/// <summary>
		/// Only sets the flag; ProcessHurt plays the effects on the next Update.
		/// </summary>
		public virtual void PlayHurt ()
		{
				bPlayHurt = true;
		}
}
