// Stand-in for Photon PUN classic (1.x): the small value types of the client library (Hashtable, PhotonPlayer,
// RoomInfo/Room, PhotonStream, PhotonMessageInfo, PunRPC, enums, Photon.MonoBehaviour, GameObjectExtensions).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ExitGames.Client.Photon
{
	/// <summary>Photon's Hashtable: a Dictionary whose indexer gives null for a missing key.</summary>
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { object v; return TryGetValue(key, out v) ? v : null; }
			set { base[key] = value; }
		}
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting, InitializingApplication }

public static class GameObjectExtensions
{
	public static bool GetActive(this GameObject target)
	{
		return target.activeInHierarchy;
	}
}

public class PhotonPlayer
{
	public string name;
	/// <summary>Actor number in the current room; -1 outside a room.</summary>
	public int ID = -1;
	public readonly bool isLocal;
	internal int viewCount;

	internal PhotonPlayer(string name, bool isLocal)
	{
		this.name = name;
		this.isLocal = isLocal;
	}

	public bool isMasterClient { get { return PhotonNetwork.masterClient == this; } }

	public override string ToString()
	{
		return "#" + ID + " '" + name + "'";
	}
}

public struct PhotonMessageInfo
{
	public readonly PhotonPlayer sender;

	public PhotonMessageInfo(PhotonPlayer sender)
	{
		this.sender = sender;
	}
}

/// <summary>A room as listed in the lobby: a copy showing only the properties named for the lobby.</summary>
public class RoomInfo
{
	internal int maxPlayersField;
	internal bool openField = true;
	internal bool visibleField = true;
	internal ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable();

	public string name { get; internal set; }
	public int playerCount { get; internal set; }
	public int maxPlayers { get { return maxPlayersField; } }
	public bool open { get { return openField; } }
	public bool visible { get { return visibleField; } }
	public ExitGames.Client.Photon.Hashtable customProperties { get { return props; } }
}

/// <summary>A room on the stand-in server; PhotonNetwork.room is the one the local player is in.</summary>
public class Room : RoomInfo
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal string[] lobbyProps;
	internal int nextActor = 1;
	internal PhotonPlayer master;
	/// <summary>The game version the room belongs to; null = every version (rooms added by tests).</summary>
	internal string version;

	internal Room(string name, int maxPlayers, bool open, bool visible, ExitGames.Client.Photon.Hashtable props, string[] lobbyProps)
	{
		this.name = name;
		maxPlayersField = maxPlayers;
		openField = open;
		visibleField = visible;
		if (props != null) foreach (var kv in props) this.props[kv.Key] = kv.Value;
		this.lobbyProps = lobbyProps ?? new string[0];
	}

	public new int maxPlayers { get { return maxPlayersField; } set { maxPlayersField = value; PhotonNetwork.RoomsChanged(); } }
	public new bool open { get { return openField; } set { openField = value; PhotonNetwork.RoomsChanged(); } }
	public new bool visible { get { return visibleField; } set { visibleField = value; PhotonNetwork.RoomsChanged(); } }

	/// <summary>Merges the given properties into the room's; a null value removes the key.</summary>
	public void SetCustomProperties(ExitGames.Client.Photon.Hashtable changed)
	{
		foreach (var kv in changed)
		{
			if (kv.Value == null) props.Remove(kv.Key);
			else props[kv.Key] = kv.Value;
		}
		PhotonNetwork.RoomsChanged();
	}

	internal bool IsFull { get { return maxPlayersField > 0 && players.Count >= maxPlayersField; } }

	internal void AddPlayer(PhotonPlayer p)
	{
		p.ID = nextActor++;
		p.viewCount = 0;
		players.Add(p);
		playerCount = players.Count;
		if (master == null) master = p;
		PhotonNetwork.RoomsChanged();
	}

	/// <summary>Takes the player out; the lowest remaining actor becomes master client.</summary>
	internal void RemovePlayer(PhotonPlayer p)
	{
		players.Remove(p);
		playerCount = players.Count;
		if (master == p)
		{
			master = null;
			foreach (PhotonPlayer other in players)
				if (master == null || other.ID < master.ID) master = other;
		}
		PhotonNetwork.RoomsChanged();
	}

	internal RoomInfo Listing()
	{
		RoomInfo info = new RoomInfo { name = name, playerCount = playerCount, maxPlayersField = maxPlayersField, openField = openField, visibleField = visibleField };
		foreach (string key in lobbyProps)
			if (props.ContainsKey(key)) info.props[key] = props[key];
		return info;
	}
}

public class PhotonStream
{
	readonly List<object> data;
	int next;
	public readonly bool isWriting;

	internal PhotonStream(bool write, object[] incoming)
	{
		isWriting = write;
		data = incoming == null ? new List<object>() : new List<object>(incoming);
	}

	public bool isReading { get { return !isWriting; } }

	public void SendNext(object value)
	{
		data.Add(value);
	}

	public object ReceiveNext()
	{
		return data[next++];
	}

	public void Serialize(ref Vector3 value)
	{
		if (isWriting) data.Add(value);
		else value = (Vector3)data[next++];
	}

	internal object[] ToArray()
	{
		return data.ToArray();
	}
}
