using UnityEngine;

public class EarthMovementControler : MonoBehaviour
{
    [Header("Gameplay:")]

    [SerializeField]
    private float rotationSpeed;

    [Header("References:")]

    [SerializeField]
    private ScoreControler scoreControler;

    private Vector2 lastMousePos;

    void Update()
    {
        // Resetting the last position on touch-down stops a jump from where the previous drag
        // ended.
        if (Input.GetMouseButtonDown(0))
        {
            scoreControler.ScreenTouched();
            lastMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }

        if (Input.GetMouseButton(0))
        {
            scoreControler.ScreenTouched();
            Vector2 currentMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // The angle in degrees swept about the world origin since the last frame, divided by the
            // frame's time and scaled into angular velocity.
            GetComponent<Rigidbody2D>().angularVelocity = Vector2.SignedAngle(lastMousePos, currentMousePos) / Time.deltaTime * rotationSpeed;
            lastMousePos = currentMousePos;
        }
    }
}
