using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on addCoinsPanel, the round's coin tally. It counts up to coins, credits them to the saved
/// "CoinValue" and hides the panel, after which Restart and Btn_Replay work again.
/// </summary>
public class CoinAddEffect : MonoBehaviour
{
    public static int coins;

    public Text coinText;

    void OnEnable()
    {
        StartCoroutine(CountCoins());
    }

    IEnumerator CountCoins()
    {
        // About twenty steps of 0.05 s, whatever the amount.
        int step = 1 + coins / 20;

        for (int shown = 0; shown < coins; shown += step)
        {
            coinText.text = shown.ToString();
            yield return new WaitForSeconds(0.05f);
        }

        coinText.text = coins.ToString();
        PlayerPrefs.SetInt("CoinValue", PlayerPrefs.GetInt("CoinValue") + coins);
        coins = 0;
        gameObject.SetActive(false);
    }
}
