/// <summary>
/// MobController.state values (an int, like the reset `state = 0`).
/// </summary>
public static class m_state {
	public const int none = 0;
}
