/// <summary>
/// A helper class for implementing continous gesture recognizers
/// </summary>
public abstract class ContinuousGestureRecognizer<T> : GestureRecognizerTS<T>
	where T : ContinuousGesture, new()
{
	protected ContinuousGestureRecognizer() : base()
	{
	}

	protected override void Reset(T gesture)
	{
		base.Reset(gesture);
	}

	protected override void OnStateChanged(Gesture sender)
	{
		// The base handling runs first; after it, listeners are notified for Started, for Ended
		// and for some failures, and any other state raises nothing.
		base.OnStateChanged(sender);

		T gesture = sender as T;
		switch (gesture.State)
		{
			case GestureRecognitionState.Started:
			{
				RaiseEvent(gesture);
				break;
			}
			case GestureRecognitionState.Ended:
			{
				RaiseEvent(gesture);
				break;
			}
			case GestureRecognitionState.Failed:
			{
				// A failure raises the event only when the state just before Failed was not Ready,
				// so a gesture failing straight from Ready stays silent.
				if (gesture.PreviousState != GestureRecognitionState.Ready)
				{
					RaiseEvent(gesture);
				}
				break;
			}
		}
	}
}
