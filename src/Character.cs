/*
 * Base for anything with hit points. When HP reaches zero, CheckLive marks a Cocaid as dead and
 * plays its death sound, leaving the removal to Cocaid's own Update, and destroys any other object
 * at once.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class Character : MonoBehaviour {

  public int HP = 10;

  public virtual void Start()
  {
		
  }

  public virtual void Update()
  {
		
  }

  public virtual void CheckLive()
  {
    if (HP <= 0)
    {
            Cocaid c = GetComponent<Cocaid>();
            if (c){
            c.dead = true;
            AkSoundEngine.PostEvent("Play_Coke_Death", gameObject);
            }
            else
            Destroy(gameObject);
    }
  }
}
