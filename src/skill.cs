/// <summary>
/// Skill slot indexes into the sv columns and sManager.
/// </summary>
public enum skill {
	sv0 = 0,
	sv1 = 1,
	sv3 = 3
}
