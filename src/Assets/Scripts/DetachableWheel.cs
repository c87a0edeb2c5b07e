/*
 * Lets a wheel break away from its parent truck. Its mesh collider stays off until
 * ActivateCollider is called. DetachWheel unparents the wheel, then on the next physics step adds
 * a lighter rigidbody with the given velocity, spin and a sideways-and-up push, and destroys it
 * two seconds later.
 */
using UnityEngine;
using System.Collections;

public class DetachableWheel : MonoBehaviour
{
    private MeshCollider meshCollider;

    private Transform truck;

    void Start()
    {
        meshCollider = transform.GetComponentInChildren<MeshCollider>();
        meshCollider.enabled = false;

        truck = transform.parent;
    }

    public void DetachWheel(Vector3 velocity)
    {
        transform.parent = null;
        StartCoroutine(AddRigid(velocity));
    }

    IEnumerator AddRigid(Vector3 velocity)
    {
        yield return new WaitForFixedUpdate();

        gameObject.AddComponent<Rigidbody>();
        rigidbody.mass /= 5f;
        rigidbody.velocity = velocity;
        rigidbody.AddTorque(Vector3.up + Vector3.right * 2);
        rigidbody.AddForce((GnatMisc.Project(transform.position - truck.position, Vector3.right)).normalized + Vector3.up, ForceMode.Impulse);

        yield return new WaitForSeconds(2f);
        Destroy(gameObject);
    }

    public void ActivateCollider()
    {
        meshCollider.enabled = true;
    }
}
