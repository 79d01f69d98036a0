/// <summary>
/// PlayerController.state values (an int): 0 idle, 2 attack, 10-13 skill 0-3, as the other controllers write them.
/// </summary>
public static class st_type {
	public const int state_idle = 0;
	public const int state_attack = 2;
	public const int state_skill = 10;
	public const int state_skill_1 = 11;
	public const int state_skill_3 = 13;
}
