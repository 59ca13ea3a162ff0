/*
 * Plays the idle animation at random intervals. The delay starts at 0, so it plays on the first
 * frame and then waits a new random delay each time.
 */
using UnityEngine;

public class EarthVisual : MonoBehaviour
{
    [SerializeField]
    private Animator diploAnimator;

    [SerializeField]
    private float minDiploDelay;

    [SerializeField]
    private float maxDiploDelay;

    private float currentDiploDelay;

    private float timer;

    void Update()
    {
        timer += Time.deltaTime;

        if (timer >= currentDiploDelay)
        {
            diploAnimator.Play("DiploIdle");
            timer = 0;
            currentDiploDelay = Random.Range(minDiploDelay, maxDiploDelay);
        }
    }
}
