/*
 * A still puddle: on player contact it enables the main camera's BloomOptimized and
 * IA.UseSpecialDeath, takes 50 points and plays a laugh, then undoes both after Duration seconds.
 * Contact does not remove the puddle. The static tripping handle keeps one Trip running, and new
 * contacts reset StartTime.
 */
using UnityEngine;
using System.Collections;

public class LSDFlaque : Projectile
{
    public float duration = 5f;
	private float startTime;

	public static float Duration = 5f;
	public static float StartTime;
	public static Coroutine tripping = null;

    public override void Start() {
        Speed = 0.0f;
        startTime = Time.realtimeSinceStartup;
    }
    public override void Update ()
    {
        // Unlike Coco, the lifetime keeps counting while the player is dead.
        if (Time.realtimeSinceStartup - startTime > duration)
            Destroy(gameObject);
    }

    // hit another character
    void OnTriggerEnter2D(Collider2D other) {
        Player player = other.gameObject.GetComponent<Player>();
        if (player && Player.Alive) {
          	ApplyLSD(player);
        }
    }

    public static void ApplyLSD(Player player){
		if(tripping == null){
			tripping = player.StartCoroutine(Trip(player));
		}else{
			StartTime = Time.realtimeSinceStartup;
		}
    }

	public static IEnumerator Trip(Player player){

		StartTime = Time.realtimeSinceStartup;
		Camera.main.GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>().enabled = true;
        IA.UseSpecialDeath = true;
        AkSoundEngine.PostEvent("Play_MV_laugh",player.gameObject);
        Player.Score -= 50;

	 	while( Time.realtimeSinceStartup - StartTime < Duration) {
	        yield return null;
	 	}
		
		Camera.main.GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>().enabled = false;
		IA.UseSpecialDeath = false;
		tripping = null;
	}

}
