// Stand-in for the Unity engine's services and components: time, input, application, player prefs,
// screen, physics (rigid bodies integrate their forces; colliders detect nothing, the host reports
// contacts through Engine), audio, particles and trails (state only, nothing is heard or drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float time { get; internal set; }
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		internal static KeyCode? keyDown;

		public static bool GetKeyDown(KeyCode key) { return keyDown == key; }

		// No joystick or keyboard axis is wired on this machine.
		public static float GetAxis(string axisName) { return 0f; }
	}

	public static class Application
	{
		public static void Quit()
		{
			Engine.Log("[Application] quit");
			Engine.quit = true;
		}

		public static void OpenURL(string url)
		{
			Engine.Log("[Application] opens " + url);
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for this run, unlike Unity, which writes player prefs to
		/// persistent storage.
		/// </summary>
		private static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void DeleteAll() { ints.Clear(); }
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		private Vector3 force;
		private Vector3 torque;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddForce(Vector3 f) { force += f; }
		public void AddRelativeForce(Vector3 f) { force += rotation * f; }
		public void AddRelativeForce(float x, float y, float z) { AddRelativeForce(new Vector3(x, y, z)); }
		public void AddRelativeTorque(float x, float y, float z) { torque += rotation * new Vector3(x, y, z); }

		public void AddForceAtPosition(Vector3 f, Vector3 at)
		{
			force += f;
			torque += Vector3.Cross(at - position, f);
		}

		public void AddExplosionForce(float power, Vector3 at, float radius)
		{
			Vector3 away = position - at;
			if (away.magnitude < radius)
			{
				// Changes velocity at once, scaled by distance and mass, unlike Unity, which adds
				// a force for the next physics step.
				velocity += away.normalized * power * (1f - away.magnitude / radius) / mass;
			}
		}

		public void MovePosition(Vector3 p) { position = p; }
		public void MoveRotation(Quaternion q) { rotation = q; }

		// One physics step: forces and gravity into velocity, drag, then velocity into position and rotation.
		internal void Step(float dt)
		{
			velocity = (velocity + (force / mass + Physics.gravity) * dt) * Mathf.Clamp01(1f - drag * dt);
			// Torque is divided by mass here instead of by the inertia tensor that Unity uses.
			angularVelocity = (angularVelocity + torque / mass * dt) * Mathf.Clamp01(1f - angularDrag * dt);
			position += velocity * dt;
			if (angularVelocity.magnitude > 1e-5f)
			{
				rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * rotation;
			}
			force = torque = Vector3.zero;
		}
	}

	public class Collider : Component
	{
	}

	public class Collision
	{
		public GameObject gameObject { get; private set; }

		internal Collision(GameObject other) { gameObject = other; }
	}

	public class WheelCollider : Collider
	{
		public float steerAngle;
		public bool isGrounded { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		public bool mute;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying never goes back to false here, unlike Unity, where it clears when a
		/// non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	public class ParticleSystem : Component
	{
		public float emissionRate;
		public float duration = 1f;
	}

	public class TrailRenderer : Component
	{
		public float time;
	}

	public class WaitForEndOfFrame
	{
	}

	public class HideInInspector : Attribute
	{
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}
}
