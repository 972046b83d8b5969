/*
 * Runs the stage-select screen and exposes itself through Ins, set in Awake. On enable, the two
 * arrows scale and fade in on unscaled time. ChangeStage uses the one-based Stage to pick the
 * name, border sprite and background, fading the background out and back in. The back button
 * slides LstScene[0] in from x = 25, the shop button asks MainMenuCs for scene 2, and two buttons
 * open store pages.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SelectLvCtrl : MonoBehaviour
{
    public static SelectLvCtrl Ins;
    public GameObject NameBoard;
    public Text TxtNameStage;
    public Transform OldPosName;
    public Transform NewPosName;
    public int Stage;
    public Image BgStage;
    public List<Sprite> LstBgStage;
    public List<Sprite> LstBorderName;
    public List<string> LstNameStage;

    public GameObject CoinBorder;
    public Transform OldPosCoinBorder;
    public Transform NewPosCoinBorder;
    public GameObject BtnRate;
    public Transform OldPosBtnRate;
    public Transform NewPosBtnRate;
    public Image ArrowLeft;
    public Image ArrowRight;
    public Image BlackPanel;
    public Text TxtCoin;
    public void OnEnable()
    {
        ArrowLeft.transform.localScale = Vector3.zero;
        // The right arrow grows to -Vector3.one, a negative scale on every axis, so it is drawn
        // flipped relative to the left one.
        ArrowRight.transform.localScale = -Vector3.zero;
        ArrowLeft.color = Color.clear;
        ArrowRight.color = Color.clear;

        // SetUpdate(true) runs these tweens on unscaled time, so they still play when
        // Time.timeScale is 0.
        ArrowLeft.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce).SetUpdate(true);
        ArrowRight.transform.DOScale(-Vector3.one, 0.5f).SetEase(Ease.OutBounce).SetUpdate(true);
        ArrowLeft.DOColor(Color.white, 0.3f).SetEase(Ease.Linear).SetUpdate(true);
        ArrowRight.DOColor(Color.white, 0.3f).SetEase(Ease.Linear).SetUpdate(true);
    }
    void Awake()
    {
        Ins = this;
    }

    public void ChangeStage(int stage)
    {
        // Choosing the current stage again is a no-op: no sound and no fade.
        if (Stage != stage)
        {
            SoundController.Ins.PlaySound(SoundController.Ins.ChangeStage);
            Stage = stage;
            // Stage 1 maps to element 0, so stage must lie from 1 to each list's count.
            TxtNameStage.text = LstNameStage[Stage - 1];
            NameBoard.GetComponent<Image>().sprite = LstBorderName[Stage - 1];
            // The sprite swaps in OnComplete, once the image is fully clear, for 0.4 s in total.
            // Stage is read at completion, so a quick second change shows the latest stage.
            BgStage.DOColor(Color.clear, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    BgStage.sprite = LstBgStage[Stage - 1];
                    BgStage.DOColor(Color.white, 0.2f).SetEase(Ease.Linear);
                });
        }
    }

    public void BtnBackOnClick()
    {
        SoundController.Ins.PlaySound(SoundController.Ins.ClickBtnUi);
     MainMenuCs.Ins.LstScene[0].transform.position = new Vector3(25, 0, 0);
        MainMenuCs.Ins.LstScene[0].SetActive(true);
        // Kills any running tween on the panel first, so the slide always starts cleanly from x =
        // 25.
        MainMenuCs.Ins.LstScene[0].transform.DOKill();
        // Black is hidden and the banner is shown only after the 0.5 s slide finishes.
        MainMenuCs.Ins.LstScene[0].transform.DOMove( Vector3.zero, 0.5f).SetEase(Ease.Linear).OnComplete(()=>{ MainMenuCs.Ins.LstScene[0].GetComponent<HomeCs>().Black.SetActive(false);
          AdsManager.Ins.ShowBanner();});
    }
    public void BtnShopOnClick()
    {
        SoundController.Ins.PlaySound(SoundController.Ins.ClickBtnUi);
        MainMenuCs.Ins.ChangeScene(2);
    }

    public void BtnMoreClick()
    {
        SoundController.Ins.PlaySound(SoundController.Ins.ClickBtnUi);
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }

    public void BtnRateClick()
    {
        SoundController.Ins.PlaySound(SoundController.Ins.ClickBtnUi);
        // Uses Application.identifier, so the link follows the app's own package id.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }
}
