/*
 * Posts the named sound event on the persistent PlayZik object, which must have started first.
 */
using UnityEngine;

public class PlaySoundOnClick : MonoBehaviour {
    public void play (string s)
    {
        AkSoundEngine.PostEvent (s, PlayZik.instance.gameObject);
    }
}
