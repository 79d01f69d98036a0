/// <summary>
/// PlayerSkillController2's pools: HomingBullet3 comes from pool[0] and ForwardBullet from pool[4].
/// </summary>
public enum bulletMode {
	bullet1 = 0,
	bullet3 = 4
}
