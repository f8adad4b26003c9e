/*
 * Switches its object off at Awake on any platform except Android and iPhone.
 */
using UnityEngine;

public class DeactivateOnWindows : MonoBehaviour {
    void Awake()
    {
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
        {
            gameObject.SetActive(false);
        }
    }
}
