/*
 * Runs the game-over popup: on enable it plays the lose sound and slides three layers up with
 * staggered bounce tweens. Each button plays a click, slides the layers down, waits 0.7 real
 * seconds, restores Time.timeScale to 1 and loads a scene. Realtime waits and SetUpdate(true)
 * tweens keep all of this moving even while Time.timeScale is 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class PopupGameOver : MonoBehaviour
{
    public GameObject GameOverBoard;
    public GameObject Layer1;
    public GameObject Layer2;
    public GameObject Layer3;

    private void OnEnable()
    {
        SoundController.Ins.PlaySound(SoundController.Ins.Lose, 1);
        StartCoroutine(AnimOpen());
    }

    public void BtnShopOnClick()
    {
        SoundController.Ins.PlaySound(SoundController.Ins.ClickBtnUi, 1);
        StartCoroutine(ShopRoutine());
    }
    IEnumerator ShopRoutine()
    {
        // AnimClose starts its last tween 0.2 s in and that tween lasts 0.5 s, so the 0.7 s wait
        // lets it finish before the scene changes.
        StartCoroutine(AnimClose());
        yield return new WaitForSecondsRealtime(0.7f);
        Time.timeScale = 1;
        // Set before scene 0 loads; MainRoutine sets IdScene to 1 instead and leaves IsSelected
        // unchanged.
        DataController.Ins.IdScene = 2;
        DataController.Ins.IsSelected = true;
        SceneManager.LoadScene(0);
    }

    public void BtnMainOnClick()
    {
        SoundController.Ins.PlaySound(SoundController.Ins.ClickBtnUi, 1);
        StartCoroutine(MainRoutine());
    }
    IEnumerator MainRoutine()
    {
        StartCoroutine(AnimClose());
        yield return new WaitForSecondsRealtime(0.7f);
        Time.timeScale = 1;
        DataController.Ins.IdScene = 1;
        SceneManager.LoadScene(0);
    }

    public void BtnRestartOnClick()
    {
        SoundController.Ins.PlaySound(SoundController.Ins.ClickBtnUi, 1);
        StartCoroutine(RestartRoutine());
    }
    IEnumerator RestartRoutine()
    {
        StartCoroutine(AnimClose());
        yield return new WaitForSecondsRealtime(0.7f);
        Time.timeScale = 1;
        // Restart sets no DataController values and loads scene 1 directly.
        SceneManager.LoadScene(1);
    }
    IEnumerator AnimOpen()
    {
        // Layers start at y = -5 and rise to 0, 0.5 and 1.5, each 0.1 s after the last, so the
        // third lands 0.7 s after enable.
        Layer1.transform.position = new Vector3(0, -5);
        Layer2.transform.position = new Vector3(0.3f, -5);
        Layer3.transform.position = new Vector3(0, -5);
        (Layer1.transform.DOMove(new Vector3(0, 0), 0.5f).SetEase(Ease.OutBounce)).SetUpdate(true);
        yield return new WaitForSecondsRealtime(0.1f);
        (Layer2.transform.DOMove(new Vector3(0.3f, 0.5f), 0.5f).SetEase(Ease.OutBounce)).SetUpdate(true);
        yield return new WaitForSecondsRealtime(0.1f);
        (Layer3.transform.DOMove(new Vector3(0, 1.5f), 0.5f).SetEase(Ease.OutBounce)).SetUpdate(true);
    }
    IEnumerator AnimClose()
    {
        (Layer1.transform.DOMove(new Vector3(0, -7f), 0.5f).SetEase(Ease.OutBounce)).SetUpdate(true);
        yield return new WaitForSecondsRealtime(0.1f);
        (Layer2.transform.DOMove(new Vector3(0.3f, -7), 0.5f).SetEase(Ease.OutBounce)).SetUpdate(true);
        yield return new WaitForSecondsRealtime(0.1f);
        (Layer3.transform.DOMove(new Vector3(0, -7), 0.5f).SetEase(Ease.OutBounce)).SetUpdate(true);

    }
}
