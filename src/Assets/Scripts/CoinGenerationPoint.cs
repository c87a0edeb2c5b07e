using UnityEngine;

public class CoinGenerationPoint : MonoBehaviour
{
    void Start()
    {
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
