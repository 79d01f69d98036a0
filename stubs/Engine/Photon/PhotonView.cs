// Stand-in for Photon PUN classic: PhotonView with its id and owner, and RPC delivered in-process to the [PunRPC]
// methods of the components on the view's GameObject. Only one copy of each object exists in this process, so an
// RPC to All/AllBuffered/AllViaServer/AllBufferedViaServer runs at once on that copy; MasterClient runs it when the
// local client is master; Others/OthersBuffered run nothing here (the other clients are the stand-in's players,
// which have no copies of their own).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
	/// <summary>Owner actor * 1000 + n for network-instantiated objects; 1, 2, ... for scene views (set at Awake if 0).</summary>
	public int viewID;
	/// <summary>Actor number of the owner; 0 = scene object (controlled by the master client).</summary>
	public int ownerId;

	// A scene view without an id gets the next scene id, as the PUN editor assigns them to scene objects.
	void Awake()
	{
		if (viewID == 0) viewID = PhotonNetwork.NextSceneViewID();
	}

	public PhotonPlayer owner { get { return PhotonNetwork.FindPlayer(ownerId); } }
	public bool isOwnerActive { get { return ownerId != 0 && owner != null; } }
	public bool isMine
	{
		get { return ownerId == PhotonNetwork.player.ID || (!isOwnerActive && PhotonNetwork.isMasterClient); }
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (PhotonNetwork.room == null)
		{
			Debug.Log("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all.");
			return;
		}
		if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) return;
		if (target == PhotonTargets.MasterClient && !PhotonNetwork.isMasterClient) return;
		Execute(methodName, PhotonNetwork.player, parameters);
	}

	static readonly Dictionary<(Type, string), List<MethodInfo>> rpcCache = new Dictionary<(Type, string), List<MethodInfo>>();

	static List<MethodInfo> RpcMethods(Type type, string name)
	{
		List<MethodInfo> list;
		if (rpcCache.TryGetValue((type, name), out list)) return list;
		list = new List<MethodInfo>();
		for (Type t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (m.Name == name && m.IsDefined(typeof(PunRPC), true)) list.Add(m);
		rpcCache[(type, name)] = list;
		return list;
	}

	/// <summary>Calls methodName on every component of this GameObject that declares it as [PunRPC] with a
	/// matching parameter list (plus an optional trailing PhotonMessageInfo carrying the sender).</summary>
	internal void Execute(string methodName, PhotonPlayer sender, object[] args)
	{
		args = args ?? new object[0];
		bool found = false;
		foreach (UnityEngine.MonoBehaviour c in PhotonNetwork.ComponentsOf(gameObject))
		{
			foreach (MethodInfo m in RpcMethods(c.GetType(), methodName))
			{
				ParameterInfo[] ps = m.GetParameters();
				bool withInfo = ps.Length == args.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo);
				if (ps.Length != args.Length && !withInfo) continue;
				bool fits = true;
				for (int i = 0; i < args.Length; i++)
					if (args[i] == null ? ps[i].ParameterType.IsValueType : !ps[i].ParameterType.IsInstanceOfType(args[i])) fits = false;
				if (!fits) continue;
				object[] call = args;
				if (withInfo)
				{
					call = new object[args.Length + 1];
					args.CopyTo(call, 0);
					call[args.Length] = new PhotonMessageInfo(sender);
				}
				found = true;
				try { m.Invoke(c, call); }
				catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
				break;
			}
		}
		if (!found)
			Debug.Log("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC] attribute that takes " + args.Length + " parameter(s) of these types.");
	}
}
