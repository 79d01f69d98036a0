// Stand-in for the Unity engine (animation, audio, particles, rendering, camera, navigation): these record their state only;
// nothing is drawn or sounded.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	// Assets have public constructors here so that a host can make blank placeholders (Unity creates them from asset files).
	public class AudioClip : Object
	{
		public float length { get; set; } = 1f;
	}
	public class Material : Object { }

	public class Renderer : Component
	{
		internal bool enabledFlag = true;
		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
	}
	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
	}

	public class LineRenderer : Renderer
	{
		readonly List<Vector3> points = new List<Vector3>();
		public void SetPosition(int index, Vector3 position)
		{
			while (points.Count <= index) points.Add(Vector3.zero);
			points[index] = position;
		}
	}

	public class NavMeshAgent : Behaviour { }

	public class ParticleSystem : Component
	{
		double startedAt = -1;
		float timeOffset;
		public bool isPlaying { get { return startedAt >= 0; } }
		public float time
		{
			get { return startedAt < 0 ? timeOffset : timeOffset + (float)(Engine.now - startedAt); }
			set { timeOffset = value; if (startedAt >= 0) startedAt = Engine.now; }
		}
		public void Play() { if (startedAt < 0) startedAt = Engine.now; }
		public void Stop() { timeOffset = 0; startedAt = -1; }
	}

	public class AudioSource : Behaviour
	{
		double playedAt = -1;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public float time { get; set; }
		// Playing from Play() until Stop(), or until the clip's length has passed (unless loop).
		public bool isPlaying
		{
			get
			{
				if (playedAt < 0 || clip == null) return false;
				return loop || Engine.now - playedAt + time < clip.length;
			}
		}
		public void Play() { playedAt = Engine.now; }
		public void Stop() { playedAt = -1; time = 0; }
		// A one-shot sound at a point: nothing to record.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1f;
	}

	public struct AnimatorStateInfo
	{
		public int nameHash { get; internal set; }
		public int fullPathHash { get; internal set; }
		public int shortNameHash { get; internal set; }
		public float length { get; internal set; }
		public float normalizedTime { get; internal set; }
	}

	// No animator controller asset exists: the current state is what Play set (initially "idle"). A state other than "idle"
	// or "run" returns to "idle" after ClipLength seconds, as a one-shot clip with an exit transition would.
	// An animator controller asset: for each state the start names, its clip's length and the state that follows when the
	// clip ends (the state itself for a loop). Other states last Animator.ClipLength and go back to idle; idle and run loop.
	public class RuntimeAnimatorController : Object
	{
		internal readonly Dictionary<string, KeyValuePair<float, string>> states = new Dictionary<string, KeyValuePair<float, string>>();
		public RuntimeAnimatorController State(string name, float length, string next = "idle")
		{
			states[name] = new KeyValuePair<float, string>(length, next);
			return this;
		}
	}

	public class Animator : Behaviour
	{
		public const float ClipLength = 1f;
		string state = "idle";
		double since;
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		// As Unity's Play(name): playing the current state again does not restart it.
		public void Play(string stateName)
		{
			GetCurrentAnimatorStateInfo(0);
			if (state != stateName) { state = stateName; since = Engine.now; }
		}
		KeyValuePair<float, string> Clip(string name)
		{
			KeyValuePair<float, string> clip;
			if (runtimeAnimatorController != null && runtimeAnimatorController.states.TryGetValue(name, out clip)) return clip;
			return new KeyValuePair<float, string>(ClipLength, name == "idle" || name == "run" ? name : "idle");
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			KeyValuePair<float, string> clip = Clip(state);
			while (clip.Value != state && Engine.now - since >= clip.Key - 1e-5f) { since += clip.Key; state = clip.Value; clip = Clip(state); }
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.nameHash = info.fullPathHash = StringToHash("Base Layer." + state);
			info.shortNameHash = StringToHash(state);
			info.length = clip.Key;
			info.normalizedTime = (float)(Engine.now - since) / clip.Key;
			return info;
		}
		public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public int GetInteger(string name) { int v; return ints.TryGetValue(name, out v) ? v : 0; }
		public void SetInteger(string name, int value) { ints[name] = value; }

		// Unity's hash: CRC-32 of the UTF-8 name.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return unchecked((int)~crc);
		}
	}

	// Perspective camera looking along its forward axis; the screen is Camera.ScreenWidth x ScreenHeight pixels.
	public class Camera : Behaviour
	{
		public const float ScreenWidth = 1280f, ScreenHeight = 720f;
		public float fieldOfView { get; set; } = 60f;
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (!go.destroyed && go.CompareTag("MainCamera") && go.activeInHierarchy)
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			float k = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			float x = (position.x / ScreenWidth * 2f - 1f) * k * ScreenWidth / ScreenHeight;
			float y = (position.y / ScreenHeight * 2f - 1f) * k;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
		}
	}
}
