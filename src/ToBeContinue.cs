/*
 * Fades the continue text from transparent to green over one second, waits two more seconds, then
 * loads the scene at build index 0.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ToBeContinue : MonoBehaviour
{
    public Text TxtContinue;
    private void OnEnable()
    {
        TxtContinue.color = Color.clear;
        TxtContinue.DOColor(Color.green, 1).SetEase(Ease.Linear).OnComplete(
            () =>
            {
                Invoke(nameof(GoToMapLevel), 2);
            });
    }
    public void GoToMapLevel()
    {
        SceneManager.LoadScene(0);
    }
}
