/*
 * An enemy that moves in a straight random direction and bounces off walls and other LSDF-tagged
 * objects by reflecting about the contact normal, leaving a puddle at each bounce. Touching the
 * player deals Damage and destroys it.
 */
using UnityEngine;

public class LSDF : IA {

  public GameObject prefabLSDFlaque;

  public float Speed = 2;

  void Awake ()
  {
    current = new LSDFMain();
  }

  void OnCollisionEnter2D (Collision2D other)
  {
    // The cast relies on current still being the LSDFMain from Awake. That holds because LSDFMain
    // keeps the base Reason, which always returns the same state.
    if (other.gameObject.CompareTag("Wall") || other.gameObject.CompareTag("LSDF"))
    {
      ((LSDFMain) current).direction = Vector3.Reflect(((LSDFMain) current).direction, other.contacts[0].normal);
      GameObject go = Instantiate(prefabLSDFlaque, transform.position, Quaternion.identity) as GameObject;
      go.transform.SetParent(Shooter.ProjectilePool, true);
    }
    else
    {
      Player p = other.gameObject.GetComponent<Player>();
      if (p)
      {
        p.InflictDamage(Damage);
        p.CheckLive();
        Destroy(gameObject);
      }
    }

  }

  /// <summary>
  /// The base OnDestroy is not called here, so this enemy never spawns the special death effect. It
  /// always leaves a puddle, unless the scene is closing.
  /// </summary>
  public override void OnDestroy()
  {
    if (!gameObject.scene.isLoaded)
      return;
    GameObject go = Instantiate(prefabLSDFlaque, transform.position, Quaternion.identity) as GameObject;
    go.transform.SetParent(Shooter.ProjectilePool, true);
  }

  public class LSDFMain : IA.State
  {
    public Vector3 direction;

    public LSDFMain ()
    {
      // insideUnitCircle is not normalized, so each LSDF gets its own speed between zero and
      // Speed.
      direction = Random.insideUnitCircle;
    }

    public override void Update()
    {
      reference.transform.position += direction * ((LSDF)reference).Speed * Time.deltaTime;
      reference.Animate(direction.y);
    }

  }

}
