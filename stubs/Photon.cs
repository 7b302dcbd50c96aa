// Stand-in for Photon PUN: one local client that is the master client, as PUN runs offline.
using System.Reflection;
using UnityEngine;

namespace Photon.Pun
{
	public enum RpcTarget { All, MasterClient, AllBuffered, OthersBuffered }

	[AttributeUsage(AttributeTargets.Method)]
	public class PunRPC : Attribute { }

	public class PhotonView : MonoBehaviour
	{
		// True for what this client creates; a test may set it to make a remote view.
		public bool IsMine = true;

		public void RPC(string methodName, RpcTarget target, params object[] parameters)
		{
			if (target == RpcTarget.OthersBuffered || target == RpcTarget.MasterClient && !PhotonNetwork.IsMasterClient)
			{
				return;
			}
			foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
			{
				var method = Engine.Method(behaviour, methodName);
				if (method != null && method.IsDefined(typeof(PunRPC)))
				{
					method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, parameters, null);
				}
			}
		}
	}

	public static class PhotonNetwork
	{
		public static bool IsConnected = true;
		public static bool IsMasterClient = true;
		public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation) => UnityEngine.Object.Instantiate((GameObject)Resources.Load(prefabName), position, rotation);
		public static void Disconnect() => IsConnected = false;
	}
}
