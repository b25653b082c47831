/*
 * Gives the bullet a constant downward velocity of velo, set once in Start rather than on each
 * enable.
 */
using UnityEngine;
using EZObjectPools;
public class EnemyBulletController : MonoBehaviour
{	
    Rigidbody2D rb;
    public int velo;
    void OnEnable()
    {
      
    }
    void Start ()
    {
        rb = GetComponent<Rigidbody2D>();
        rb.velocity = new Vector2(0, -velo);
    }
   
   

    // Update is called once per frame
    void Update ()
    {
		
	}


}
