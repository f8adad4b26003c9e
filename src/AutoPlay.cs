/*
 * Plays a full-screen intro movie when the scene starts, then starts the menu music and loads the
 * scene named in targetScenNext. Setting PlayZik.flag keeps PlayZik from starting the same music a
 * second time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class AutoPlay : MonoBehaviour {

    public GameObject stat;
    public string targetScenNext = "Menu";

    public void StartZiq()
    {
        AkSoundEngine.SetState("Music_States", "Menu");
        AkSoundEngine.PostEvent ("Play_Music", stat);
        PlayZik.flag = true;
    }
    void Start () {
        StartCoroutine (PlayVideo ());

    }
    IEnumerator PlayVideo()
    {
        Handheld.PlayFullScreenMovie("intro.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        StartZiq();
        SceneManager.LoadScene(targetScenNext);

    }

}
