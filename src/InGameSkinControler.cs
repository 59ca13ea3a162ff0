/*
 * Applies the saved earth and meteor skin choices when the scene starts. Each index is read from
 * PlayerPrefs and checked against the unlock flags in the save data, and the sprite goes to the
 * earth renderer or to the spawner.
 */
using UnityEngine;

public class InGameSkinControler : MonoBehaviour{
    
    [Header("References:")]
    [SerializeField] private SkinList meteorSkinList;
    [SerializeField] private SkinList earthSkinList;
    [SerializeField] private SpriteRenderer earthRenderer;
    [SerializeField] private Spawner spawner;

    private int earthSkinIndex;
    private int meteorSkinIndex;


    // Start is called before the first frame update
    void Start(){
        
        meteorSkinIndex = PlayerPrefs.GetInt("MeteorIndex", 0);
        earthSkinIndex = PlayerPrefs.GetInt("EarthIndex", 0);
        
        // If the stored index points to a skin that is not unlocked, skin 0 is used instead.
        if(SaveSystem.saveSystem.gameData.unlockedEarthSkins[earthSkinIndex]) earthRenderer.sprite = earthSkinList.skins[earthSkinIndex].unlockedSprite;
        else earthRenderer.sprite = earthSkinList.skins[0].unlockedSprite;

        if(SaveSystem.saveSystem.gameData.unlockedMeteorSkins[meteorSkinIndex]) spawner.meteorSprite = meteorSkinList.skins[meteorSkinIndex].unlockedSprite;
        else spawner.meteorSprite = meteorSkinList.skins[0].unlockedSprite;

    }
}
