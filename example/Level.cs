/*
 * Builds one skier GameObject with the skier script, its ragdoll and the components they use,
 * links new GameObjects into the skier's fields and sends Awake. Main hands each non-blank input
 * line to Run and prints the state line it returns. Run fires a trigger or a message, or plays
 * frames: it writes tilt, speed, ground, pitch and a 0.02 s step into the engine statics, sends
 * Start once, then Update and OnGUI, and resumes a pending WaitForSeconds routine.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Globalization;

// The level as its scene builds it, and the host that runs its frames from typed input.
public class Level
{
	public GameObject skierObject = new GameObject();
	public jalvalix_Android_CrossiPhone_singleRun skier;
	/// <summary>
	/// Set by the first numeric frame, so Start goes out once per Level; trigger and send lines
	/// leave it unset.
	/// </summary>
	private bool started;
	
	public Level()
	{
		skier = skierObject.AddComponent<jalvalix_Android_CrossiPhone_singleRun>();
		skierObject.AddComponent<Rigidbody>();
		skierObject.AddComponent<AudioSource>();
		skier.animationComp = skierObject.AddComponent<Animation>();
		skier.trailParticle = skierObject.AddComponent<ParticleEmitter>();
		skier.wheel = skierObject.AddComponent<WheelCollider>();
		// One ragdoll serves as the local and as skier.radDollObj, and skinedMesh is one
		// GameObject shared by both, so switchX hiding it shows through skier.skinedMesh.
		ragdoll ragdoll = skier.radDollObj = skierObject.AddComponent<ragdoll>();
		skier.skinedMesh = ragdoll.skinedMesh = new GameObject();
		ragdoll.ragdollObj = new GameObject();
		ragdoll.ragdollObj.SetActive(false);
		skier.secObj = new GameObject();
		skier.cScript = new GameObject().AddComponent<cameraScript>();
		skier.healthBar = new GameObject();
		skier.healthBar.AddComponent<healthBar>();
		skier.finished = new GameObject().AddComponent<GUITexture>();
		skier.finished.enabled = false;
		skier.maxSpeed = 20;
		skier.turnProgression = 50;
		skier.brakeFactor = 1;
		Application.loadedLevelName = null;
		skierObject.SendMessage("Awake");
	}
	
	// Runs one input line: "tiltX tiltY tiltZ speed grounded pitch [frames]", "trigger TAG" or
	// "send NAME", and tells the state after it.
	public string Run(string line)
	{
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		Rigidbody body = skier.rigidbody;
		if (word[0] == "trigger")
		{
			GameObject other = new GameObject();
			other.tag = word[1];
			skierObject.SendMessage("OnTriggerEnter", other.AddComponent<Collider>());
		}
		else if (word[0] == "send")
			skierObject.SendMessage(word[1]);
		else
		{
			float[] value = Array.ConvertAll(word, w => float.Parse(w, CultureInfo.InvariantCulture));
			// The seventh value is the frame count, compared as a float: 6 runs six frames, 0 runs
			// none, and without it one frame runs.
			for (int frame = 0; frame < (value.Length > 6 ? value[6] : 1); frame++)
			{
				Input.acceleration = new Vector3(value[0], value[1], value[2]);
				body.velocity = new Vector3(0, 0, 0 - value[3]);
				body.angularVelocity = new Vector3(0, 0, 0);
				skier.wheel.isGrounded = value[4] == 1;
				skier.secObj.transform.localRotation = Quaternion.Euler(value[5], 0, 0);
				Time.deltaTime = 0.02f;
				// Six frames read 0.12 s; these static clocks are not reset when a new Level is
				// built.
				Time.timeSinceLevelLoad = Time.time += Time.deltaTime;
				if (!started)
					skierObject.SendMessage("Start");
				started = true;
				skierObject.SendMessage("Update");
				skierObject.SendMessage("OnGUI");
				IEnumerator routine = skier.coroutine;
				// A WaitForSeconds yield counts down by deltaTime and resumes once under 0.001 s,
				// which absorbs float drift: WaitForSeconds(3) resumes on the 150th frame. A
				// routine that then ends is dropped.
				if (routine?.Current is WaitForSeconds wait && (wait.seconds -= Time.deltaTime) < 0.001f && !routine.MoveNext())
					skier.coroutine = null;
			}
		}
		ParticleEmitter trail = skier.trailParticle;
		// The 0.## format drops trailing zeros (20.00 prints 20); absent prefs print 0 and a null
		// level prints nothing.
		return FormattableString.Invariant($"time={GUI.label} motor={skier.wheel.motorTorque:0.##} brake={skier.wheel.brakeTorque:0.##} turn={body.angularVelocity.y:0.##} anim={skier.animationComp.clip} volume={skier.audio.volume:0.##} sound={skier.audio.isPlaying} trail={trail.emit} emission={trail.minEmission:0.##}-{trail.maxEmission:0.##} camera={skier.cScript.transform.localEulerAngles.x:0.##} ragdoll={skier.radDollObj.ragdollObj.activeSelf} health={skier.healthBar.GetComponent<healthBar>().health} score={skier.score:0.##} speed={body.velocity.z:0.##} stopped={body.isKinematic} finished={skier.finished.enabled} newTime={PlayerPrefs.GetFloat("newTime"):0.##} bestTime={PlayerPrefs.GetFloat("bestTime"):0.##} time3={PlayerPrefs.GetFloat("time3"):0.##} level={Application.loadedLevelName}");
	}
	
	static void Main()
	{
		Level level = new Level();
		string line;
		while ((line = Console.ReadLine()) != null)
			if (line.Trim() != "")
				Console.WriteLine(level.Run(line));
	}
}
