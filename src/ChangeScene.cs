/*
 * Sets the music state to the menu on start, and offers loading a scene by name and quitting the
 * application to UI buttons or other callers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeScene : MonoBehaviour {

    // Use this for initialization
    void Start () {
        AkSoundEngine.SetState("Music_States", "Menu");
    }

    public void ChangeTo (string s)
    {
        SceneManager.LoadScene(s);
    }

  public void Quit()
  {
    Application.Quit();
  }
}
