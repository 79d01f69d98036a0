/// <summary>
/// Buff kinds held in PlayerController.bfList. SendMBuff sends monster buffs as ints: 20 shows
/// bf_effect.pObj[0] (type_m_0) and 21 shows pObj[1] (type_m_1).
/// </summary>
public enum bf_type {
	TimedBuff,
	AttackSpeedBuff,
	type_hide,
	type_hp_0,
	type_dr,
	type_ai,
	type_c3_s0,
	type_c5_s1,
	type_c5_s3,
	type_c9_s2,
	type_c9_s3,
	type_c11_s2,
	type_c15_s3,
	type_c17_s1,
	type_c17_s3,
	type_m_0 = 20,
	type_m_1 = 21
}
