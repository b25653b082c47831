using UnityEngine;
using UnityEngine.UI;
using EZObjectPools;

/// <summary>
/// Sits on the ship's BulletPool, next to its pool of bullets. Each shot takes the next free bullet
/// to the ship's spawn point and sends it straight up.
/// </summary>
public class BulletPoolManager : MonoBehaviour
{
    public float speed = 1500f;

    private EZObjectPool bulletPool;

    void Awake()
    {
        bulletPool = GetComponent<EZObjectPool>();
    }

    public void BulletObjectPooler()
    {
        GameObject bullet;

        // Every bullet is in flight when the pool has none left; that shot is skipped.
        if (bulletPool.TryGetNextObject(ShipController.instance.spawnPoint.transform.position, Quaternion.identity, out bullet))
        {
            // Double points fire the laser.
            if (ShipController.pud)
            {
                bullet.GetComponent<Image>().sprite = ShipController.instance.laser;
            }
            else
            {
                bullet.GetComponent<Image>().sprite = ShipController.instance.normal;
            }

            bullet.GetComponent<Rigidbody2D>().velocity = new Vector2(0, speed);
        }
    }
}
