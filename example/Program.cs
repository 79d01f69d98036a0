// The start: runs the game headless with the web server stand-in, driven by typed lines.
//   LoginScreen.btn_lg                 press a button (calls that public method; an argument may follow: ranking.tabManager 1,
//                                      or a scene object the button passes: clan.btn_clan_study_donate_0 clan.studyList[0].input[0])
//   LoginScreen.lgInput[0] = alice     type into an input (or set a label / text field)
//   key Q                              press a key for one frame (Q W E R A S, UpArrow ...)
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
		if (words[0] == "wait") {
			Engine.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
		} else if (words[0] == "key") {
			KeyCode code = (KeyCode)Enum.Parse(typeof(KeyCode), words[1].Trim());
			Input.SetKey(code, true);
			Engine.Step();
			Input.SetKey(code, false);
		} else if (line.Contains("=")) {
			int eq = line.IndexOf('=');
			Type(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim());
		} else {
			Press(words[0], words.Length > 1 ? words[1].Trim() : null);
		}
	}

	// A button press: the public method of the component, as an NGUI button would call it.
	public static void Press(string target, string argument)
	{
		int dot = target.LastIndexOf('.');
		Component component = Find(target.Substring(0, dot));
		MethodInfo method = component.GetType().GetMethods().First(m => m.Name == target.Substring(dot + 1)
			&& m.GetParameters().Length == (argument == null ? 0 : 1));
		Type parameter = argument == null ? null : method.GetParameters()[0].ParameterType;
		object[] values = argument == null ? new object[0]
			: typeof(UnityEngine.Object).IsAssignableFrom(parameter) ? new object[] { SceneObject(argument, parameter) }
			: new[] { Convert.ChangeType(argument, parameter, System.Globalization.CultureInfo.InvariantCulture) };
		method.Invoke(component, values);
	}

	// A button that passes a scene object ("Class.field[i]"), as an NGUI button set up in the scene would.
	static object SceneObject(string path, Type type)
	{
		GameObject go = GameScene.Object(path);
		return type == typeof(GameObject) ? go : (object)go.GetComponent(type);
	}

	// Typing into an input field (or setting a label's or a string field's text).
	public static void Type(string target, string text)
	{
		int dot = target.IndexOf('.');
		Component component = Find(target.Substring(0, dot));
		string member = target.Substring(dot + 1);
		int index = -1;
		if (member.EndsWith("]")) {
			index = int.Parse(member.Substring(member.IndexOf('[') + 1).TrimEnd(']'));
			member = member.Substring(0, member.IndexOf('['));
		}
		FieldInfo field = component.GetType().GetField(member);
		object value = field.GetValue(component);
		if (index >= 0)
			value = ((Array)value).GetValue(index);
		if (value is UIInput input)
			input.value = text;
		else if (value is UILabel label)
			label.text = text;
		else
			field.SetValue(component, text);
	}

	static Component Find(string typeName)
	{
		foreach (Component c in GameScene.Scene.Values)
			if (c.GetType().Name == typeName)
				return c;
		foreach (MonoBehaviour b in Engine.Behaviours())
			if (b.GetType().Name == typeName)
				return b;
		throw new ArgumentException("no " + typeName + " in the scene");
	}

	// The screens whose showing or hiding is printed, by their inspector field.
	static readonly string[] Screens = { "LoginScreen.obj[0]", "LoginScreen.obj[1]", "UiManager.lobbyObj" };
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
	}

	static string ObjectPath(Transform t)
	{
		if ((object)t == null)
			return "";
		return (object)t.parent == null ? t.name : ObjectPath(t.parent) + "/" + t.name;
	}
}
