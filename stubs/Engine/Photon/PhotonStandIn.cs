// Stand-in for Photon PUN: the test and host side of the in-process server. Other clients are simulated here:
// players joining and leaving the local room, their network objects, their rooms in the lobby list, the values
// their views stream, and RPCs they send.
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonStandIn
{
	/// <summary>Another client joins the local player's room; OnPhotonPlayerConnected follows next frame.</summary>
	public static PhotonPlayer AddPlayer(string name)
	{
		Room room = PhotonNetwork.room;
		if (room == null) return null;
		PhotonPlayer p = new PhotonPlayer(name, false);
		room.AddPlayer(p);
		PhotonNetwork.Later(() => PhotonNetwork.Send("OnPhotonPlayerConnected", p));
		return p;
	}

	/// <summary>That client leaves: its objects are destroyed, the master client passes on if it was master,
	/// OnPhotonPlayerDisconnected follows next frame.</summary>
	public static void RemovePlayer(PhotonPlayer player)
	{
		Room room = PhotonNetwork.room;
		if (room == null || player == null || player.isLocal || !room.players.Contains(player)) return;
		PhotonNetwork.DestroyObjectsOf(player);
		room.RemovePlayer(player);
		PhotonNetwork.Later(() => PhotonNetwork.Send("OnPhotonPlayerDisconnected", player));
	}

	/// <summary>PhotonNetwork.Instantiate as done by that player: its views are owned by it (isMine false here).</summary>
	public static GameObject InstantiateFor(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
	{
		return PhotonNetwork.Spawn(owner, prefabName, position, rotation);
	}

	/// <summary>A room made by another client, with playerCount players in it (named "Player1".."PlayerN"), listed in
	/// the lobby if visible; it belongs to gameVersion (null: seen under every game version).</summary>
	public static Room AddRoom(string name, int maxPlayers, Hashtable props, string[] lobbyProps, int playerCount, string gameVersion = null)
	{
		Room room = new Room(name, maxPlayers, true, true, props, lobbyProps) { version = gameVersion };
		for (int i = 1; i <= playerCount; i++) room.AddPlayer(new PhotonPlayer("Player" + i, false));
		PhotonNetwork.rooms.Add(room);
		PhotonNetwork.RoomsChanged();
		return room;
	}

	/// <summary>The values the owner of a remote view sends next: its OnPhotonSerializeView reads them at the next tick.</summary>
	public static void QueueSerialized(PhotonView view, params object[] values)
	{
		PhotonNetwork.incoming[view] = values;
	}

	/// <summary>What the local side last wrote in OnPhotonSerializeView for its own view (null if nothing yet).</summary>
	public static object[] LastSerialized(PhotonView view)
	{
		object[] values;
		return PhotonNetwork.lastSent.TryGetValue(view, out values) ? values : null;
	}

	/// <summary>An RPC sent by another player to All: runs on the view's components with info.sender = sender.</summary>
	public static void RpcFrom(PhotonPlayer sender, PhotonView view, string methodName, params object[] args)
	{
		view.Execute(methodName, sender, args);
	}
}
