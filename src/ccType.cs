/// <summary>
/// Crowd-control kinds. SendccFunc sends (int)type, and Sendcc handles value1 = type_N + 1:
/// type_0 push (1), type_1 airborne (2), type_2 silence (3), type_3 pull (4), type_4 stun (5),
/// type_5 charm (6), type_6 skill push "angle/side/..." (7), type_7 skill pull (8), type_8 slow (9),
/// type_10 blind (11), type_11 timed slow "time/percent" (12).
/// </summary>
public enum ccType {
	type_0 = 1,
	type_1 = 2,
	type_2 = 3,
	type_3 = 4,
	type_4 = 5,
	type_5 = 6,
	type_6 = 7,
	type_7 = 8,
	type_8 = 9,
	type_10 = 11,
	type_11 = 12
}
