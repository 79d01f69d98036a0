/// <summary>
/// Status indexes: 1 attack damage (skill damage adds status[1] * value %), 6 life steal (status[6] / 100 after a hit).
/// </summary>
public enum statNum {
	ap_dmg = 1,
	recovery_ability = 6
}
