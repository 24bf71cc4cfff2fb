/// <summary>
/// Names the two turning directions, clockwise and counter-clockwise.
/// </summary>
public enum TweenRotationDirection
{
    Clockwise,
    CounterClockwise
}
