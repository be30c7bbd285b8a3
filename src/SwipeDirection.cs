/// <summary>
/// The direction a BBSwipeRecognizer listens for.
/// </summary>
public enum SwipeDirection
{
	SwipeUp,
	SwipeDown,
	SwipeLeft,
	SwipeRight
}
