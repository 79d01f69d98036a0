/// <summary>
/// Index of a status's current value (status[i].value[0]).
/// </summary>
public static class graph5 {
	public const int value = 0;
}
