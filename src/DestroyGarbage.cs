/*
 * Clears objects that enter its 2D trigger or hit it. Bullets are only deactivated so they can be
 * reused, and anything else is destroyed. 3D trigger entries are destroyed without any tag check.
 */
using UnityEngine;

public class DestroyGarbage : MonoBehaviour
{

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
    void OnTriggerEnter2D(Collider2D other)
    {
		if (other.gameObject.tag == "Bullet") {
			other.gameObject.SetActive (false);
		} else {
        		Destroy(other.gameObject);
		}
    }
     void OnCollisionEnter2D(Collision2D other)
    {
		if (other.gameObject.tag == "Bullet") {
			other.gameObject.SetActive (false);
		} else {
            Destroy(other.gameObject);
		}
    }
    void OnTriggerEnter(Collider col)
    {
        Destroy(col.gameObject);
    }
   
}
