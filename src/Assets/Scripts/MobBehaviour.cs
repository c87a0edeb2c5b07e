/*
 * NukeMobs destroys every MobBehaviour object in the scene; before each goes, its DetachableWheel
 * children get their collider activated and are detached with a zero vector.
 */
using UnityEngine;

public class MobBehaviour : MonoBehaviour
{
	public static void NukeMobs ()
	{
		foreach (MobBehaviour mob in FindObjectsOfType (typeof(MobBehaviour))) {
			foreach (DetachableWheel wheel in mob.GetComponentsInChildren<DetachableWheel> ()) {
				wheel.ActivateCollider ();
				wheel.DetachWheel (Vector3.zero);
			}
			Destroy (mob.gameObject);
		}
	}
}
