/// <summary>
/// Holds a single public flag, registered, which starts false.
/// </summary>
public class NotificationManager {
	public bool registered = false;
}
