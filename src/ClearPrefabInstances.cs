/*
 * Hides its object 0.5 seconds after every enable, so it can be reused.
 */
using UnityEngine;

public class ClearPrefabInstances : MonoBehaviour
{
	void OnEnable ()
	{
		Invoke ("destroyThis", 0.5f);
	}
	// Use this for initialization
	void Start ()
	{
		
	}
	void destroyThis(){
		gameObject.SetActive (false);
	}

}
