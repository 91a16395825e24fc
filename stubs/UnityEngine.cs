// Plain stand-in for the Unity engine: only the members that the skier and its level use. Nothing
// is rendered and no physics is simulated; the host sets each frame's tilt, speed, ground and time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public class GameObject
	{
		public string tag;
		public Transform transform;
		public bool activeSelf = true;
		List<Component> components = new List<Component>();

		public GameObject() => transform = AddComponent<Transform>();

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => (T)components.Find(component => component is T);
		public void SetActive(bool value) => activeSelf = value;

		// Calls the method of that name, public or not, on each MonoBehaviour of the object.
		public void SendMessage(string methodName, object value = null)
		{
			// Unlike Unity, which by default logs an error when no component has the method, this
			// stub skips the call silently.
			foreach (Component component in components.ToArray())
			{
				MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (component is MonoBehaviour && method != null)
					method.Invoke(component, value == null ? null : new[] { value });
			}
		}
	}

	public class Component
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
		public AudioSource audio => gameObject.GetComponent<AudioSource>();
		public string tag => gameObject.tag;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		// The started routine, kept at its yield for the host to resume.
		public IEnumerator coroutine;

		/// <summary>
		/// Unlike Unity, which resumes a routine itself each frame and returns a Coroutine, this
		/// stub runs it to its first yield and keeps only the latest unfinished one for the host to
		/// resume.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
				coroutine = routine;
		}
	}

	public class Transform : Component
	{
		public Quaternion localRotation = Quaternion.Euler(0, 0, 0);

		public Vector3 localEulerAngles
		{
			get => localRotation.eulerAngles;
			set => localRotation.eulerAngles = value;
		}
	}

	public class Collider : Component
	{
	}

	public struct WheelHit
	{
	}

	public class WheelCollider : Collider
	{
		public float motorTorque, brakeTorque;
		public bool isGrounded;

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = default;
			return isGrounded;
		}
	}

	public enum ForceMode
	{
		Impulse
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic;

		/// <summary>
		/// Torque and force go straight into the velocities here, with no mass, local axes or mode;
		/// in Unity, Impulse changes velocity by force over mass.
		/// </summary>
		public void AddRelativeTorque(Vector3 torque) => angularVelocity += torque;
		public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
	}

	public class Animation : Behaviour
	{
		public string clip;

		public void CrossFade(string animation, float fadeLength) => clip = animation;
	}

	public class ParticleEmitter : Component
	{
		public float minEmission, maxEmission;
		public bool emit;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying;

		public void Play() => isPlaying = true;
		public void Pause() => isPlaying = false;
	}

	public class GUITexture : Behaviour
	{
	}

	public class MeshFilter : Component
	{
	}

	public class GUISkin
	{
	}

	public class GUIStyle
	{
	}

	public class Mesh
	{
	}

	public class Texture2D
	{
	}

	public struct Rect
	{
		public Rect(float x, float y, float width, float height)
		{
		}
	}

	public static class GUI
	{
		public static GUISkin skin;
		public static string label;

		public static void Label(Rect position, string text, GUIStyle style) => label = text;
	}

	public static class Screen
	{
		public static int width;
	}

	public static class Input
	{
		public static Vector3 acceleration;
	}

	public static class Time
	{
		public static float deltaTime, time, timeSinceLevelLoad;
	}

	public static class Application
	{
		public static string loadedLevelName;

		/// <summary>
		/// Only records the name; Unity would load that scene.
		/// </summary>
		public static void LoadLevel(string name) => loadedLevelName = name;
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, float> prefs = new Dictionary<string, float>();

		/// <summary>
		/// Values live in memory for the process only, unlike Unity, which saves them between runs.
		/// </summary>
		public static float GetFloat(string key, float defaultValue = 0) => prefs.GetValueOrDefault(key, defaultValue);
		public static void DeleteAll() => prefs.Clear();
		public static void SetFloat(string key, float value) => prefs[key] = value;
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;

		public static float Abs(float f) => Math.Abs(f);
		public static float Round(float f) => MathF.Round(f);
		public static int RoundToInt(float f) => (int)MathF.Round(f);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up => new Vector3(0, 1, 0);
		public float magnitude => ((N.Vector3)this).Length();
		public static Vector3 operator *(Vector3 a, float d) => (N.Vector3)a * d;
		public static Vector3 operator +(Vector3 a, Vector3 b) => (N.Vector3)a + (N.Vector3)b;
		public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
		public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
	}

	public struct Quaternion
	{
		N.Quaternion q;

		// Rotates z degrees about z, then x about x, then y about y.
		public static Quaternion Euler(float x, float y, float z)
		{
			const float radians = MathF.PI / 180;
			return new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(y * radians, x * radians, z * radians) };
		}

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			N.Vector3 a = fromDirection, b = toDirection;
			return new Quaternion { q = N.Quaternion.Normalize(new N.Quaternion(N.Vector3.Cross(a, b), a.Length() * b.Length() + N.Vector3.Dot(a, b))) };
		}

		public static Quaternion Inverse(Quaternion rotation) => new Quaternion { q = N.Quaternion.Inverse(rotation.q) };
		public static Vector3 operator *(Quaternion rotation, Vector3 point) => N.Vector3.Transform(point, rotation.q);

		// In degrees, each read back in 0..360.
		public Vector3 eulerAngles
		{
			get
			{
				float x = q.X, y = q.Y, z = q.Z, w = q.W;
				return new Vector3(Degrees(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))), Degrees(MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))), Degrees(MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
			}
			set { this = Euler(value.x, value.y, value.z); }
		}

		static float Degrees(float radians) => (radians * 180 / MathF.PI + 360) % 360;
	}
}
