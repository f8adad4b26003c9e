/*
 * A still hazard: touching the player starts a shared timed effect that randomises aiming, takes
 * 50 points, plays a laugh and pulses the fond overlay. All Cocos share one static Trip. ApplyCoco
 * starts it once, and later hits only move StartTime forward.
 */
using UnityEngine;
using System.Collections;

public class Coco : Projectile
{
    public float duration = 5f;
	
	public float startTime;
	public static GameObject fond;
	public static float Duration = 5f;
	public static float StartTime;
	public static Coroutine tripping = null;

    public override void Start() {
        Speed = 0.0f;
        startTime = Time.realtimeSinceStartup;
    }

    public override void Update ()
    {
        if (!Player.Alive)
            return;

        if (Time.realtimeSinceStartup - startTime > duration)
            Destroy(gameObject);
    }
	
    // hit another character
    void OnTriggerEnter2D(Collider2D other) {
        Player player = other.gameObject.GetComponent<Player>();

        if (player && Player.Alive) {
        	ApplyCoco(player);

        	Destroy(gameObject);
        }else if (other.gameObject.CompareTag("Wall")) {
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// A hit during the effect restarts its Duration clock with no second penalty or sound. Trip
    /// clears tripping when it ends, so the next hit starts it again.
    /// </summary>
    public static void ApplyCoco(Player player){
    	if(tripping == null){
			tripping = player.StartCoroutine(Trip(player));
		}else{
			StartTime = Time.realtimeSinceStartup;
		}
    }

	public static IEnumerator Trip(Player player){
		CharacterShooter.randomAim = true;
		StartTime = Time.realtimeSinceStartup;

		Player.Score -= 50;
		AkSoundEngine.PostEvent("Play_MV_laugh",player.gameObject);
		fond.SetActive(true);
		Material mat = fond.GetComponent<Renderer>().material;
		float alpha = 0;
	 	while( Time.realtimeSinceStartup - StartTime < Duration) {
			// Alpha rises by 2 per second and wraps past 1, so the overlay pulses every half
			// second and peaks at 0.8 opacity.
			alpha += Time.deltaTime * 2;
			if(alpha > 1) alpha = 0;
	 		mat.color = new Color(1f,1f,1f,alpha*0.8f);
	        yield return null;
	 	}

		fond.SetActive(false);
		CharacterShooter.randomAim = false;
		tripping = null;
	}
}
