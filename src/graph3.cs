/// <summary>
/// Index of the hero id in PlayerController.PlayerInfo (PlayerInfo[0] everywhere else).
/// </summary>
public static class graph3 {
	public const int heroId = 0;
}
