/// <summary>
/// Has only a constructor, and that constructor takes no arguments and does nothing.
/// </summary>
public class StoreManager {
	public StoreManager() { }
}
