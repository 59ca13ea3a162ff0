/*
 * Spawns a meteor or a star each time a timer elapses, choosing a meteor with probability
 * meteorChance. The next wait comes from the chosen prefab's Meteor.waitAfter, so startWaitTime
 * only delays the first spawn.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    [Header("Values:")]
    [SerializeField]
    private float spawnRadius;
    [SerializeField]
    private float targetRadius;
    [SerializeField]
    private float startWaitTime;
    [SerializeField, Range(0, 1)]
    private float meteorChance;

    [Header("References:")]
    [SerializeField]
    private GameObject meteor;
    [SerializeField]
    private GameObject star;

    [HideInInspector]
    public Sprite meteorSprite;

    private float starChance
    {
        get
        {
            return 1 - meteorChance;
        }
    }

    float timer;

    float waitTime;

    private void Start()
    {
        waitTime = startWaitTime;
    }

    void Update()
    {
        timer += Time.deltaTime;

        if (timer >= waitTime)
        {
            timer = 0;

            // Speed grows with time in the level: after 100 seconds it is 1 + sqrt(4) = 3.
            float speedMod = 1 + Mathf.Sqrt((Time.timeSinceLevelLoad / 25f));

            if (Random.Range(0f, 1f) <= meteorChance)
            {
                Spawn(meteor, spawnRadius, targetRadius, speedMod, false);
                waitTime = meteor.GetComponent<Meteor>().waitAfter;
            }
            else
            {
                Spawn(star, spawnRadius, targetRadius, speedMod, true);
                waitTime = star.GetComponent<Meteor>().waitAfter;
            }
        }
    }

    private void Spawn(GameObject objectToSpawn, float spawnRadius, float targetRadius, float speedMod, bool isStar)
    {
        Vector2 spawnPos = Random.insideUnitCircle.normalized * spawnRadius;
        // The target is the spawn direction turned a quarter turn counter-clockwise, so objects
        // fly across the field rather than at its centre; e.g. a spawn at (5, 0) gives a target
        // along (0, 1).
        Vector2 targetPos = new Vector2(-spawnPos.y, spawnPos.x).normalized * targetRadius;

        GameObject newObject = Instantiate(objectToSpawn, spawnPos, Quaternion.identity);

        if(!isStar)
        newObject.GetComponent<SpriteRenderer>().sprite = meteorSprite;

        newObject.GetComponent<Meteor>().Launch(targetPos, speedMod);
    }
}
