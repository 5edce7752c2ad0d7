/*
 * Keeps one persistent instance that draws health and experience on screen and can save them to or
 * load them from a JSON file in the app's persistent data folder.
 */
using UnityEngine;
using System.IO;

public class TutorialScript : MonoBehaviour {

    public static TutorialScript control;
    public float health;
    public float experience;

    private void Awake() {
       // The first instance becomes the shared control and survives scene loads, and any later
       // copy destroys its own GameObject.
       if (control == null) {
        control = this;
    }
    else if (control != this) {
        //in this way, TutorialScript does not overwrite player's progress
        Destroy(gameObject);
    }
    DontDestroyOnLoad(gameObject);
}

    void OnGUI() {
        GUI.Label(new Rect(10, 10, 100, 30),"Health: " + health); //Label & position for health
        GUI.Label(new Rect(10, 40, 150, 30),"Experience: " + experience); //Label & position for experience
    }
    
    public void Save(){
        PlayerData data = new PlayerData();
        data.health = health;
        data.experience = experience;

        // The save overwrites playerInfo.dat with the JSON form of a PlayerData holding the two
        // current values.
        File.WriteAllText(Application.persistentDataPath + "/playerInfo.dat", JsonUtility.ToJson(data));
    }
    
    public void Load(){
        // If the file is missing, or the JSON gives no object, the current values stay as they
        // are.
        if(File.Exists(Application.persistentDataPath + "/playerInfo.dat")){
            PlayerData data = JsonUtility.FromJson<PlayerData>(File.ReadAllText(Application.persistentDataPath + "/playerInfo.dat"));
            if (data != null) {
                health = data.health;
                experience = data.experience;
            }
        }
    }

    
}


[System.Serializable]
    class PlayerData {
        public float health;
        public float experience;

    }
