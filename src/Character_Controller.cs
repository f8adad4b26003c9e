/*
 * Moves the player from input each frame, picks a four-way facing for the animator, and clamps
 * positions inside a rectangle of half-sizes RoomSize centered on the origin; enemies share the
 * static Move clamp. While SetDelay(true) is in effect, each frame's input is recorded with its
 * time, and the applied direction is the input from delayOnCocaine seconds ago, interpolated
 * between two samples. Start copies the inspector values into statics, so the last controller to
 * start sets them for everyone.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;

[RequireComponent(typeof(Shooter))]
[RequireComponent(typeof(Animator))]
public class Character_Controller : MonoBehaviour {

  public float Speed;

  private Direction facingDirection;
  private Animator anim;
  private SpriteRenderer spr;

  public static Vector2 RoomSize;
  public Vector2 roomSize;
  public float DelayOnCocaine = 0.45f;

	// Use this for initialization
	void Start () {
    delayOnCocaine = DelayOnCocaine;
    RoomSize = roomSize;

    anim = GetComponent<Animator>();
    spr = GetComponent<SpriteRenderer>();
  }

    /// <summary>
    /// The two lists are parallel, one holding directions and the other the real time each was
    /// read. Both are static, so they are shared by every controller.
    /// </summary>
    private static bool delayOnMove = false;
    private static System.Collections.ArrayList recordedDirections = new System.Collections.ArrayList();
    private static System.Collections.ArrayList recordedTimes = new System.Collections.ArrayList();
    public static float delayOnCocaine = 0.45f;
    // Update is called once per frame
    void Update () {
        if (!Player.Alive)
            return;

        Vector3 direction;
        if (Application.platform == RuntimePlatform.Android)
        {
            direction = new Vector3(
                CrossPlatformInputManager.GetAxis("Horizontal")
              , CrossPlatformInputManager.GetAxis("Vertical")
              , 0);
        }
        else
        {
            direction = new Vector3(
                Input.GetAxisRaw("Horizontal")
              , Input.GetAxisRaw("Vertical")
              , 0);
        }

        // Input with a length under 0.5 (squared length under 0.25) counts as none, and anything
        // else is normalized, so diagonal keys move no faster than straight ones.
        if (direction.sqrMagnitude < 0.25f)
          direction = Vector3.zero;
        else
            direction.Normalize();
    
        if (delayOnMove)
        {
            recordedDirections.Add(direction);
            recordedTimes.Add(Time.realtimeSinceStartup);
            // With more than two samples, the oldest is dropped when the second is already older
            // than the delay, which keeps samples 0 and 1 around the delayed moment. Only one
            // sample is dropped per frame.
            if (recordedDirections.Count > 2)
            {
                if ((float)(recordedTimes[1]) < Time.realtimeSinceStartup - delayOnCocaine)
                {
                    recordedDirections.RemoveAt(0);
                    recordedTimes.RemoveAt(0);
                }
            }

            // t is where the delayed moment falls between samples 0 and 1. With a delay of 0.45,
            // samples at 10.0 and 10.5 and the time now at 10.7, t = (10.7 − 0.45 − 10.0) / 0.5 =
            // 0.5. Slerp clamps t, so values outside 0..1 keep the end direction.
            float t = ((Time.realtimeSinceStartup - delayOnCocaine - (float)recordedTimes[0]) / ((float)recordedTimes[1] - (float)recordedTimes[0]));
            direction = Vector3.Slerp((Vector3)recordedDirections[0], (Vector3)recordedDirections[1], t).normalized;
        }

        Direction newFacingDirection = DirectionUtility.Vector2FourWayDirection(direction);
        if (newFacingDirection != Direction.None)
        {
            facingDirection = newFacingDirection;
            anim.SetInteger("Orientation", (int)facingDirection);
			anim.SetBool("Moving", true);

            if (facingDirection == Direction.Right)
                spr.flipX = true;
            else
                spr.flipX = false;

        }
        else
            anim.SetBool("Moving", false);

		Move (transform, direction*Speed*Time.deltaTime);
    }

    /// <summary>
    /// Clears the history in both modes. Turning the delay on seeds one zero-direction sample dated
    /// delayOnCocaine seconds back, so the first delayed frames start from standing still.
    /// </summary>
    public static void SetDelay (bool val)
    {
        delayOnMove = val;
        recordedDirections.Clear();
        recordedTimes.Clear();
        if (val)
        {
            recordedDirections.Add(Vector3.zero);
            recordedTimes.Add(Time.realtimeSinceStartup - delayOnCocaine);
        }
    }

	/// <summary>
	/// Adds the movement, then pushes the position back onto any edge it crossed. With RoomSize.x
	/// at 8, an x of 8.3 is moved 0.3 to the left and ends at 8. Each axis is clamped separately,
	/// so motion along a wall still goes through.
	/// </summary>
	public static void Move (Transform transform, Vector3 mvt)
	{
		transform.position += mvt;

		if (transform.position.x < -RoomSize.x)
			transform.position += Vector3.right*-(transform.position.x + RoomSize.x);
		
		if (transform.position.x > RoomSize.x)
			transform.position += Vector3.left* (transform.position.x - RoomSize.x);

		if (transform.position.y < -RoomSize.y)
			transform.position += Vector3.up* -(transform.position.y + RoomSize.y);
		
		if (transform.position.y > RoomSize.y)
			transform.position += Vector3.down* (transform.position.y - RoomSize.y);
	}

  /// <summary>
  /// Draws the static RoomSize in use at run time and this object's own roomSize. The two differ
  /// before Start runs, or when another controller has set the static.
  /// </summary>
  void OnDrawGizmosSelected()
  {
    Gizmos.color = Color.red;
    Gizmos.DrawLine(Vector3.right * RoomSize.x + Vector3.up * RoomSize.y, Vector3.left * RoomSize.x + Vector3.up * RoomSize.y);
    Gizmos.DrawLine(Vector3.right * RoomSize.x + Vector3.down * RoomSize.y, Vector3.left * RoomSize.x + Vector3.down * RoomSize.y);
    Gizmos.DrawLine(Vector3.right * RoomSize.x + Vector3.up * RoomSize.y, Vector3.right * RoomSize.x + Vector3.down * RoomSize.y);
    Gizmos.DrawLine(Vector3.left * RoomSize.x + Vector3.up * RoomSize.y, Vector3.left * RoomSize.x + Vector3.down * RoomSize.y);

    Gizmos.DrawLine(Vector3.right * roomSize.x + Vector3.up * roomSize.y, Vector3.left * roomSize.x + Vector3.up * roomSize.y);
    Gizmos.DrawLine(Vector3.right * roomSize.x + Vector3.down * roomSize.y, Vector3.left * roomSize.x + Vector3.down * roomSize.y);
    Gizmos.DrawLine(Vector3.right * roomSize.x + Vector3.up * roomSize.y, Vector3.right * roomSize.x + Vector3.down * roomSize.y);
    Gizmos.DrawLine(Vector3.left * roomSize.x + Vector3.up * roomSize.y, Vector3.left * roomSize.x + Vector3.down * roomSize.y);

  }
}
