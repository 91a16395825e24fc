/*
 * Runs one downhill run steered by tilting the device. Each frame, Update reads the calibrated
 * accelerometer, drives or brakes a wheel collider, turns the rigidbody and picks a carve
 * animation. Wheel ground contact switches the trail particles, audio and camera state once per
 * takeoff or landing, and a landing with a bad pitch starts the ragdoll. A timer counts until a
 * "finish" trigger stops it, stores the times in PlayerPrefs and loads the score scene. Start must
 * calibrate before Update first calls FixAcceleration.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class jalvalix_Android_CrossiPhone_singleRun : MonoBehaviour
{
	//publics
	
	// skater's animation component
	public Animation animationComp;
	public ParticleEmitter trailParticle;
	public float maxSpeed;
	public float speedProgression;
	public float turnProgression;
	public WheelCollider wheel;
	public Vector3 dir;
	public float brakeFactor;
	public int trickType = -1;
	public GameObject skinedMesh;
	public ragdoll radDollObj;
	public float score;
	public float Scorefactor;
	public cameraScript cScript;
	public GameObject secObj;
	public Vector3 eulerAnglesX;
	public Mesh[] numberArray;
	public MeshFilter[] numberDisplay;
	public Texture2D buttonA;
	public Texture2D buttonB;
	public GUISkin hideSkin;
	public GameObject healthBar;
	public GameObject  boulder;
	public GUITexture finished;
	public bool stop;
	public float time;
	public GUIStyle scorestyle;
	public float newTime;
	public float bestTime;
	public int cacheScore;
	public float time2;
	
	
	//privates
	private bool playing = true;
	/// <summary>
	/// Filled by GetGroundHit each frame; the boolean result is what sets grounded.
	/// </summary>
	private WheelHit outHit; //wheelhit needed for various calcs
	private Quaternion calibrationQuaternion;
	private float canRotate = 1;
	private bool canSteer = true;
	private bool landed = true;
	private bool processed = false; //true if code has run for ground being found 
	private bool processedX2 = false; //true is code has run for ground not being found
	private float timeCache; //time var;
	private bool grounded; 
	private bool needsFade = true; //set to false so the auto fade doesn't happen
	private int fadeColor; // leftover from attempted fade out function which is not currently in use
	private bool type = false; //true if coin rush mode
	
	public Vector3 fixedAcceleration;
	public float rawTurn;
	public float rawThrust;
	
	void Awake()
	{
		
		type = false;
	
	
	}
	// sets canRotate to 1 if land on ramp shape, sets to 0 if off ramp.
	void OnCollisionEnter(){
	
		canRotate = 1;
	}
	
		void OnCollisionExit(){
	
		canRotate = 0;
	}
	
	//checks for finish collider
	void OnTriggerEnter (Collider other){
		
		if(other.transform.tag == "finish")
		{
		stop = true;
		// stop freezes the timer in Update before the coroutine saves time2, so the saved value is
		// final.
		StartCoroutine(finishGame());
			
		}
	
	
	}

	void Start()
	{
		if(type == true)
			score = 10000;
		
		trailParticle.minEmission=0;
		trailParticle.maxEmission=0;
		
		
		
		
		// Takes the current tilt as the neutral pose, so the device angle at start reads as level.
		CalibrateAccelerometer();
		
	  
			
		
	}
	
	//core code. sets acceleration, calls downhill turn if needed.
	void Update()
	{		
		
		if(!stop)
		{
		time += Time.deltaTime;
		// Rounded to two decimals, e.g. 12.3456 becomes 12.35; this rounded value is shown and
		// saved.
		time2 = (float)Math.Round(time,2);
		}
		
		if(type == true)
		updateScore();
		
		fixedAcceleration = FixAcceleration(Input.acceleration);
			
		float speed = rigidbody.velocity.magnitude;
		
		if (speed < maxSpeed)
		{
			if (fixedAcceleration.y > -0.05f)
			{
				// Tilt drives thrust, e.g. y = 0.2 and deltaTime = 0.02 give 520 * 0.02 * 2 =
				// 20.8.
				wheel.motorTorque = 520  * Time.deltaTime * Mathf.Abs(fixedAcceleration.y*10);
				wheel.brakeTorque = 0;
			}
			
			
			
			else
			{
					
				
				
					// Below max speed and tilted back past -0.05, braking grows with the gap to
					// maxSpeed, e.g. speed 5, maxSpeed 15, brakeFactor 3 gives 60.
					wheel.brakeTorque = Mathf.Abs((speed-maxSpeed)*brakeFactor*2);
				
			}	
		}
		else if (fixedAcceleration.y > 50){
			
			wheel.brakeTorque = Mathf.Abs((speed-maxSpeed)*brakeFactor);
		}
		else{
		
					// Above max speed the brake is ten times stronger than the below-max brake,
					// pulling speed back quickly.
					wheel.brakeTorque = Mathf.Abs((speed-maxSpeed)*brakeFactor*20);
		}
		
		canSteer = true;
		grounded = wheel.GetGroundHit(out outHit);
		if(!grounded){
		
			canSteer = false;
			timeCache = Time.time;
			
			cScript.setX();
		
			// processedX2 and processed make the takeoff and landing blocks run once per
			// transition, not every frame.
			if(processedX2 == false){
			trailParticle.emit = false;
			audio.Pause();
			landed = false;
		
			processedX2 = true;
			processed = false;
			
			}
			
		}
		else{
		   if(processed == false){
		   
		   // True when pitch is strictly between 60 and 300 degrees, e.g. 90 gives true and 350
		   // gives false. After a ragdoll, playing is false, so every later landing also takes
		   // this branch.
		   if(!(secObj.transform.localRotation.eulerAngles.x >=300 ) == (secObj.transform.localRotation.eulerAngles.x >60) ||
			!playing){
			 
			 Quaternion localRot = secObj.transform.localRotation;
			 Vector3 angles = localRot.eulerAngles;
			 // Zeroes the pitch so the body stands level before the ragdoll takes over.
			 angles.x=0;
			 localRot.eulerAngles = angles;
			 secObj.transform.localRotation = localRot;
			 
			 //Death script
			doRagdoll();
	
		 
		 }
		   
		   
		   
		   
			trailParticle.emit = true;
			audio.Play();
			cScript.resetX();
			
			processedX2 = false;
			
		 	processed = true;
			trickType = -1;
			
			landed = true;
			}					
			
			}
				
		if(speed > 3){
			// Volume and emission scale with speed, e.g. speed 20 gives volume 0.5 and emission 60
			// to 110.
			audio.volume = speed/40;
			trailParticle.minEmission = speed*3;
			trailParticle.maxEmission = speed*5.5f ;
			
			
			if(canSteer == true){
					

 					if(Mathf.Abs(fixedAcceleration.x) > 0.11f){
 					rigidbody.AddRelativeTorque(Vector3.up*(fixedAcceleration.x*turnProgression*2*Time.deltaTime)*-1);
 				}
 					if(Mathf.Abs(fixedAcceleration.x) < 0.11f){
 					rigidbody.AddRelativeTorque(Vector3.up*(fixedAcceleration.x*turnProgression*2*Time.deltaTime)*-1);
 				}
				// 0.11 is the tilt dead zone for choosing carve animations; within it, speed above
				// half of maxSpeed picks "Fast".
				if(landed == true) {	   

				
				rigidbody.AddRelativeTorque(Vector3.up*(fixedAcceleration.x*turnProgression*2*Time.deltaTime)*-1);
					
					if(fixedAcceleration.x < -0.11f)
					animationComp.CrossFade("CarveLeft",.35f);
					else if(fixedAcceleration.x > 0.11f)
					animationComp.CrossFade("CarveRight",.35f);
					else if(speed > maxSpeed/2 )
					animationComp.CrossFade("Fast",.8f);
					else
					animationComp.CrossFade("Ski",0.8f);
			}

			}	
		}	
		
		else{
			if(Mathf.Abs(fixedAcceleration.x) > 0.11f){
 					// At speed 3 or below, turning only applies beyond the 0.11 dead zone, at
 					// twice the usual multiplier.
 					rigidbody.AddRelativeTorque(Vector3.up*(fixedAcceleration.x*turnProgression*4*Time.deltaTime)*-1);
 				}
 		animationComp.CrossFade("idle",0.2f);
		}
		
	
		
	}
	
	float getWeight (float acceleration) 
	{
		acceleration = Mathf.Abs(acceleration);
		
		if (acceleration >= 2.1f)
			return 100;
		else
			return (2.1f - acceleration) * 100;
	}
	//Here we calculate the inverse of reference orientation of the device when the game starts.
	//All rotations happen relatively to this value.
	public void CalibrateAccelerometer(){
	
		var accelerationSnapshot = Input.acceleration;
		// Maps the face-up axis (0, 0, -1) onto the starting reading; the inverse maps that
		// reading back to face-up.
		var rotateQuaternion = Quaternion.FromToRotation(new Vector3(0f, 0f, -1f), accelerationSnapshot);
		calibrationQuaternion = Quaternion.Inverse(rotateQuaternion);
	}

	//This Quaternion offsets tha way the values of the accelerometer are captured.
	//All acceleration values we read should pass through this function first.
	public Vector3 FixAcceleration(Vector3 acceleration)
	{
		return calibrationQuaternion * acceleration;
	}	
	
	void OnGUI()
	{
	GUI.Label(new Rect(Screen.width/2-25, 20, 200, 50), "" + time2, scorestyle);
		
		 
			 if(type == false)
			GUI.skin = hideSkin;
	
	
	
	}
	
	void doRagdoll(){
	
	radDollObj.switchX();
	
	playing=false;
	
	// The crash time is kept under "time3", apart from "newTime" and "bestTime".
	PlayerPrefs.SetFloat("time3",time2);
	healthBar.SendMessage("customHit",20);
	
	}
	
	IEnumerator finishGame()
	{
	rigidbody.isKinematic = true;
	
	finished.enabled = true;
	
	// With no stored best, Infinity is returned, so the first finish always records its time.
	bestTime = PlayerPrefs.GetFloat("bestTime", Mathf.Infinity);
	if(time2 <= bestTime)
	PlayerPrefs.SetFloat("bestTime",time2);
	
	PlayerPrefs.SetFloat("newTime",time2);
	
	// Holds the finish display for three seconds before the score scene loads.
	yield return new WaitForSeconds(3);
	
	Application.LoadLevel("localscore");
	}
		
	public void  stopIt(){
	
		needsFade = false;
	
	}
	
		void AddForce()
{	
		rigidbody.AddForce( new Vector3( 0, 0, -30 ), ForceMode.Impulse);
}
	
	void updateScore()
	{
		if(type == false)
		{
		var count = Mathf.RoundToInt(score);
		}
		else
		{
		// In coin rush mode the count is score per second since the level loaded, e.g. 10000 after
		// 50 s gives 200.
		var count = Mathf.Round(score/Time.timeSinceLevelLoad);
		}
	}
	
	void AddScore()
	{
		score+= 10;
		updateScore();
	}
		
}
