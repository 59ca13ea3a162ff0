/*
 * Replaces the star with its explosion effect at the same position and rotation.
 */
using UnityEngine;

public class Star : MonoBehaviour
{
    [SerializeField]
    private GameObject starExplosion;

    public void Destroy()
    {
        Instantiate(starExplosion, transform.position, transform.rotation);
        Destroy(gameObject);
    }
}
