// The host's part of Unity for this game: builds the intro scene and scene "Game (2)" with the game's own
// components, gives inspector fields blank placeholders, registers the character prefabs, and runs frames.
// Scenes and art are not written: every inspector field gets a blank object of its type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class GameScene
{
	// The scene's manager objects, each with its component (the game's GetInst() singletons and screens).
	public static readonly Type[] Managers = {
		typeof(TableManager), typeof(DataConverter), typeof(UiManager), typeof(msg_mg), typeof(loading), typeof(channel),
		typeof(GameManager), typeof(LoginScreen), typeof(key), typeof(it), typeof(iv), typeof(kl), typeof(clan), typeof(board),
		typeof(profile), typeof(piv), typeof(pr), typeof(rCraft), typeof(bm), typeof(ms), typeof(ranking), typeof(roomlist),
		typeof(rl), typeof(menu), typeof(noticeManager), typeof(search_player), typeof(attend), typeof(review), typeof(rTime),
		typeof(account), typeof(history), typeof(swad), typeof(entry), typeof(fps), typeof(mp),
		typeof(CameraController), typeof(UIJoystick), typeof(mg_gate), typeof(ReportManager), typeof(Friend), typeof(ch_mg), typeof(adpop),
	};

	// Each character number's controller (the p_N class).
	public static readonly Type[] Controllers = {
		typeof(p_0), typeof(PlayerSkillController), typeof(PlayerSkillController3), typeof(PlayerSkills5), typeof(PlayerSkills6),
		typeof(p_5), typeof(PlayerSkills7), typeof(PlayerSkills8), typeof(PlayerCombat), typeof(PlayerSkills9), typeof(SkillController),
		typeof(SkillController2), typeof(PlayerSkills), typeof(SkillController3), typeof(PlayerSkillController2),
		typeof(Character15Controller), typeof(CharacterSkills), typeof(CharacterSkillController), typeof(SkillController4),
		typeof(PlayerSkills2), typeof(SkillController5), typeof(SkillController6), typeof(CharacterSkills2), typeof(SkillController7),
		typeof(PlayerSkills3), typeof(PlayerSkills4),
	};

	// Single inspector fields that the game's code assigns itself: the scene leaves them empty.
	static readonly HashSet<string> SetByCode = new HashSet<string>(("CharmTarget anim anim2 bar_hp controller doorTemp frontDoor " +
		"hitPosition obj player positionSprite rigid rootObj s0Target skin target view").Split(' '));

	// Arrays are given this many blank elements, or the length the code needs ("Class.field").
	const int ArrayLength = 16;
	static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int> {
		{ "GameManager.baseSound", 18 }, { "GameManager.battleSound", 25 }, { "GameManager.effectChar", 26 }, { "GameManager.effectObject", 26 },
		{ "GameManager.addParticle", 48 }, { "GameManager.addPool", 48 }, { "GameManager.tColor", 7 }, { "pr.label", 10 },
		{ "clan.memberList", 35 },
	};

	// Panels that the scene starts with hidden.
	static readonly HashSet<string> Hidden = new HashSet<string> { "UiManager.lobbyObj", "LoginScreen.obj[1]" };

	// Inspector objects that the code instantiates or looks components up on: the components they carry, by "Class.field".
	static readonly Dictionary<string, Type[]> Carries = new Dictionary<string, Type[]> {
		{ "rl.rlObj", new[] { typeof(rl_l) } }, { "bm.listObj", new[] { typeof(bm_list) } }, { "piv.listObj", new[] { typeof(pivList) } },
		{ "clan.memberObj", new[] { typeof(clan_member_list) } }, { "ch_list.sprite", new[] { typeof(UISprite), typeof(UIEventTrigger) } },
		{ "GameManager.rew_list", new[] { typeof(rew_list), typeof(UISprite) } },
	};

	public static readonly Dictionary<Type, Component> Scene = new Dictionary<Type, Component>();

	// Starts the game as Unity would: the intro scene first, which loads "Game (2)".
	public static void Start(string serverBase, string prefsFolder)
	{
		Engine.Reset();
		Engine.PrefsFolder = prefsFolder;
		TableManager.server = serverBase;
		Engine.RegisterScene("Game (2)", BuildGame);
		GameObject intro = new GameObject("intro");
		intro.SetActive(false);
		introScript script = intro.AddComponent<introScript>();
		Fill(script, intro.transform, 0);
		intro.SetActive(true);
	}

	static void BuildGame()
	{
		Scene.Clear();
		new GameObject("UI Root");
		new GameObject("UserInfo").AddComponent<UnityEngine.Advertisements.UserInfoStandIn>();
		List<GameObject> objects = new List<GameObject>();
		foreach (Type type in Managers) {
			GameObject go = new GameObject(type.Name);
			go.SetActive(false);
			Scene[type] = go.AddComponent(type);
			objects.Add(go);
		}
		((GameManager)Scene[typeof(GameManager)]).chObj = CharacterPrefabs();
		foreach (KeyValuePair<Type, Component> entry in Scene)
			Fill(entry.Value, entry.Value.transform, 0);
		foreach (string name in Hidden)
			Object(name).SetActive(false);
		foreach (GameObject go in objects)
			go.SetActive(true);
	}

	// One prefab for each character: PhotonView, PlayerController, p_sync and that character's controller.
	static GameObject[] CharacterPrefabs()
	{
		GameObject[] prefabs = new GameObject[Controllers.Length];
		for (int i = 0; i < Controllers.Length; i++) {
			GameObject go = Prefab("ch_" + i, typeof(PhotonView), typeof(PlayerController), typeof(p_sync), Controllers[i]);
			go.tag = "player";
			prefabs[i] = go;
		}
		return prefabs;
	}

	// A prefab asset (not in the scene) carrying these components, their fields filled.
	static GameObject Prefab(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		Engine.RegisterPrefab(name, go);
		foreach (Type type in components)
			Fill(go.AddComponent(type), go.transform, 1);
		return go;
	}

	// Gives each empty inspector field of a component a blank object of its type, as the scene file would.
	public static void Fill(object target, Transform parent, int depth)
	{
		if (depth > 3)
			return;
		foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			if (field.GetValue(target) != null || field.IsInitOnly)
				continue;
			Type type = field.FieldType;
			if (type.IsArray) {
				Type element = type.GetElementType();
				int length = ArrayLengths.TryGetValue(target.GetType().Name + "." + field.Name, out int n) ? n : ArrayLength;
				Array array = Array.CreateInstance(element, length);
				for (int i = 0; i < length; i++)
					array.SetValue(Blank(element, field.Name + "[" + i + "]", parent, depth, Carried(target, field)), i);
				field.SetValue(target, array);
			} else if (type == typeof(string)) {
				field.SetValue(target, string.Empty);
			} else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				field.SetValue(target, Activator.CreateInstance(type));
			} else if (!SetByCode.Contains(field.Name)) {
				field.SetValue(target, Blank(type, field.Name, parent, depth, Carried(target, field)));
			}
		}
	}

	// A blank object for one field: a scene manager is linked, engine objects are made empty, plain serialized classes filled.
	static Type[] Carried(object target, FieldInfo field)
	{
		Carries.TryGetValue(target.GetType().Name + "." + field.Name, out Type[] types);
		return types;
	}

	static object Blank(Type type, string name, Transform parent, int depth, Type[] carries)
	{
		if (Scene.TryGetValue(type, out Component manager))
			return manager;
		if (carries != null) {
			GameObject carrier = type == typeof(GameObject) ? Prefab(parent.name + "." + name, carries) : Child(name, parent);
			if (type != typeof(GameObject))
				foreach (Type t in carries)
					Fill(carrier.GetComponent(t) ?? carrier.AddComponent(t), carrier.transform, depth + 1);
			return type == typeof(GameObject) ? carrier : (object)carrier.GetComponent(type);
		}
		if (type == typeof(GameObject))
			return Child(name, parent);
		if (type == typeof(Transform))
			return Child(name, parent).transform;
		if (typeof(Component).IsAssignableFrom(type)) {
			// A single field of one of the game's own components is a reference the code sets; array elements are rows.
			if (type.IsAbstract || type.Assembly != typeof(GameObject).Assembly && !name.EndsWith("]"))
				return null;
			GameObject go = Child(name, parent);
			Component c = go.AddComponent(type);
			Fill(c, go.transform, depth + 1);
			return c;
		}
		if (typeof(UnityEngine.Object).IsAssignableFrom(type)) {
			UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}
		if (type.IsClass && type.IsDefined(typeof(SerializableAttribute)) && type.GetConstructor(Type.EmptyTypes) != null) {
			object value = Activator.CreateInstance(type);
			Fill(value, parent, depth + 1);
			return value;
		}
		return type.IsValueType ? Activator.CreateInstance(type) : null;
	}

	// The scene object of an inspector field, "Class.field" or "Class.field[i]".
	public static GameObject Object(string name)
	{
		string[] parts = name.Split('.');
		Component owner = Scene.Values.First(c => c.GetType().Name == parts[0]);
		string field = parts[1].Split('[')[0];
		object value = owner.GetType().GetField(field).GetValue(owner);
		if (parts[1].EndsWith("]"))
			value = ((Array)value).GetValue(int.Parse(parts[1].Split('[')[1].TrimEnd(']')));
		return value is Component c2 ? c2.gameObject : (GameObject)value;
	}

	static GameObject Child(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}
}
