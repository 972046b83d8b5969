/*
 * Offers a revive after a loss: three layers bounce in, and once the top layer lands it starts
 * swinging and a five-second real-time countdown begins. If nothing is chosen, the countdown ends
 * in GamePlayMng.Ins.LevelFailed. The video button halts all of that and revives on a granted
 * reward, while No or a declined reward fails the level.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PopupRevive : MonoBehaviour
{

    public Text TxtCountdown;
    public int Countdown;


    public GameObject Layer1;
    public GameObject Layer2;
    public GameObject Layer3;

    public void OnEnable()
    {
        Countdown = 5;
        TxtCountdown.text = Countdown.ToString();
        StartCoroutine(ShowAnimOpen());
    }



    /// <summary>
    /// The text goes 5, 4, 3, 2, 1, 0 at one step per real second; at 0, time resumes before the
    /// failure is reported.
    /// </summary>
    public IEnumerator TimeCountDown()
    {
        while (Countdown > 0)
        {
            yield return new WaitForSecondsRealtime(1);
            Countdown -= 1;
            TxtCountdown.text = Countdown.ToString();
        }


        Time.timeScale = 1;
        GamePlayMng.Ins.LevelFailed();

        gameObject.SetActive(false);

    }
    public void BtnNoOnclick()
    {
        Time.timeScale = 1;
        GamePlayMng.Ins.LevelFailed();
        this.gameObject.SetActive(false);
    }
    public void BtnVideoOnclick()
    {
        // The countdown, and the opening that would start it, stop while the ad plays.
        StopAllCoroutines();
        Layer3.transform.DOKill();
        // Only Android with a ready rewarded video shows an ad; on any other platform, or with no
        // ad ready, the revive is granted at once.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Advertisements.Instance.IsRewardVideoAvailable())
            {
                Advertisements.Instance.ShowRewardedVideo(CompleteVideo);
            }
            else
            {
                CompleteVideo(true);
            }
        }
        else
        {
            CompleteVideo(true);
        }
    }


    /// <summary>
    /// A true result resets gameplay and the player and closes the popup; false takes the same path
    /// as the No button.
    /// </summary>
    private void CompleteVideo(bool completed)
    {
        if (completed)
        {

            Time.timeScale = 1;
            GamePlayMng.Ins.ResetGameplayRevive();
            PlayerControl.Ins.ReSetPlayer();
            this.gameObject.SetActive(false);
        }
        else
        {
            BtnNoOnclick();
        }
    }
    IEnumerator ShowAnimOpen()
    {
        // The swing left from an earlier opening is killed before a new one starts.
        Layer3.transform.DOKill();
        Layer1.transform.position = new Vector3(0, -5);
        Layer2.transform.position = new Vector3(0, -5);
        Layer3.transform.position = new Vector3(0, -5);

        Layer1.transform.DOMove(new Vector3(0, 0), 0.5f).SetEase(Ease.OutBounce).SetUpdate(true);

        yield return new WaitForSecondsRealtime(0.1f);

        Layer2.transform.DOMove(new Vector3(0, 1.3f), 0.5f).SetEase(Ease.OutBounce).SetUpdate(true);

        yield return new WaitForSecondsRealtime(0.1f);

        Layer3.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -10));

        // The countdown starts from this tween's completion, about 0.7 real seconds after the
        // popup opens, so it never runs before Layer3 has landed.
        Layer3.transform.DOMove(new Vector3(0, 1.5f), 0.5f).SetEase(Ease.OutBounce).SetUpdate(true).OnComplete(() =>
        {
            Layer3.transform.DORotate(new Vector3(0, 0, 10), 1f).
                SetEase(Ease.Linear).
                 SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
            StartCoroutine(TimeCountDown());
        });


    }
}
