/*
 * Rebuilds a list of GameManager.instance.WordsFound each time the object is enabled. It slides
 * the panel up, clears old entries, sets a singular or plural count label, then clones the word
 * prefab once per word.
 */
using UnityEngine;
using UnityEngine.UI;

public class WordsFoundMenu : MonoBehaviour {

    public GameObject word;
    public RectTransform wordsFoudnPanel;
    public Text wordFoundLabel;

    private void OnEnable() {
        // Resetting the panel 520 units down before tweening makes the slide replay on every
        // enable; the move waits 1.5 s, then lasts 1 s.
        wordsFoudnPanel.anchoredPosition = new Vector2(0, -520f);
        LeanTween.move(wordsFoudnPanel, Vector2.zero, 1f).setDelay(1.5f);
        if(transform.childCount>0) {
            foreach (Transform child in transform) {
                // Destroy is deferred to the end of the frame, so removing children here does not
                // disturb this loop.
                Destroy(child.gameObject);
            }
        }
        
        // Counts of 0 and 1 both take the singular form, so an empty list shows "0 Word Found".
        if(GameManager.instance.WordsFound.Count > 1) {
            wordFoundLabel.text = GameManager.instance.WordsFound.Count + " Words Found";
        } else {
            wordFoundLabel.text = GameManager.instance.WordsFound.Count + " Word Found";
        }

        if (GameManager.instance.WordsFound.Count != 0) {
            foreach (string foundWord in GameManager.instance.WordsFound) {
                GameObject wordObj = Instantiate(word, transform) as GameObject;
                wordObj.GetComponent<Text>().text = foundWord;
            }
        }
    }
}
