// Stand-in for the Photon network library (PUN classic): a room in this process where the local player is the master client.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Photon {
	public class MonoBehaviour : UnityEngine.MonoBehaviour {
		public PhotonView photonView => GetComponent<PhotonView>();
	}
}

namespace ExitGames.Client.Photon {
	internal class PeerBase { }
}

public class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, AllBuffered }

public struct PhotonMessageInfo { }

public class PhotonStream {
	List<object> data = new List<object>();
	int read;
	public bool isWriting { get; }
	public PhotonStream(bool isWriting) => this.isWriting = isWriting;
	public void SendNext(object obj) => data.Add(obj);
	public object ReceiveNext() => data[read++];
	// A reading stream over what this one was sent, as another client would receive it.
	public PhotonStream ToReader() => new PhotonStream(false) { data = new List<object>(data) };
}

public class PhotonView : Photon.MonoBehaviour {
	static Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
	static int lastId;
	public int viewID;
	// 0 is the local player; any other value makes this view another player's object, a clone.
	public int ownerId;
	public object[] instantiationData;
	public bool isMine => ownerId == 0;

	void Awake() {
		if (viewID == 0) viewID = ++lastId;
		views[viewID] = this;
	}

	public static PhotonView Find(int viewID) => views.TryGetValue(viewID, out PhotonView v) && v ? v : null;

	internal static void Reset() {
		views.Clear();
		lastId = 0;
	}

	// The one object here stands for the view's copies on every client, so the call runs once, at once, whatever the target.
	public void RPC(string methodName, PhotonTargets target, params object[] parameters) {
		foreach (UnityEngine.MonoBehaviour b in GetComponents<UnityEngine.MonoBehaviour>()) {
			var seen = new HashSet<RuntimeMethodHandle>();
			for (Type t = b.GetType(); t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (m.Name != methodName || !Attribute.IsDefined(m, typeof(PunRPC)) || !seen.Add(m.GetBaseDefinition().MethodHandle)) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length < parameters.Length || ps.Skip(parameters.Length).Any(p => !p.HasDefaultValue)) continue;
					object[] args = parameters.Concat(ps.Skip(parameters.Length).Select(p => p.DefaultValue)).ToArray();
					m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
				}
		}
	}

	// Stand-in's own: hands the stream to OnPhotonSerializeView of every behaviour on this object.
	public void Serialize(PhotonStream stream) {
		foreach (UnityEngine.MonoBehaviour b in GetComponents<UnityEngine.MonoBehaviour>()) EngineLoop.Call(b, "OnPhotonSerializeView", stream, new PhotonMessageInfo());
	}
}

public static class PhotonNetwork {
	public static double time => Time.time;
	public static void RPC(PhotonView view, string methodName, PhotonTargets target, bool encrypt, params object[] parameters) => view.RPC(methodName, target, parameters);
}
