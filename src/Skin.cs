/*
 * Asset pairing a skin's locked and unlocked sprites with an unlock flag.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Skin", menuName = "Skin")]
public class Skin : ScriptableObject
{
    public Sprite unlockedSprite;
    public Sprite lockedSprite;

    public bool isUnlocked;
}
