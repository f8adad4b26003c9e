// The eight directions take 0-7, the indices of Shooter.shootingOrigin; None comes after them.
public enum Direction {
  Up, Down, Left, Right, UpLeft, UpRight, DownLeft, DownRight, None
}
