/*
 * Keeps one audio object alive across scene loads; the first instance to wake is kept and any
 * later copy is destroyed.
 */
using UnityEngine;

public class AudioControler : MonoBehaviour
{
    public static AudioControler audioControler;

    void Awake()
    {
        if (audioControler == null)
        {
            // Marking the object before storing it lets the same instance persist across scene
            // changes.
            DontDestroyOnLoad(gameObject);
            audioControler = this;
        }
        else if (audioControler != this)
        {
            Destroy(gameObject);
        }
    }
}
