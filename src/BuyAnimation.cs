/*
 * Animation event hooks that hide the object or play its first or second audio source.
 */
using UnityEngine;

public class BuyAnimation : MonoBehaviour
{
    public void Deactivate() { gameObject.SetActive(false); }

    public void PlayMove() { GetComponents<AudioSource>()[0].Play(); }

    public void PlayBrake() { GetComponents<AudioSource>()[1].Play(); }
}
