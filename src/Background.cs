/*
 * Keeps one persistent starfield scrolling right in a small and a big layer, each made of two
 * tiles that leapfrog each other. Awake keeps the first instance in the static field and destroys
 * later copies. Update moves each tile at its layer's speed and puts any tile past the return
 * point one width left of its partner.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
    [SerializeField] private Transform returnPoint;
    [SerializeField] private Transform[] smallStars = new Transform[2];
    [SerializeField] private Transform[] bigStars = new Transform[2];

    [SerializeField] private float smallSpeed;
    [SerializeField] private float bigSpeed;

    public static Background background;

    private float width;

    private void Awake()
    {
        if(background == null)
        {
            background = this;
        }
        else if(background != this)
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        DontDestroyOnLoad(gameObject);
        // Tile width is sprite size times horizontal scale, e.g. size 10 at scale 2 gives 20
        // units.
        width = smallStars[0].GetComponent<SpriteRenderer>().size.x * smallStars[0].transform.localScale.x;
    }

    private void Update()
    {
        for(int i = 0; i < 2; i++)
        {
            // Unscaled time keeps the stars moving even while Time.timeScale is zero.
            smallStars[i].transform.Translate(Vector2.right * smallSpeed * Time.unscaledDeltaTime);
            bigStars[i].transform.Translate(Vector2.right * bigSpeed * Time.unscaledDeltaTime);

            if(smallStars[i].transform.position.x > returnPoint.position.x)
            {
                smallStars[i].transform.position = i == 0 ? smallStars[1].position + Vector3.left * width : smallStars[0].position + Vector3.left * width;
            }

            if (bigStars[i].transform.position.x > returnPoint.position.x)
            {
                bigStars[i].transform.position = i == 0 ? bigStars[1].position + Vector3.left * width : bigStars[0].position + Vector3.left * width;
            }
        }
    }
}
