/*
 * Shows a newly unlocked pet as a Spine skeleton with an opening effect. After four seconds it
 * marks that pet as equipped, saves it, updates the menu and the pet shop, and hides itself.
 * ShowPet must be called after the popup is enabled, because OnEnable hides the skeleton and the
 * effect.
 */
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class ShowUnlockPet : MonoBehaviour
{
    public List<SkeletonDataAsset> LstPet;
    public SkeletonGraphic Ske;
    public ParticleSystem EffectOpen;
    public int Id;
    private void OnEnable()
    {
        EffectOpen.gameObject.SetActive(false);
        transform.localScale = Vector3.one;
        Ske.gameObject.SetActive(false);
        // The null check lets the popup open even when no sound controller exists.
        if (SoundController.Ins != null)
        {
            SoundController.Ins.PlaySound(SoundController.Ins.ClickOpenItem, 1);
        }
    }
    public void ShowPet(int id)
    {
        Id = id;
        OpenChest();
    }
    public void OpenChest()
    {
        EffectOpen.gameObject.SetActive(true);
        EffectOpen.DORestart(EffectOpen);
        Ske.gameObject.SetActive(true);
        // After the data asset is swapped, Initialize(true) rebuilds the skeleton before the setup
        // pose and the looping idle animation are applied. The asset must contain an animation
        // named idle.
        Ske.skeletonDataAsset = LstPet[Id];
        Ske.Initialize(true);
        Ske.Skeleton.SetToSetupPose();
        Ske.AnimationState.SetAnimation(0, "idle", true);
        // Off is invoked by its name as a string, so renaming Off stops this call from finding it.
        Invoke("Off", 4);
    }
    public void Off()
    {
        // Only the pet at Id is left equipped, and every other pet is cleared before the save.
        for (int i = 0; i < DataController.Ins.LstPetPP.Count; i++)
        {
            if (i == Id)
            {
                DataController.Ins.LstPetPP[i].IsEquiped = true;
            }
            else
            {
                DataController.Ins.LstPetPP[i].IsEquiped = false;
            }
        }
        DataController.Ins.SaveDataPet();
        MenuController.Ins.SetPet(Id);
        ShopPetCs.Ins.LoadPetData();
        MenuController.Ins.SetInfoPlayer();
        gameObject.SetActive(false);
    }
}
