using UnityEngine;

public class DisplayScore : MonoBehaviour {
    public Font fon;
    public int size = 30;
	// Use this for initialization
	void Start () {
        // A time scale left at zero or slowed by a previous scene is restored here.
        Time.timeScale = 1.0f;
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnGUI()
    {
        GUI.skin.label.font = fon;
        GUI.skin.label.fontSize = size;
        // The score is read from the static Player.FinalScore, so it shows whatever the last death
        // stored.
        GUI.Label(new Rect(Screen.width / 2 -100, Screen.height / 4 *3, 1000, 100), "Score : " + Player.FinalScore.ToString());
    }
}
