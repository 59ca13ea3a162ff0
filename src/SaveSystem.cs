using System.IO;
using UnityEngine;

public class SaveSystem : MonoBehaviour{
    public static SaveSystem saveSystem;                    //A instancia do singleton

    //A instancia do GameData que tera e valores guardados no jogo
    public GameData gameData;


    //inicia o singleton e marca o objeto para nao ser destruido ao mudar de cena
    private void Awake() {
        // The first instance survives scene changes, and later copies are destroyed.
        if(saveSystem == null){
            DontDestroyOnLoad(gameObject);
            saveSystem = this;
        }
        else if(saveSystem != this) Destroy(gameObject);
    }

    //armazena as variáveis do objeto GameData em um arquivo em formato JSON
    public void Save(){
        string json = JsonUtility.ToJson(gameData);
        // Each save overwrites the whole file.
        File.WriteAllText(Application.persistentDataPath + "/SavedData", json);
    }

    //carrega os dados guardados no arquivo em formato JSON
    public void Load(){
        // With no file, as on a first run, default data is used.
        if(File.Exists(Application.persistentDataPath + "/SavedData")){
            string json = File.ReadAllText(Application.persistentDataPath + "/SavedData");

            gameData = JsonUtility.FromJson<GameData>(json);
            // If the JSON gives null, fresh data is used, so gameData is never null after Load.
            if(gameData == null) gameData = new GameData();
        }

        else gameData = new GameData();
    }
}
