using UnityEngine;

/// <summary>
/// Sits on the GameManager object. Each new row brings one obstacle a little later, while this is
/// enabled.
/// </summary>
public class ObstacleManager : MonoBehaviour
{
    public float delay = 2f;

    public void Invoker()
    {
        if (enabled)
        {
            Invoke("SpawnObstacle", delay);
        }
    }

    /// <summary>
    /// The clone keeps the prefab's name with "(Clone)", which CheckPowerUps looks for.
    /// </summary>
    void SpawnObstacle()
    {
        GameObject obstacle = Instantiate(GameManager.instance.ObstaclePrefab, GameManager.instance.Obstacles.transform);
        obstacle.transform.localPosition = new Vector3(Random.Range(-450f, 450f), 0, 0);
    }

    void OnDisable()
    {
        CancelInvoke();
    }
}
