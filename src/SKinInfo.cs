/*
 * Holds the bone names and root bone name that SetCostume needs to rebind a costume mesh.
 */
using UnityEngine;

public class SKinInfo : MonoBehaviour {

	public string[] BoneNames;
	public string RootboneName = string.Empty;
}
