/*
 * An enemy that cycles through three states. It waits AimTime seconds, then dashes in a straight
 * line toward where the player was when the wait ended, dropping a CrottePrefab every TimeCrotte
 * seconds; after hitting a wall it is stunned for StunTime seconds and then aims again. Touching
 * the player deals Damage and sets dead, and Update removes the object once the animator reaches
 * DeadState.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class Cocaid : IA {

  public float AimTime = 2;
  public float StunTime = 5;
  public float Speed = 5;
  public GameObject CrottePrefab;
  public float TimeCrotte = 0.3f;
    public bool dead = false;

  public Cocaid()
  {
  }

  void Awake ()
  {
    // Awake runs before IA.Start, which calls current.Start(this), so the first state has to exist
    // by then.
    current = new CocaidAim(AimTime);
  }

  public override void Update()
  {
    base.Update();
        anim.SetBool("Dead", dead);

        if (dead)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("DeadState"))
                Destroy(gameObject);
        }
  }

  void OnTriggerEnter2D(Collider2D other)
  {
    // Only a dash is stopped by a wall. During aim or stun, a wall contact falls to the else
    // branch and does nothing unless the other object has a Player.
    if (current.GetType() == typeof(CocaidDash) && other.gameObject.CompareTag("Wall"))
    {
      current = new CocaidStun(StunTime).Start(this);
    }
    else
    {
      Player p = other.gameObject.GetComponent<Player>();
      if (p)
      {
        p.InflictDamage(Damage);
        p.CheckLive();
            dead = true;
            AkSoundEngine.PostEvent("Play_Coke_Death", gameObject);
      }
    }
  }

  public class CocaidAim : IA.State
  {
    float timer = 2;
    public CocaidAim (float tim)
    {
      timer = tim;
    }

    public override IA.State Start(IA parent)
    {
      IA.State s = base.Start(parent);
            AkSoundEngine.PostEvent("Play_Coke_Charge", reference.gameObject);
            reference.anim.SetBool("Stun", false);
			reference.anim.SetBool("Charging", false);
      return s;
    }

    public override void Update()
    {
      timer -= Time.deltaTime;
    }

    public override IA.State Reason()
    {
      // The dash direction is fixed here, from the player's position at this moment, and the dash
      // never turns.
      if (timer < 0)
        return new CocaidDash((player.transform.position - reference.transform.position).normalized).Start(reference);
      else
        return base.Reason();
    }

  }

  public class CocaidDash : IA.State
  {
    private Vector3 direction;
    private float timeLastCrotte;

    public CocaidDash(Vector3 dir)
    {
      direction = dir;
      direction.z = 0;
    }

    public override void Update()
    {
      base.Update();
			reference.anim.SetBool("Charging", true);

      // timeLastCrotte starts at zero, so a drop normally comes on the very first dash frame.
      float t = Time.realtimeSinceStartup;
      if (t - timeLastCrotte > ((Cocaid)reference).TimeCrotte)
      {
        timeLastCrotte = t;
        GameObject go = Instantiate(((Cocaid)reference).CrottePrefab, reference.transform.position, Quaternion.identity) as GameObject;
        go.transform.SetParent(Shooter.ProjectilePool, true);
      }

      reference.transform.position += direction * ((Cocaid)reference).Speed * Time.deltaTime;
    }

  }

  public class CocaidStun : IA.State
  {
    float timer = 2;
    public CocaidStun(float tim)
    {
      timer = tim;
    }

    public override void Update()
    {
			reference.anim.SetBool("Stun", true);
      timer -= Time.deltaTime;
    }

    public override IA.State Reason()
    {
      if (timer < 0)
        return new CocaidAim(((Cocaid)reference).AimTime).Start(reference);
      else
        return base.Reason();
    }
  }

}
