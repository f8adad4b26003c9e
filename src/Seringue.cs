/*
 * A moving syringe. A hit deals Damage to the player, checks death, then starts a shared effect:
 * it sets the Character_Controller delay, takes 50 points, plays a laugh and shows the psyche
 * overlay. Later hits only reset StartTime.
 */
using UnityEngine;
using System.Collections;

public class Seringue : Projectile
{
	public static float StartTime;
	public static Coroutine tripping = null;
	public static GameObject psyche;
	public static float Duration = 5f;
    
    // hit another character
    void OnTriggerEnter2D(Collider2D other) {
        Player player = other.gameObject.GetComponent<Player>();

        if (player && Player.Alive) {
            player.InflictDamage(Damage);
            player.CheckLive();

            ApplyHero(player);
            Destroy(gameObject);
        } else if (other.gameObject.CompareTag("Wall")) {
            Destroy(gameObject);
        }
    }

    public override void Start ()
    {
    	base.Start ();
    }

    public static void ApplyHero(Player player){
		if(tripping == null){
			tripping = player.StartCoroutine(Trip(player));
		}else{
			StartTime = Time.realtimeSinceStartup;
		}
    }

	public static IEnumerator Trip(Player player){
		StartTime = Time.realtimeSinceStartup;
		Character_Controller.SetDelay(true);
		Player.Score -= 50;

		psyche.SetActive(true);
		AkSoundEngine.PostEvent("Play_MV_laugh",player.gameObject);
		Material mat = psyche.GetComponent<Renderer>().material;

	 	while( Time.realtimeSinceStartup - StartTime < Duration) {
	 		// With t as elapsed time, (int) truncates t-0.3 toward zero. So alpha climbs from 0.5
	 		// at t=0 to about 0.825 at t=1.3. After that it saws from 0.575 to 0.825 each second:
	 		// t=2.3 gives 0.5+0.3/4.
	 		mat.color = new Color(1f,1f,1f,(0.5f + (((Time.realtimeSinceStartup - StartTime) - (int)((Time.realtimeSinceStartup - StartTime) - 0.3f))/4)));
	        yield return null;
	 	}

		Character_Controller.SetDelay(false);
		psyche.SetActive(false);
		tripping = null;
	}
}
