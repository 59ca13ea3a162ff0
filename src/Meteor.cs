/*
 * Flies a meteor straight toward the target set in Launch, at base speed times a modifier, and
 * destroys it off screen once it is marked passed.
 */
using UnityEngine;

public class Meteor : MonoBehaviour {
    
    [HideInInspector] public bool passed;
    public float waitAfter;
    
    [SerializeField] private float baseSpeed;
    private float speed;
    
    
    public void Launch(Vector3 target, float speedMod){
        speed = baseSpeed * speedMod;
        // Pointing up at the target makes the movement in Update head toward it.
        transform.up = target - transform.position;
    }

    private void Update() {
        transform.Translate(transform.up * speed * Time.deltaTime, Space.World);
    }

    private void OnBecameInvisible() {
        if(passed) Destroy(gameObject);
    }
}
