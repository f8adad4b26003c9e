/*
 * Reads a shooting direction each frame, from the touch-input axes on Android and the regular axes
 * elsewhere, and fires through Shooter.Shoot when the stick is pushed far enough.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class CharacterShooter : Shooter {

    public float deltaAngleCocaine = 50;

  public static bool randomAim = false;

  public override void Start()
  {
    base.Start();
  }

    // Update is called once per frame
    void Update () {
    if (!Player.Alive)
      return;

    Vector3 direction;
    if (Application.platform == RuntimePlatform.Android) {
      direction = new Vector3(
          CrossPlatformInputManager.GetAxis("HorizontalShoot")
        , CrossPlatformInputManager.GetAxis("VerticalShoot")
        , 0);
    }
    else {
      direction = new Vector3(
          Input.GetAxis("HorizontalShoot")
        , Input.GetAxis("VerticalShoot")
        , 0);
    }

    // A magnitude of 0.1 or less counts as no input. With randomAim set, the direction is turned
    // by a random angle of up to half of deltaAngleCocaine either way, so 50 gives up to 25
    // degrees off.
    if (direction.magnitude > 0.1)
        Shoot(randomAim ? Quaternion.AngleAxis((Random.Range(-deltaAngleCocaine / 2f, deltaAngleCocaine / 2f)), Vector3.back) * direction.normalized : direction.normalized);
  }
}
