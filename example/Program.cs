// The start: runs the game headless with the web server stand-in, driven by typed lines.
//   LoginScreen.btn_lg                 press a button (calls that public method; an argument may follow: ranking.tabManager 1,
//                                      or a scene object the button passes: clan.btn_clan_study_donate_0 clan.studyList[0].input[0])
//   LoginScreen.lgInput[0] = alice     type into an input (or set a label / text field); a path of fields: clan.studyList[0].input[0] = 30
//   ms_list[1].btn_buy                 a row of a list: the N-th active component of that class, in the order the list shows them
//   key Q                              press a key for one frame (Q W E R A S, UpArrow ...); key UpArrow 2 holds it 2 seconds
//   click 900 360                      the left mouse button held for one frame at that screen point, over the bare UI root
//   join bob 5                         another client joins the room with champion 5, one unit in front of the local character
//   leave bob                          that client leaves the room
//   wait 2                             let 2 seconds of game time pass
//   quit
// After each line the labels that changed are printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		string server = args.Length > 1 && args[0] == "--server" ? args[1] : null;
		GameServer.Server stand = null;
		if (server == null) {
			stand = new GameServer.Server();
			stand.Start(0);
			server = stand.BaseUrl;
		}
		GameScene.Start(server, Path.Combine(Path.GetTempPath(), "game-prefs"));
		Engine.Run(3f);
		PrintChanges(Console.Out);
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
			if (line.Trim().Length == 0)
				continue;
			Console.WriteLine("> " + line);
			try {
				Do(line.Trim());
			} catch (Exception e) {
				Console.WriteLine("! " + (e.InnerException ?? e).Message);
			}
			Engine.Run(0.5f);
			PrintChanges(Console.Out);
		}
		if (stand != null)
			stand.Stop();
	}

	// Carries out one typed line.
	public static void Do(string line)
	{
		string[] words = line.Split(new[] { ' ' }, 2);
		string[] args = words.Length > 1 ? words[1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
		if (words[0] == "wait") {
			Engine.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
		} else if (words[0] == "key") {
			KeyCode code = (KeyCode)Enum.Parse(typeof(KeyCode), args[0]);
			Input.SetKey(code, true);
			if (args.Length > 1)
				Engine.Run(float.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture));
			else
				Engine.Step();
			Input.SetKey(code, false);
		} else if (words[0] == "click") {
			Vector3 point = new Vector3(float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture), 0);
			UICamera.hoveredObject = GameObject.Find("UI Root");
			Input.SetMouse(0, true, point);
			Engine.Step();
			Input.SetMouse(0, false, point);
		} else if (words[0] == "join") {
			Join(args[0], int.Parse(args[1]));
		} else if (words[0] == "leave") {
			PhotonStandIn.RemovePlayer(PhotonNetwork.playerList.First(p => p.name == args[0]));
		} else if (line.Contains("=")) {
			int eq = line.IndexOf('=');
			Type(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim());
		} else {
			Press(words[0], words.Length > 1 ? words[1].Trim() : null);
		}
	}

	// Another client joins the local player's room with that champion: its character one unit in front of the local one, and
	// what its own client sends when the character spawns (PlayerController.initi): skin 0, HP of level 1 (current, max,
	// items, runes), LP 0; it streams the character's state, the animator value some characters add (p_sync), position and yaw.
	public static void Join(string name, int champion)
	{
		DataConverter d = DataConverter.GetInst();
		PhotonPlayer other = PhotonStandIn.AddPlayer(name);
		Transform me = GameManager.GetInst().player.transform;
		PlayerController pc = PhotonStandIn.InstantiateFor(other, GameManager.GetInst().chObj[champion].name, me.position + me.forward, Quaternion.identity).GetComponent<PlayerController>();
		PhotonStandIn.RpcFrom(other, pc.view, "SendSkin", d.e("0"));
		bool count = new[] { 10, 11, 13, 15, 18, 22, 23, 24, 25 }.Contains(champion);
		PhotonStandIn.QueueSerialized(pc.view, count ? new object[] { 0, 0f, me.position + me.forward, 0f } : new object[] { 0, me.position + me.forward, 0f });
		Engine.Step();
		string hp = d.d_string(TableManager.GetInst().liList[0].bs[0]);
		PhotonStandIn.RpcFrom(other, pc.view, "Sendi0", d.e(hp) + d.unit[0] + d.e(hp) + d.unit[0] + d.e("0") + d.unit[0] + d.e("0"));
		PhotonStandIn.RpcFrom(other, pc.view, "SendLP", d.e("0"));
	}

	// A button press: the public method of the component, as an NGUI button would call it.
	public static void Press(string target, string argument)
	{
		int dot = target.LastIndexOf('.');
		object owner = Resolve(target.Substring(0, dot));
		MethodInfo method = owner.GetType().GetMethods().First(m => m.Name == target.Substring(dot + 1)
			&& m.GetParameters().Length == (argument == null ? 0 : 1));
		Type parameter = argument == null ? null : method.GetParameters()[0].ParameterType;
		object[] values = argument == null ? new object[0]
			: typeof(UnityEngine.Object).IsAssignableFrom(parameter) ? new object[] { SceneObject(argument, parameter) }
			: new[] { Convert.ChangeType(argument, parameter, System.Globalization.CultureInfo.InvariantCulture) };
		method.Invoke(owner, values);
	}

	// A button that passes a scene object ("Class.field[i]"), as an NGUI button set up in the scene would.
	static object SceneObject(string path, Type type)
	{
		GameObject go = GameScene.Object(path);
		return type == typeof(GameObject) ? go : (object)go.GetComponent(type);
	}

	// Typing into an input field (or setting a label's or a string field's text): "Class.field", "Class[N].field[i]",
	// "clan.studyList[0].input[0]".
	public static void Type(string target, string text)
	{
		int dot = target.LastIndexOf('.');
		object owner = Resolve(target.Substring(0, dot));
		string member = target.Substring(dot + 1);
		FieldInfo field = owner.GetType().GetField(member.Split('[')[0]);
		object value = GameScene.Member(owner, member);
		if (value is UIInput input)
			input.value = text;
		else if (value is UILabel label)
			label.text = text;
		else
			field.SetValue(owner, text);
	}

	// The object a path names: a component ("Class", or "Class[N]"), then its fields, each maybe indexed.
	static object Resolve(string path)
	{
		string[] parts = path.Split('.');
		object value = Find(parts[0]);
		for (int i = 1; i < parts.Length; i++)
			value = GameScene.Member(value, parts[i]);
		return value;
	}

	// "Class": the scene's component of that class; "Class[N]": the N-th active one, in the order its list shows the rows
	// (top to bottom, left to right; rows at one spot in the order they were made).
	static Component Find(string typeName)
	{
		if (typeName.EndsWith("]")) {
			string name = typeName.Split('[')[0];
			return Engine.Behaviours().Where(b => b.GetType().Name == name)
				.OrderByDescending(b => b.transform.position.y).ThenBy(b => b.transform.position.x).ElementAt(GameScene.Index(typeName));
		}
		foreach (Component c in GameScene.Scene.Values)
			if (c.GetType().Name == typeName)
				return c;
		foreach (MonoBehaviour b in Engine.Behaviours())
			if (b.GetType().Name == typeName)
				return b;
		throw new ArgumentException("no " + typeName + " in the scene");
	}

	// The screens whose showing or hiding is printed, by their inspector field: login, sign-up, lobby, and the match result
	// window with its win and loss banners.
	static readonly string[] Screens = { "LoginScreen.obj[0]", "LoginScreen.obj[1]", "UiManager.lobbyObj", "ReportManager.obj[0]",
		"ReportManager.obj[1]", "ReportManager.obj[2]" };
	static readonly Dictionary<string, bool> shown = new Dictionary<string, bool>();

	// Prints each screen shown or hidden and each label whose text changed since the last call, as "object: text".
	public static void PrintChanges(TextWriter output)
	{
		foreach (string screen in Screens) {
			GameObject go = GameScene.Scene.Count == 0 ? null : GameScene.Object(screen);
			bool now = go != null && go.activeInHierarchy;
			if (shown.TryGetValue(screen, out bool before) && before != now || !shown.ContainsKey(screen) && now)
				output.WriteLine("  [" + screen + (now ? " shown]" : " hidden]"));
			shown[screen] = now;
		}
		foreach ((UILabel label, string text) in UILabel.TakeChanges())
			output.WriteLine("  " + ObjectPath(label.transform) + ": " + text);
		if (GameScene.Scene.Count > 0) {
			Spot(output, "character", GameManager.GetInst().player);
			Spot(output, "ground marker", GameScene.Scene[typeof(mp)].gameObject);
		}
		// The HP bars over the characters and mobs show no label: their HP is printed when it changes, "[bob HP 550]".
		foreach (MonoBehaviour b in Engine.Behaviours()) {
			string name, now;
			if (b is PlayerController p && p.view.owner != null)
				(name, now) = (p.view.owner.name, p.status[0].value[0]);
			else if (b is MobController m)
				(name, now) = (m.mName, m.status[0].value[0]);
			else
				continue;
			if (hp.TryGetValue(b, out string before) && before != now)
				output.WriteLine("  [" + name + " HP " + DataConverter.GetInst().d_float(now).ToString("#0") + "]");
			hp[b] = now;
		}
	}

	static readonly Dictionary<MonoBehaviour, string> hp = new Dictionary<MonoBehaviour, string>();

	// Where the player's character and the ground marker (mp) stand, when first seen or moved: "[character at 13.1, -8.8]".
	static void Spot(TextWriter output, string name, GameObject go)
	{
		if (go == null)
			return;
		Vector3 now = go.transform.position;
		if (!spots.TryGetValue(name, out Vector3 before) || Vector3.Distance(before, now) > 0.01f)
			output.WriteLine("  [" + name + " at " + now.x.ToString("0.0") + ", " + now.z.ToString("0.0") + "]");
		spots[name] = now;
	}

	static readonly Dictionary<string, Vector3> spots = new Dictionary<string, Vector3>();

	static string ObjectPath(Transform t)
	{
		if ((object)t == null)
			return "";
		return (object)t.parent == null ? t.name : ObjectPath(t.parent) + "/" + t.name;
	}
}
