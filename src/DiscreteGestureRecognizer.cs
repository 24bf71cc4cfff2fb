/// <summary>
/// A helper class for implementing discrete gesture recognizers.
/// </summary>
public abstract class DiscreteGestureRecognizer<T> : GestureRecognizerTS<T>
	where T : DiscreteGesture, new()
{
	protected DiscreteGestureRecognizer() : base()
	{
	}

	protected override void OnStateChanged(Gesture sender)
	{
		base.OnStateChanged(sender);

		T gesture = sender as T;

		// A discrete gesture raises only one event, on Ended. Started and Failed go unreported.
		if (gesture.State == GestureRecognitionState.Ended)
		{
			RaiseEvent(gesture);
		}
	}
}
