/// <summary>
/// Gesture subtype adding no members; it constrains discrete recognizers' gesture type.
/// </summary>
public class DiscreteGesture : Gesture
{
}
