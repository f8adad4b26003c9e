/*
 * A music object that survives scene loads and starts the menu music once, delay seconds into a
 * scene, unless flag has already been set elsewhere. instance points at the last one started.
 */
using UnityEngine;

public class PlayZik : MonoBehaviour {

    public static bool flag = false;
    public static PlayZik instance = null;

    public float delay = 1.0f;

	// Use this for initialization
	void Start () {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update () {
        if (!flag && Time.timeSinceLevelLoad > delay)
        {
            AkSoundEngine.SetState("Music_States", "Menu");
            AkSoundEngine.PostEvent ("Play_Music", gameObject);
            flag = true;
        }
	}
}
