/// <summary>
/// Status indexes: 1 attack damage (cur_d reads status[1]), 6 life steal (status[6] / 100 after a hit).
/// </summary>
public enum statusStruct {
	dps = 1,
	onHp = 6
}
