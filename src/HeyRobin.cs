/*
 * An enemy that wanders toward random points and fires a Seringue at the player FireRate times per
 * second, with a random spread of MaxDeltaAngle. Every TimeBeforeChangingDestination seconds it
 * picks a new point within 5 units of itself. Touching the player deals Damage and destroys it.
 */
using UnityEngine;

public class HeyRobin : IA {

  public GameObject SeringuePrefab;

  public float Speed = 0.5f;
  public float MaxAngularSpeed = 0.3f;
  public float TimeBeforeChangingDestination = 4;
  public float FireRate = 1;
  public float MaxDeltaAngle = 10;
  public int nbSeringueOnDeath = 5;

  void Awake ()
  {
    current = new HeyRobinMain();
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

    /// <summary>
    /// A death spawns nbSeringueOnDeath shots spread evenly around the circle, for example 5 shots
    /// 72° apart starting straight up. A count of zero spawns none, and so does a closing scene.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        if (!gameObject.scene.isLoaded)
            return;
        for (int i = 0; i < nbSeringueOnDeath; i ++)
        {
        Vector3 dir = Quaternion.AngleAxis(360.0f/nbSeringueOnDeath * i, Vector3.back) * Vector3.up;
        // The rotation turns the prefab's left axis onto dir, the same rule Shooter uses for its
        // projectiles.
        GameObject go = Instantiate(SeringuePrefab, transform.position, Quaternion.FromToRotation(Vector3.left, dir)) as GameObject;
        go.transform.SetParent(Shooter.ProjectilePool, true);
        Seringue s = go.GetComponent<Seringue>();
        s.SetDirection(dir);
        }
    }

  public class HeyRobinMain : IA.State
  {
    Vector3 direction;
    Vector3 currentDestination;
    float lastTimeChangeDest;
    float timeLastFire;

    public HeyRobinMain ()
    {
      // insideUnitCircle gives a vector that may be shorter than 1, and it becomes unit length
      // after the first turn toward the destination. lastTimeChangeDest starts at zero, so a new
      // destination near the enemy is normally picked on the first frame, replacing this one near
      // the origin.
      direction = Random.insideUnitCircle;
      currentDestination = Random.insideUnitCircle;
      timeLastFire = Time.realtimeSinceStartup;
    }

    public override void Update()
    {
      Character_Controller.Move(reference.transform, direction * ((HeyRobin)reference).Speed * Time.deltaTime);
      // The direction then turns toward the destination by at most MaxAngularSpeed radians per
      // frame, not per second. A magnitude change of zero plus normalizing keeps it at unit
      // length.
      reference.Animate(direction.y);

      //Change direction to follow currentDestination
      direction = Vector3.RotateTowards(direction, (currentDestination - reference.transform.position).normalized, ((HeyRobin)reference).MaxAngularSpeed, 0).normalized;

      //Change currentDestination
      float t = Time.realtimeSinceStartup;
      if (t - lastTimeChangeDest > ((HeyRobin)reference).TimeBeforeChangingDestination)
      {
        lastTimeChangeDest = t;
        currentDestination = Random.insideUnitCircle * 5;
        currentDestination += reference.transform.position;
      }

      //Tir
      if (t - timeLastFire > 1/((HeyRobin)reference).FireRate)
      {
        timeLastFire = t;
                // With FireRate 1, shots come at least 1 second apart. Each shot points at the
                // player, turned by up to half of MaxDeltaAngle either way, for example ±5 degrees
                // when MaxDeltaAngle is 10.
                Vector3 dirToPlayer = (Quaternion.AngleAxis(Random.Range(-((HeyRobin)reference).MaxDeltaAngle/2, ((HeyRobin)reference).MaxDeltaAngle / 2), Vector3.back) * (player.transform.position - reference.transform.position).normalized);
                GameObject go = Instantiate(((HeyRobin)reference).SeringuePrefab, reference.transform.position, Quaternion.FromToRotation(Vector3.left, dirToPlayer)) as GameObject;
        go.transform.SetParent(Shooter.ProjectilePool, true);
        Seringue s = go.GetComponent<Seringue>();
        s.SetDirection(dirToPlayer);
      }
    }
  }

}
