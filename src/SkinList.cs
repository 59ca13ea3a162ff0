/*
 * Ordered skins; SnapScroll reads the save data's unlock arrays by the same index.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "New Skin List", menuName = "Skin List")]
public class SkinList : ScriptableObject
{
    public List<Skin> skins = new List<Skin>();
}
