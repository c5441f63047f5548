/*
 * Holds two GameObject references, TargetPrefabData and TargetGameData, with no behavior of its
 * own.
 */
using UnityEngine;

public class GameDataChecker : MonoBehaviour {	
	public GameObject TargetPrefabData;	
	public GameObject TargetGameData;
}
