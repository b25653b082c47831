using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on the GameManager object. While enabled, a random power-up drops every interval into one
/// of the PowerUps group containers.
/// </summary>
public class PowerUpsManager : MonoBehaviour
{
    /// <summary>
    /// Icons in the order ShipController reads them: double, shield, freeze, magnet, time down,
    /// time up.
    /// </summary>
    public List<Sprite> powImage = new List<Sprite>();

    /// <summary>
    /// Prefabs tagged PowUpF, PowUpD, PowUpS, PowUpB, PowTimeDown, PowTimeUp and PowUpCoinLoss.
    /// </summary>
    public List<GameObject> powerUps = new List<GameObject>();

    public float interval = 10f;

    void OnEnable()
    {
        InvokeRepeating("SpawnPowerUp", interval, interval);
    }

    void OnDisable()
    {
        CancelInvoke();
    }

    void SpawnPowerUp()
    {
        Transform groups = GameManager.instance.PowerUps.transform;
        Transform group = groups.GetChild(Random.Range(0, groups.childCount));
        GameObject powerUp = Instantiate(powerUps[Random.Range(0, powerUps.Count)], group);
        powerUp.transform.localPosition = new Vector3(Random.Range(-450f, 450f), 0, 0);
    }
}
