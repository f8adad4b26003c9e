/*
 * Fires projectiles at most shootingRate times per second. Each one spawns at an offset picked by
 * its eight-way direction and is parented under the shared ProjectilePool, which is found by name
 * only when none is set yet.
 */
using UnityEngine;

public class Shooter : MonoBehaviour {
  public static Transform ProjectilePool;

  public GameObject projectilePrefab = null;
  public Vector3[] shootingOrigin = new Vector3[8];
    public float shootingRate = 2;
  private float timeOfLastShot;
    public string shootingEvent;

  public virtual void Start()
  {
    if (!ProjectilePool)
    {
      ProjectilePool = GameObject.Find("ProjectilePool").transform;
    }
  }

  protected void Shoot(Vector3 direction)
  {
    float t = Time.realtimeSinceStartup;
    if (t - timeOfLastShot > 1/shootingRate)
    {
      timeOfLastShot = t;
            AkSoundEngine.PostEvent(shootingEvent, gameObject);
      // The Direction value cast to int indexes shootingOrigin, so the array must be long enough
      // for every value Vector2Direction can return.
      GameObject projectile = Instantiate(projectilePrefab, transform.position + shootingOrigin[(int)DirectionUtility.Vector2Direction(direction)], Quaternion.FromToRotation(Vector3.left, direction)) as GameObject;
      projectile.transform.SetParent(ProjectilePool, true);
      Projectile p = projectile.GetComponent<Projectile>();
      p.SetDirection(direction);
      p.SetSender(this);
    }
  }

  void OnDrawGizmosSelected()
  {
    Gizmos.color = Color.red;
    foreach (Vector3 v in shootingOrigin)
      Gizmos.DrawWireSphere(transform.position + v, 0.1f);
  }

}
