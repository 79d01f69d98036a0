/// <summary>
/// Character table index: cs_17 is character 17 (CharacterSkillController).
/// </summary>
public enum mgd_type {
	cs_17 = 17
}
