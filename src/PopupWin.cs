/*
 * Runs the win popup: on enable it plays the win sound, shows the stored coin total, hides the
 * bonus display and fades the background music down, and 0.1 seconds later it slides the board in.
 * When the board lands, a coin bonus is worked out for the current Idmap, shown rising and fading,
 * and added to the stored Coin count. The buttons set Time.timeScale to 1 and then go to the menu,
 * replay the level, or advance Level, Stage and Idmap.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class PopupWin : MonoBehaviour
{

    public GameObject GroupWin;
    public GameObject WinBoard;
    public SkeletonGraphic Victory;
    public ParticleSystem Effect;

    public Text TxtCoin;
    public Text TxtCoinBonus;
    public Image ImgCoinBonus;
    public Image ImgPlus;



    private void OnEnable()
    {

        SoundController.Ins.PlaySound(SoundController.Ins.Win, 1);
        TxtCoin.text = PlayerPrefs.GetInt("Coin", 0).ToString();

        // Invoke counts scaled time, so the board does not move while Time.timeScale is 0.
        Invoke("ShowAnimOpen", 0.1f);



        TxtCoinBonus.gameObject.SetActive(false);
        ImgCoinBonus.gameObject.SetActive(false);
        ImgPlus.gameObject.SetActive(false);

        // The colors are reset because each showing fades these three to clear; without this reset
        // a second win would show them invisible.
        TxtCoinBonus.color = Color.white;
        ImgCoinBonus.color = Color.white;
        ImgPlus.color = Color.white;
        StartCoroutine(VolumeDownBg());


    }


    /// <summary>
    /// Lowers the volume by 0.01 per step until it is 0.1 or less; each step waits at least one
    /// frame, so from full volume the fade takes about 90 frames.
    /// </summary>
    IEnumerator VolumeDownBg()
    {
        while (SoundController.Ins.Backgound.volume > 0.1f)
        {
            SoundController.Ins.Backgound.volume -= 0.01f;
            yield return new WaitForSecondsRealtime(0.005f);
        }

    }


    public void ShowAnimOpen()
    {
        Victory.AnimationState.SetAnimation(0, "1", false);
        WinBoard.transform.position = new Vector3(0, -5);
        WinBoard.transform.DOMove(new Vector3(0, -1), 0.3f).OnComplete(() =>
        {
            Effect.gameObject.SetActive(true);
            int coinbonus;
            // The full bonus is 30 + 20 × (Idmap + 1), paid once per map and recorded through
            // IsFirst; repeats pay half, rounded down, so Idmap 0 gives 50 and then 25, and Idmap
            // 1 gives 70 and then 35.
            if (!DataController.Ins.LstLvPP[PlayerPrefs.GetInt("Idmap", 0)].IsFirst)
            {
                coinbonus = 30 + (20 * (PlayerPrefs.GetInt("Idmap", 0) + 1));
                DataController.Ins.LstLvPP[PlayerPrefs.GetInt("Idmap", 0)].IsFirst = true;
                DataController.Ins.SaveDataLevel();
            }
            else
            {
                coinbonus = (30 + (20 * (PlayerPrefs.GetInt("Idmap", 0) + 1))) / 2;
            }

            TxtCoinBonus.text = coinbonus.ToString();

            TxtCoinBonus.gameObject.SetActive(true);
            ImgCoinBonus.gameObject.SetActive(true);
            ImgPlus.gameObject.SetActive(true);

            TxtCoinBonus.transform.position = new Vector3(TxtCoinBonus.transform.position.x, -1);
            ImgCoinBonus.transform.position = new Vector3(ImgCoinBonus.transform.position.x, -1);
            ImgPlus.transform.position = new Vector3(ImgPlus.transform.position.x, -1);


            TxtCoinBonus.transform.DOMove(new Vector3(TxtCoinBonus.transform.position.x, -0.4f),
                1, false).OnComplete(()=>
                {
                    TxtCoinBonus.DOColor(Color.clear, 0.5f);
                    // The bonus is added to Coin only when the number's rise completes, about 1.3
                    // seconds after the board starts moving, and the shown total updates with it.
                    PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin", 0) + coinbonus);
                    TxtCoin.text = PlayerPrefs.GetInt("Coin", 0).ToString();
                });
              



            ImgCoinBonus.transform.DOMove(new Vector3(ImgCoinBonus.transform.position.x, -0.4f),
                1, false).OnComplete(() =>
                {
                    ImgCoinBonus.DOColor(Color.clear, 0.5f);
                });
                

            ImgPlus.transform.DOMove(new Vector3(ImgPlus.transform.position.x, -0.4f),
                1, false).OnComplete(() =>
                {
                    ImgPlus.DOColor(Color.clear, 0.5f);
                });


        });
    }


    public void BtnMainOnClick()
    {
        Time.timeScale = 1;
        this.gameObject.SetActive(false);
        DataController.Ins.IdScene = 1;
        SceneManager.LoadScene(0);
    }
    public void BtnRestartOnClick()
    {
        Time.timeScale = 1;
        this.gameObject.SetActive(false);
        SceneManager.LoadScene(1);
    }

    public void BtnNextOnclick()
    {
        Time.timeScale = 1;

        int idTopic = PlayerPrefs.GetInt("Idmap", 0);

        // Idmap 19 opens TobeContinueScene and advances nothing. Otherwise Level counts from 1 to
        // 10 and then wraps to 1 while Stage rises, so Level 10 Stage 2 becomes Level 1 Stage 3,
        // and Idmap goes up by one.
        if (idTopic == 19)
        {
            PopupManager.Instance.TobeContinueScene.SetActive(true);
        }
        else
        {
            int level = PlayerPrefs.GetInt("Level", 1);
            int stage = PlayerPrefs.GetInt("Stage", 1);
            if (level < 10)
            {
                PlayerPrefs.SetInt("Level", level + 1);
            }
            else
            {
                PlayerPrefs.SetInt("Stage", stage + 1);
                PlayerPrefs.SetInt("Level", 1);
            }
            PlayerPrefs.SetInt("Idmap", PlayerPrefs.GetInt("Idmap", 0) + 1);


            this.gameObject.SetActive(false);

            SceneManager.LoadScene(1);
        }
    }
}
