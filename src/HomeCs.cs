/*
 * Runs the home panel: on enable it hides the Black overlay, shows Eff and starts the home music
 * once SoundController exists. The start button shows the next LstScene entry at once, then slides
 * this panel off before it switches to the map music.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HomeCs : MonoBehaviour
{
    private bool _sound;

    public Image BtnSound;
    public GameObject Black;
    public GameObject Eff;

    private void OnEnable()
    {
        Black.SetActive(false);
        Eff.SetActive(true);
        StartCoroutine(PlaySound());
    }
    IEnumerator PlaySound()
    {
        yield return new WaitUntil(() => SoundController.Ins);

        SoundController.Ins.PlayMusic(SoundController.Ins.Home, 1, true);
    }

    public void BtnStartClick()
    {
        AdsManager.Ins.HideBanner();
        Black.SetActive(true);
        Eff.SetActive(false);

        // Kills a slide left over from an earlier tap, so its completion callback never runs and
        // the slide restarts from the current position.
        this.transform.DOKill();
        this.transform.DOMove(new Vector3(25, 0, 0), 0.7f).SetEase(Ease.Linear).OnComplete(() =>
        {
            SoundController.Ins.PlayMusic(SoundController.Ins.Map, 1, true);
            this.gameObject.SetActive(false);
        });

        MainMenuCs.Ins.LstScene[1].SetActive(true);

        SoundController.Ins.PlaySound(SoundController.Ins.ClickBtnUi, 1);
    }

    public void BtnSoundClick()
    {
    }

}
