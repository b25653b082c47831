/*
 * Logs once on start; mainmenu loads the scene at build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class SplashScreen : MonoBehaviour {
	
	// Use this for initialization
	void Start () 
	{
		Debug.Log("Loading complete");
	}



    public void mainmenu()
    {
        SceneManager.LoadScene(1);
    }

}
