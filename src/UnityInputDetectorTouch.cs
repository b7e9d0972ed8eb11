/// <summary>
/// One touch, as UnityInputDetectorBehaviour hands it to its listeners.
/// </summary>
public class UnityInputDetectorTouch {
	public UnityInputDetectorBehaviour source;
}
