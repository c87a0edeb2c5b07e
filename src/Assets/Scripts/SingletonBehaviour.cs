using UnityEngine;

public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T instance_;

	// The live one in the running scene, else an inactive one; looked up again once the one held is gone (a scene load)
	public static T instance
	{
		get
		{
			if (instance_ == null)
				instance_ = FindObjectOfType (typeof(T)) as T;
			if (instance_ == null) {
				T[] found = Resources.FindObjectsOfTypeAll (typeof(T)) as T[];
				instance_ = found.Length > 0 ? found [0] : null;
			}
			return instance_;
		}
	}
}
