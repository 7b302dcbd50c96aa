// Stand-in for iTween's paths: named paths of nodes, and putting an object part of the way along one.
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	static Dictionary<string, iTweenPath> paths = new();
	public string pathName;
	public Vector3[] nodes;

	void OnEnable()
	{
		paths[pathName] = this;
	}

	public static Vector3[] GetPath(string requestedName) => paths[requestedName].nodes;
}

public class iTween
{
	// Straight between neighbouring nodes.
	public static void PutOnPath(GameObject target, Vector3[] path, float percent)
	{
		float along = Mathf.Clamp01(percent) * (path.Length - 1);
		int index = Math.Min((int)along, path.Length - 2);
		target.transform.position = path[index] + (path[index + 1] - path[index]) * (along - index);
	}
}
