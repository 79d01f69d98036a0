/// <summary>
/// A player's team. SendTeam sends it as an int: 1 green, 2 red (PlayerController.SendTeam); a player
/// with no team (0, the default) is hostile to everyone.
/// </summary>
public enum TeamSide {
	none = 0,
	green = 1,
	red = 2
}
