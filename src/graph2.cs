/// <summary>
/// Index of the life-steal status (status[6], as the other bullets read it).
/// </summary>
public static class graph2 {
	public const int _bs = 6;
}
