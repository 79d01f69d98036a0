/// <summary>
/// The room's phase. ReadyState is the starting value (nothing assigns it), like the room property
/// "State" that is "0" until the battle starts and "1" after (GameManager).
/// </summary>
public enum roomState {
	ReadyState = 0,
	Playing = 1,
	End = 2,
	Wait = 3,
	joining = 4
}
