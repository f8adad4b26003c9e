/*
 * An enemy that walks straight at the player at Speed, clamped to the room by
 * Character_Controller.Move. Touching the player deals Damage and destroys it. Its destruction
 * leaves smoke, plus the base special death effect when that is enabled, and spawns nothing while
 * the scene is closing.
 */
using UnityEngine;

public class Zonweed : IA {

  public GameObject prefabSmoke;
  public float Speed = 0.5f;

  void Awake ()
  {
    current = new ZonweedMain();
  }

  void OnCollisionEnter2D (Collision2D other)
  {
    Player p = other.gameObject.GetComponent<Player>();
    if (p)
    {
      p.InflictDamage(Damage);
      p.CheckLive();
      Destroy(gameObject);
    }
  }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (!gameObject.scene.isLoaded)
            return;
        GameObject go = Instantiate(prefabSmoke, transform.position, Quaternion.identity) as GameObject;
        go.transform.SetParent(Shooter.ProjectilePool, true);
  }

  public class ZonweedMain : IA.State
  {
    public ZonweedMain ()
    {
    }
    public override void Update()
    {
      Vector3 dir = (player.transform.position - reference.transform.position).normalized;
      Character_Controller.Move(reference.transform, dir * ((Zonweed)reference).Speed * Time.deltaTime);
      reference.Animate(dir.y);
    }

  }
}
