/// <summary>
/// Column index of PlayerSkillController's skill-3 damage-reduction value: skill 3 reads its other
/// values from column 3 (sv0[3], sv1[3]), as p_0's skill 2 reads its type_dr value from sv1[2].
/// </summary>
public enum passive {
	value0 = 3
}
