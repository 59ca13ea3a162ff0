/*
 * Shows the tutorial only on a first playthrough; Destroy clears that saved flag and removes it.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public void Start()
    {
        if (!SaveSystem.saveSystem.gameData.firstPlaythrough)
        {
            Destroy(gameObject);
        }
    }

    public void Destroy()
    {
       SaveSystem.saveSystem.gameData.firstPlaythrough = false;
       Destroy(gameObject);
    }
}
