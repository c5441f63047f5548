using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The templates that the managers copy: effects, the dogs and the UI effects.
/// </summary>
public class PrefabData : MonoBehaviour {
	public List<GameObject> EffectList = new List<GameObject>();
	public List<GameObject> DogList = new List<GameObject>();
	public List<GameObject> UIEffectList = new List<GameObject>();
}
