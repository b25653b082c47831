using UnityEngine;

/// <summary>
/// Sits on each letter tile. A bullet takes the tile's letter off the row, and when the letters
/// left spell one of the word's formations that word scores. Once the tile is a letter coin, the
/// ship collects it.
/// </summary>
public class TileResponseManager : MonoBehaviour
{
    public GridManager gridManager;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Bullet") && gameObject.CompareTag("Button"))
        {
            // The bullet goes back to its pool.
            other.gameObject.SetActive(false);

            // The tile's name is its index in WordOnGrid.
            gridManager.WordOnGrid = gridManager.WordOnGrid.Remove(int.Parse(gameObject.name), 1);
            Destroy(gameObject);

            foreach (string form in gridManager.possibleForm)
            {
                if (form == gridManager.WordOnGrid)
                {
                    GameManager.instance.WordsFound.Add(form);

                    if (ShipController.pud)
                    {
                        GameManager.totalScore += form.Length * 2;
                    }
                    else
                    {
                        GameManager.totalScore += form.Length;
                    }

                    if (GameManager.IsMultiplayer)
                    {
                        PhotonNetwork.player.SetScore(GameManager.totalScore);
                    }
                }
            }
        }
        else if (other.CompareTag("Ship") && gameObject.CompareTag("LetterCoin"))
        {
            GameManager.totalCoins += 1;
            other.GetComponent<ShipController>().coinSound.Play();
            gameObject.SetActive(false);
        }
    }
}
