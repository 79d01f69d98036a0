using System.Text.RegularExpressions;

/// <summary>
/// A character's skill row as the effect scripts written for this build read it (the game's own
/// scripts repeat these steps inline).
/// </summary>
public static class SkillRow {
	/// <summary>
	/// A skill table cell holds one value per skill level separated by commas, picked by the 1-based
	/// level in sManager[index], or one value for every level.
	/// </summary>
	public static float Value(string cell, int index) {
		string[] list = Regex.Split(DataConverter.GetInst().d_string(cell), ",");
		if(list.GetLength(0) > 1) {
			return System.Convert.ToSingle(list[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
		}
		return System.Convert.ToSingle(list[0]);
	}

	/// <summary>
	/// Skill damage: sv0[index] plus status[1] times sv1[index] percent (20 + 150 * 40 * 0.01 = 80).
	/// </summary>
	public static string Damage(PlayerController caster, int index) {
		TableManager.ciInfo row = TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])];
		float value0 = Value(row.sv0[index], index);
		float value1 = Value(row.sv1[index], index);
		return DataConverter.GetInst().e(value0 + DataConverter.GetInst().d_float(caster.status[1].value[0]) * value1 * 0.01f);
	}

	/// <summary>
	/// Heals the caster by status[6] percent of what a hit dealt; an empty result means no damage was
	/// dealt, so nothing is healed.
	/// </summary>
	public static void Heal(PlayerController caster, string dealt) {
		if(dealt.Length > 0) {
			float value = DataConverter.GetInst().d_float(dealt) * DataConverter.GetInst().d_float(caster.status[6].value[0]) / 100f;
			if(value > 0) {
				caster.SendHealFunc(caster.view.viewID, DataConverter.GetInst().e(value));
			}
		}
	}
}
