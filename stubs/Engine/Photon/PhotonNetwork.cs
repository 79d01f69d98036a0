// Stand-in for Photon PUN classic: PhotonNetwork as a local, in-process client and server. Requests (connect, join
// lobby, create/join/leave room) complete at the start of the next frame (Engine.FrameHooks), where the PUN callbacks
// are broadcast to every behaviour, like the real asynchronous client. Room list updates go to the lobby after every
// room change. Each game version (ConnectUsingSettings' argument) has its own rooms, as on Photon's servers.
// Every 0.1 s of game time, views call OnPhotonSerializeView: the owner side writes, and views owned by
// another player read what PhotonStandIn.QueueSerialized queued for them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonNetwork
{
	public static PhotonPlayer player { get; private set; } = new PhotonPlayer("", true);
	public static ConnectionState connectionState { get; private set; }
	public static bool insideLobby { get; private set; }
	public static Room room { get; private set; }

	internal static readonly List<Room> rooms = new List<Room>();
	internal static readonly List<(GameObject go, PhotonPlayer owner)> networkObjects = new List<(GameObject, PhotonPlayer)>();
	internal static readonly Dictionary<PhotonView, object[]> incoming = new Dictionary<PhotonView, object[]>();
	internal static readonly Dictionary<PhotonView, object[]> lastSent = new Dictionary<PhotonView, object[]>();
	static List<Action> pending = new List<Action>();
	static bool listQueued;
	/// <summary>The game version of the last ConnectUsingSettings: only rooms of this version are seen.</summary>
	internal static string gameVersion = "";
	static double nextSerialize;

	public static bool connected { get { return connectionState == ConnectionState.Connected; } }
	public static string playerName { get { return player.name; } set { player.name = value; } }
	/// <summary>
	/// Unlike PUN, where this is the server's clock synchronized across all clients of a room, this
	/// stub returns each process's local game time.
	/// </summary>
	public static double time { get { return Time.time; } }
	public static PhotonPlayer masterClient { get { return room == null ? null : room.master; } }
	public static bool isMasterClient { get { return room != null && room.master == player; } }
	public static PhotonPlayer[] playerList { get { return room == null ? new PhotonPlayer[0] : room.players.ToArray(); } }
	public static int countOfRooms { get { return VersionRooms().Count(); } }
	public static int countOfPlayers
	{
		get { return (connected ? 1 : 0) + VersionRooms().Sum(r => r.players.Count(p => !p.isLocal)); }
	}

	/// <summary>Round-trip time to the server in ms: the server runs in this process, so 0.</summary>
	public static int GetPing()
	{
		return 0;
	}

	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (connectionState != ConnectionState.Disconnected)
		{
			Debug.Log("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + connectionState);
			return false;
		}
		connectionState = ConnectionState.Connecting;
		PhotonNetwork.gameVersion = gameVersion ?? "";
		Later(() =>
		{
			if (connectionState != ConnectionState.Connecting) return;
			connectionState = ConnectionState.Connected;
			Send("OnConnectedToMaster");
			// This stub always enters the lobby after connecting. PUN does that only while
			// PhotonNetwork.autoJoinLobby is true, which is its default, and the stub has no such
			// setting.
			EnterLobby();
		});
		return true;
	}

	public static bool JoinLobby()
	{
		if (!connected || room != null) return false;
		Later(EnterLobby);
		return true;
	}

	static void EnterLobby()
	{
		if (!connected || room != null || insideLobby) return;
		insideLobby = true;
		Send("OnJoinedLobby");
		Send("OnReceivedRoomListUpdate");
	}

	public static void Disconnect()
	{
		if (connectionState == ConnectionState.Disconnected) return;
		if (room != null) ExitRoom();
		insideLobby = false;
		connectionState = ConnectionState.Disconnected;
		Later(() => Send("OnDisconnectedFromPhoton"));
	}

	/// <summary>The rooms listed in the lobby (visible ones), each showing only its lobby properties.</summary>
	public static RoomInfo[] GetRoomList()
	{
		if (!connected) return new RoomInfo[0];
		return VersionRooms().Where(r => r.visible).Select(r => r.Listing()).ToArray();
	}

	public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers, Hashtable customRoomProperties, string[] propsToListInLobby)
	{
		if (!connected || room != null)
		{
			Debug.Log("CreateRoom failed. Client is not on Master Server or not yet ready to call operations.");
			return false;
		}
		Later(() =>
		{
			if (!connected || room != null) return;
			if (roomName == null) roomName = Guid.NewGuid().ToString();
			if (FindRoom(roomName) != null)
			{
				Send("OnPhotonCreateRoomFailed", (object)new object[] { (short)32766, "A game with the specified id already exist." });
				return;
			}
			Room r = new Room(roomName, maxPlayers, isOpen, isVisible, customRoomProperties, propsToListInLobby) { version = gameVersion };
			rooms.Add(r);
			EnterRoom(r);
			Send("OnCreatedRoom");
			Send("OnJoinedRoom");
		});
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		if (!connected || room != null)
		{
			Debug.Log("JoinRoom failed. Client is not on Master Server or not yet ready to call operations.");
			return false;
		}
		Later(() =>
		{
			if (!connected || room != null) return;
			Room r = FindRoom(roomName);
			string error = r == null ? "Game does not exist" : !r.open ? "Game closed" : r.IsFull ? "Game full" : null;
			if (error != null)
			{
				short code = (short)(r == null ? 32758 : !r.open ? 32764 : 32765);
				Send("OnPhotonJoinRoomFailed", (object)new object[] { code, error });
				return;
			}
			EnterRoom(r);
			Send("OnJoinedRoom");
		});
		return true;
	}

	public static bool LeaveRoom()
	{
		if (room == null)
		{
			Debug.Log("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one.");
			return false;
		}
		Later(() =>
		{
			if (room == null) return;
			ExitRoom();
			Send("OnLeftRoom");
			EnterLobby();
		});
		return true;
	}

	/// <summary>Clones Resources.Load(prefabName) owned by the local player; every PhotonView on it gets a new viewID.</summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		if (room == null)
		{
			Debug.Log("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room.");
			return null;
		}
		// The group argument is ignored here. In PUN it sets the interest group that the new
		// object's network messages are sent to.
		return Spawn(player, prefabName, position, rotation);
	}

	internal static GameObject Spawn(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
	{
		GameObject prefab = Resources.Load(prefabName) as GameObject;
		List<PhotonView> views = prefab == null ? new List<PhotonView>() : ViewsIn(prefab);
		if (views.Count == 0)
		{
			Debug.Log("PhotonNetwork.Instantiate() can only instantiate objects with a PhotonView component. This prefab does not have one: " + prefabName);
			return null;
		}
		int[] ids = views.Select(v => owner.ID * 1000 + ++owner.viewCount).ToArray();
		// As PUN does: the ids are set on the prefab while cloning, so Awake/OnEnable of the clone see them.
		int[] oldIds = views.Select(v => v.viewID).ToArray(), oldOwners = views.Select(v => v.ownerId).ToArray();
		for (int i = 0; i < views.Count; i++) { views[i].viewID = ids[i]; views[i].ownerId = owner.ID; }
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
		for (int i = 0; i < views.Count; i++) { views[i].viewID = oldIds[i]; views[i].ownerId = oldOwners[i]; }
		List<PhotonView> cloned = ViewsIn(go);
		for (int i = 0; i < cloned.Count && i < ids.Length; i++) { cloned[i].viewID = ids[i]; cloned[i].ownerId = owner.ID; }
		networkObjects.Add((go, owner));
		return go;
	}

	static List<PhotonView> ViewsIn(GameObject go)
	{
		List<PhotonView> list = new List<PhotonView>(go.GetComponents<PhotonView>());
		for (int i = 0; i < go.transform.childCount; i++) list.AddRange(ViewsIn(go.transform.GetChild(i).gameObject));
		return list;
	}

	internal static IEnumerable<UnityEngine.MonoBehaviour> ComponentsOf(GameObject go)
	{
		return go.GetComponents<UnityEngine.MonoBehaviour>();
	}

	static int nextSceneViewID;

	/// <summary>Scene view ids 1..999 as the PUN editor hands them out, in the order the views awake.</summary>
	internal static int NextSceneViewID()
	{
		return ++nextSceneViewID;
	}

	internal static PhotonPlayer FindPlayer(int id)
	{
		return room == null ? null : room.players.Find(p => p.ID == id);
	}

	internal static Room FindRoom(string name)
	{
		return VersionRooms().FirstOrDefault(r => r.name == name);
	}

	static IEnumerable<Room> VersionRooms()
	{
		return rooms.Where(r => r.version == null || r.version == gameVersion);
	}

	static void EnterRoom(Room r)
	{
		insideLobby = false;
		r.AddPlayer(player);
		room = r;
	}

	static void ExitRoom()
	{
		DestroyObjectsOf(null);
		Room r = room;
		room = null;
		r.RemovePlayer(player);
		player.ID = -1;
		if (r.players.Count == 0) rooms.Remove(r);
		RoomsChanged();
	}

	/// <summary>Destroys the network-instantiated objects of that owner (all of them for null), as PUN cleans up.</summary>
	internal static void DestroyObjectsOf(PhotonPlayer owner)
	{
		foreach (var entry in networkObjects.Where(e => owner == null || e.owner == owner).ToList())
		{
			if (entry.go != null) UnityEngine.Object.Destroy(entry.go);
			networkObjects.Remove(entry);
		}
	}

	internal static void RoomsChanged()
	{
		if (!insideLobby || listQueued) return;
		listQueued = true;
		Later(() =>
		{
			listQueued = false;
			if (insideLobby) Send("OnReceivedRoomListUpdate");
		});
	}

	internal static void Later(Action action)
	{
		pending.Add(action);
	}

	internal static void Send(string callback, params object[] args)
	{
		Engine.Broadcast(callback, args);
	}

	/// <summary>Frame start: runs the requests and callbacks queued last frame, then the serialization tick.</summary>
	static void FrameHook()
	{
		List<Action> now = pending;
		pending = new List<Action>();
		foreach (Action a in now) a();
		if (room == null || Time.time + 1e-4 < nextSerialize) return;
		nextSerialize = Time.time + 0.1;
		foreach (PhotonView view in Engine.Behaviours().OfType<PhotonView>().ToList())
		{
			if (view == null || view.gameObject == null) continue;
			List<(UnityEngine.MonoBehaviour, MethodInfo)> targets = new List<(UnityEngine.MonoBehaviour, MethodInfo)>();
			foreach (UnityEngine.MonoBehaviour c in ComponentsOf(view.gameObject))
			{
				MethodInfo m = SerializeMethod(c.GetType());
				if (m != null) targets.Add((c, m));
			}
			if (targets.Count == 0) continue;
			PhotonStream stream;
			object[] values;
			if (view.isMine) stream = new PhotonStream(true, null);
			else if (incoming.TryGetValue(view, out values)) { incoming.Remove(view); stream = new PhotonStream(false, values); }
			else continue;
			PhotonMessageInfo info = new PhotonMessageInfo(view.isMine ? player : view.owner);
			foreach (var (c, m) in targets)
			{
				try { m.Invoke(c, new object[] { stream, info }); }
				catch (TargetInvocationException e) { Debug.Log(e.InnerException.ToString()); }
			}
			if (stream.isWriting) lastSent[view] = stream.ToArray();
		}
	}

	static readonly Dictionary<Type, MethodInfo> serializeCache = new Dictionary<Type, MethodInfo>();

	static MethodInfo SerializeMethod(Type type)
	{
		MethodInfo found;
		if (serializeCache.TryGetValue(type, out found)) return found;
		for (Type t = type; t != null && found == null; t = t.BaseType)
			found = t.GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
				null, new[] { typeof(PhotonStream), typeof(PhotonMessageInfo) }, null);
		serializeCache[type] = found;
		return found;
	}

	internal static void Reset()
	{
		player = new PhotonPlayer("", true);
		connectionState = ConnectionState.Disconnected;
		insideLobby = false;
		room = null;
		rooms.Clear();
		networkObjects.Clear();
		incoming.Clear();
		lastSent.Clear();
		pending.Clear();
		listQueued = false;
		nextSerialize = 0;
		gameVersion = "";
		nextSceneViewID = 0;
	}

#pragma warning disable CA2255 // registers the stand-in's hooks with the engine host when the assembly loads
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void Register()
	{
		Engine.ResetHooks.Add(Reset);
		Engine.FrameHooks.Add(FrameHook);
	}
}
