using UnityEngine;

public class CoinGenerationPoint : MonoBehaviour
{
    public GameObject coin;

    void Start()
    {
        ((GameObject)Instantiate(coin, transform.position, transform.rotation)).transform.parent = transform;
    }

    void Update()
    {
    }

    void OnDrawGizmos()
    {
        // Draws a small red wire sphere at the point
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, 0.2f);
    }
}
