using UnityEngine;
using EZObjectPools;
/// <summary>
/// Holds no logic, and its Start and Update do nothing.
/// </summary>
public class CoinPoolManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
