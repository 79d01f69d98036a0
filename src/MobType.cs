/// <summary>
/// A monster's kind (MobController.mType): type_1 and type_2 give the killer's team buff 20 and 21.
/// </summary>
public enum MobType {
	type_0,
	type_1,
	type_2
}
