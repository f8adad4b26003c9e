/*
 * Maps an input vector to a Direction value. The eight-way version picks a shooting origin and the
 * four-way version sets the player's facing. Both return None when the squared length is under
 * 0.5.
 */
using UnityEngine;

public static class DirectionUtility {

  public static Direction Vector2Direction (Vector3 direction)
  {
    if (direction.sqrMagnitude < 0.5f)
      return Direction.None;

    // Positive y maps to the Down variants and negative y to the Up ones. A diagonal needs the
    // smaller component above 0.5, so a unit vector at 45 degrees (about 0.707 each) is diagonal,
    // while (0.3, 0.95) is Down.
    if (Mathf.Abs(direction.y) > Mathf.Abs(direction.x))
    {
      if (Mathf.Abs(direction.x) > 0.5f)
      {
				if (direction.x < 0)
					return (direction.y > 0) ? Direction.DownLeft : Direction.UpLeft;
				else
					return (direction.y > 0) ? Direction.DownRight : Direction.UpRight;
      }
      else
      {
				return (direction.y > 0) ? Direction.Down : Direction.Up;
      }
    }

    //Guaranteed that Mathf.Abs(direction.y) < Mathf.Abs(direction.x)

    if (Mathf.Abs(direction.y) > 0.5f)
    {
            if (direction.x < 0)
                return (direction.y > 0) ? Direction.DownLeft : Direction.UpLeft;
            else
                return (direction.y > 0) ? Direction.DownRight : Direction.UpRight;
    }
    else
    {
            return (direction.x < 0) ? Direction.Left : Direction.Right;
    }

  }

  public static Direction Vector2FourWayDirection(Vector3 direction)
  {
    if (direction.sqrMagnitude < 0.5f)
      return Direction.None;

    // An x beyond 0.3 either way wins, so (0.4, 0.9) faces Right. y decides only when x is small,
    // with positive y giving Down.
    if (Mathf.Abs(direction.x) > 0.3f)
    {
        return (direction.x < 0) ? Direction.Left : Direction.Right;
    }
    else
    {
        return (direction.y > 0) ? Direction.Down : Direction.Up;
    }
  }

}
