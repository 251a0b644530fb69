/*
 * Lazily supplies one component of type T. creaceInstance searches the loaded scenes: a lone match
 * is renamed after the type and kept across scene loads, and extra matches beyond the first are
 * destroyed. When there is no match, a new GameObject named after the type is created, given T and
 * kept across loads.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	// singleton
	private static T _mInstance;

	public static T Instance
	{
		get
		{
            if (_mInstance == null)
            {
                _mInstance = creaceInstance();
            }

			return _mInstance;
		}
		set
		{
			_mInstance = value;
		}
	}

	public static T creaceInstance()
	{
		// Only active objects are found, so an inactive T leads to another one being created.
		T[] objs = FindObjectsOfType (typeof(T)) as T[];

		if (objs.Length > 0)
		{
			if (objs.Length == 1)
			{
				_mInstance = objs [0];
				_mInstance.gameObject.name = typeof(T).Name;
				DontDestroyOnLoad(_mInstance);
				return _mInstance;
			}
			else
			{
				foreach (T obj in objs)
				{
					if (objs [0] == obj)
						continue;

					UnityEngine.Object.Destroy (obj.gameObject);
				}

				return objs [0];
			}
		}
		else
		{
			GameObject g = new GameObject (typeof(T).Name);
			g.AddComponent (typeof(T));	// 자동으로 생성시킴 범용화되지 않는다.
			_mInstance = g.GetComponent<T> ();

			DontDestroyOnLoad (g);

            return _mInstance;
		}
	}
}
