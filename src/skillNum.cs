/// <summary>
/// Skill slot index (ForwardBullet is skill 3: hit sound "S","3").
/// </summary>
public enum skillNum {
	skill3 = 3
}
