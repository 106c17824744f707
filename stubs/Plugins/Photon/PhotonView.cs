// Stand-in for Photon PUN 1.x PhotonView, PhotonTargets and PhotonMessageInfo: RPCs are delivered locally, to methods
// marked [RPC] (an exception inside one reaches PlayerLoop.Exceptions, as any other raised in a frame).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public enum PhotonTargets { All, Others, OthersBuffered }

public class PhotonMessageInfo
{
	public readonly PhotonPlayer sender;
	public PhotonMessageInfo(PhotonPlayer sender) { this.sender = sender; }
}

public class PhotonView : UnityEngine.MonoBehaviour
{
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (target != PhotonTargets.Others && target != PhotonTargets.OthersBuffered) Deliver(methodName, parameters);
	}
	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		if (targetPlayer != null && targetPlayer.isLocal) Deliver(methodName, parameters);
	}

	void Deliver(string methodName, object[] parameters)
	{
		parameters = parameters ?? new object[0];
		var info = new PhotonMessageInfo(PhotonNetwork.player);
		foreach (UnityEngine.MonoBehaviour mb in GetComponents<UnityEngine.MonoBehaviour>())
			for (Type t = mb.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == methodName && x.IsDefined(typeof(RPC)));
				// This stub makes no call and logs nothing when no [RPC] method has the name,
				// unlike PUN, which logs an error.
				if (m == null) continue;
				object[] args = m.GetParameters().Length == parameters.Length + 1 ? parameters.Append(info).ToArray() : parameters;
				try { m.Invoke(mb, args); }
				catch (TargetInvocationException e) { PlayerLoop.Exceptions.Add(e.InnerException); Debug.LogException(e.InnerException); }
				break;
			}
	}
}
