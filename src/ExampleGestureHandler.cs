/*
 * Shows the result of gesture recognition. Each result stops any running blink and makes every
 * reference drawing under referenceRoot visible again. It then shows the matched pattern's id and
 * score and blinks that pattern's drawing, or shows "?" when the result is
 * RecognitionResult.SharedInstance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Linq;

public class ExampleGestureHandler : MonoBehaviour {
    public Text textResult;
    public Transform referenceRoot;
    private GestureRecognizer.GesturePatternDraw[] m_References;

    void Start() {
        m_References = referenceRoot.GetComponentsInChildren<GestureRecognizer.GesturePatternDraw>();
    }

    private void ClearResults() {
        for (int i = 0; i < m_References.Length; ++i) {
            m_References[i].gameObject.SetActive(true);
        }
    }

    public void OnRecognize(RecognitionResult result) {
        StopAllCoroutines();
        ClearResults();
        // RecognitionResult.SharedInstance is treated as meaning no match.
        if (result != RecognitionResult.SharedInstance) {
            // A score of 0.873 is shown as 87%.
            textResult.text = result.Pattern.id + "\n" + Mathf.RoundToInt(result.Score.Score * 100) + "%";
            StartCoroutine(SelectResult(result.Pattern.id));
        } else {
            textResult.text = "?";
        }
    }

    IEnumerator SelectResult(string id) {
        // If no reference has a matching id, nothing blinks.
        GestureRecognizer.GesturePatternDraw target = m_References.Where(x => x.pattern.id == id).FirstOrDefault();
        if (target != null) {
            WaitForSeconds second = new WaitForSeconds(0.1f);
            // Runs 21 steps of 0.1 seconds each, with the drawing visible on even steps. It is
            // then forced back on.
            for (int i = 0; i <= 20; ++i) {
                target.gameObject.SetActive(i % 2 == 0);
                yield return second;
            }
            target.gameObject.SetActive(true);
        }
    }
}
