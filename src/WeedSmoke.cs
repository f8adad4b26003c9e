/*
 * A still smoke cloud that animates over its life. On player contact it enables the main camera's
 * VignetteAndChromaticAberration and TiltShift, takes 50 points and plays a laugh for Duration
 * seconds. A static tripping handle keeps one Trip running, and each new contact resets StartTime.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.ImageEffects;

public class WeedSmoke : Projectile
{
    public float duration = 5f;
	private float startTime;

	/// <summary>
	/// The effect lasts 3 s, separate from the cloud's own 5 s lifetime.
	/// </summary>
	public static float Duration = 3f;
	public static float StartTime;
	public static Coroutine tripping = null;

    public override void Start() {
        Speed = 0.0f;
        startTime = Time.realtimeSinceStartup;
    }
    public override void Update ()
    {
        if (Time.realtimeSinceStartup - startTime > duration){
            Destroy(gameObject);
        }else{
            // overDuration goes from 0 to 1 over the cloud's life: 2.5 s into a 5 s cloud gives
            // 0.5. The object needs an Animator.
            GetComponent<Animator>().SetFloat("overDuration",(Time.realtimeSinceStartup - startTime) / duration);
        }
    }

    // hit another character
    void OnTriggerEnter2D(Collider2D other) {
        Player player = other.gameObject.GetComponent<Player>();
        if (player && Player.Alive) {
          	ApplyWeed(player);
        }
    }
    public static void ApplyWeed(Player player){
		if(tripping == null){
			tripping = player.StartCoroutine(Trip(player));
		}else{
			StartTime = Time.realtimeSinceStartup;
		}
    }

	public static IEnumerator Trip(Player player){

		StartTime = Time.realtimeSinceStartup;
		Camera.main.GetComponent<VignetteAndChromaticAberration>().enabled = true;
		Camera.main.GetComponent<TiltShift>().enabled = true;
        Player.Score -= 50;

		AkSoundEngine.PostEvent("Play_MV_laugh",player.gameObject);
	 	while( Time.realtimeSinceStartup - StartTime < Duration) {
	        yield return null;
	 	}
		
		Camera.main.GetComponent<VignetteAndChromaticAberration>().enabled = false;
		Camera.main.GetComponent<TiltShift>().enabled = false;
		tripping = null;
	}
}
