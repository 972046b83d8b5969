/*
 * Plays the outfit unlock reveal and then equips that outfit. OnEnable resets the popup and plays
 * the open sound. ShowOutfit then starts two coroutines: one swells the light effect, and the
 * other sets the sprite and schedules Off. Off marks the outfit as equipped in DataController,
 * saves it, updates MenuController and the outfit shop, and hides the popup. ShowOutfit must be
 * called after the popup is enabled, because OnEnable scales the image to zero and hides it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShowUnlockOutfit : MonoBehaviour
{
    public Image ImgOutfit;
    public ParticleSystem EffectLight;
    public ParticleSystem EffectOpen;
    public int Id;

    private void OnEnable()
    {
        EffectLight.gameObject.SetActive(false);
        EffectOpen.gameObject.SetActive(false);
        transform.localScale = Vector3.one;
        ImgOutfit.transform.localScale = Vector3.zero;
        EffectLight.gameObject.SetActive(true);
        var mainModule = EffectLight.main;
        // A start size of 0 hides the light until ScaleEffect raises it.
        mainModule.startSizeMultiplier = 0;
        ImgOutfit.gameObject.SetActive(false);
        SoundController.Ins.PlaySound(SoundController.Ins.ClickOpenItem, 1);
    }
    public void ShowOutfit(int id)
    {
        Id = id;
        ImgOutfit.transform.localScale = Vector3.zero;
        ImgOutfit.gameObject.SetActive(true);
        // The image grows from scale 0 to 2 over one second at a linear rate, and OnDisable sets
        // it back to 0 for the next showing.
        ImgOutfit.transform.DOScale(new Vector3(2, 2), 1).SetEase(Ease.Linear);
        StartCoroutine(ScaleEffect());
        StartCoroutine(OpenChest());
    }
    private IEnumerator ScaleEffect()
    {
        float scale = 1;
        // The scale starts at 1 and is incremented before it is used, so the multipliers 2 through
        // 10 are set in nine steps about 0.05 s apart, roughly 0.45 s in all.
        while (scale < 10)
        {
            scale++;
            var mainModule = EffectLight.main;
            mainModule.startSizeMultiplier = scale;
            yield return new WaitForSeconds(0.05f);
        }
    }
    private IEnumerator OpenChest()
    {
        yield return new WaitForSeconds(0.05f);
        EffectOpen.gameObject.SetActive(true);
        ImgOutfit.gameObject.SetActive(true);
        // Id indexes MenuController's outfit sprite list, so it must be a valid index there as
        // well as in LstOutfitPP.
        ImgOutfit.sprite = MenuController.Ins.LstImgOutfit[Id];
        ImgOutfit.SetNativeSize();
        // Off is called four seconds after the sprite appears, and disabling the popup first
        // cancels that call.
        Invoke(nameof(Off), 4);
    }
    public void Off()
    {

        // Only the entry at Id stays equipped, and every other outfit is cleared before the save.
        for (int i = 0; i < DataController.Ins.LstOutfitPP.Count; i++)
        {
            if (i == Id)
            {
                DataController.Ins.LstOutfitPP[i].IsEquiped = true;
            }
            else
            {
                DataController.Ins.LstOutfitPP[i].IsEquiped = false;
            }
        }
        DataController.Ins.SaveDataOutfit();
        MenuController.Ins.SetSkinPlayer(Id);
        ShopOutfitCs.Ins.LoadOutfitData();
        MenuController.Ins.SetInfoPlayer();
        gameObject.SetActive(false);
    }
    private void OnDisable()
    {
        ImgOutfit.transform.localScale = Vector3.zero;
        var mainModule = EffectLight.main;
        mainModule.startSizeMultiplier = 0;
    }
}
