// Stand-in for Unity's UnityEngine art, sound and camera parts: Camera, Sprite, Font, audio, Animator, SpriteRenderer.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		static Camera mainCache;

		// The first active camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				if (mainCache && mainCache.gameObject.activeInHierarchy && mainCache.gameObject.CompareTag("MainCamera"))
					return mainCache;
				// Unity's Camera.main only returns an enabled camera. This stub checks the
				// object's activeInHierarchy but never Camera.enabled, so a disabled camera can be
				// returned.
				mainCache = null;
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
					if ((mainCache = go.GetComponent<Camera>()) != null)
						break;
				return mainCache;
			}
		}

		internal static void Reset()
		{
			mainCache = null;
		}

		// Orthographic: the screen's middle is the camera's position, its height 10 world units.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unit = 10f / Screen.height;
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x - Screen.width / 2f) * unit, p.y + (position.y - Screen.height / 2f) * unit, p.z + position.z);
		}
	}

	public class Sprite : Object
	{
	}

	public class Font : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		// No sound is played here.
		public void Play()
		{
		}
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1;
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1;
	}

	public class SpriteRenderer : Component
	{
		public Color color = Color.white;
	}
}
