/*
 * Keeps its object alive across scene loads and holds shared static counters: volume starts at 1
 * and vibration at 0.
 */
using UnityEngine;

public class DonotDestOnLoad : MonoBehaviour 
{
	void Awake () 
	{
		DontDestroyOnLoad (this);
	}

	void Start () 
	{
		
	}

	void Update () 
	{		
	}
    public static int volumeCount=1;
    public static int vibrationCount ;

}
