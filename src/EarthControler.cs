/*
 * Handles Earth's contacts: an Enemy collision spawns an explosion where the enemy is and raises
 * OnLose. A Star trigger adds one money through the score controller, raises OnStardustGain and
 * destroys the star.
 */
using UnityEngine;
using UnityEngine.Events;

public class EarthControler : MonoBehaviour
{
    [SerializeField]
    private GameObject explosion;

    [SerializeField]
    private ScoreControler scoreControler;

    public UnityEvent OnLose;

    public UnityEvent OnStardustGain;

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Solid collisions are checked only for Enemy, and trigger overlaps only for Star.
        if (collision.collider.tag == "Enemy")
        {
            Lose(collision.transform.position);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Star")
        {
            scoreControler.MoneyGained(1);
            OnStardustGain.Invoke();
            collision.GetComponent<Star>().Destroy();
        }
    }

    void Lose(Vector2 explosionPos)
    {
        Instantiate(explosion, explosionPos, Quaternion.identity);
        OnLose.Invoke();
    }
}
