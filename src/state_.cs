/// <summary>
/// PlayerController.state values (an int): 0 idle, 2 attack, 10-13 skill 0-3, as the other controllers write them.
/// </summary>
public static class state_ {
	public const int NON = 0;
	public const int ATTACK = 2;
	public const int SKILL_0 = 10;
	public const int SKILL_1 = 11;
	public const int SKILL_2 = 12;
	public const int SKILL_3 = 13;
}
