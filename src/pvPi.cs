/// <summary>
/// Index of the hero id in PlayerController.PlayerInfo (PlayerInfo[0] everywhere else).
/// </summary>
public enum pvPi {
	idx = 0
}
