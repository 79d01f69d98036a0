/// <summary>
/// Status index of life steal (status[6] / 100 after a hit, as everywhere else).
/// </summary>
public enum status {
	heal = 6
}
