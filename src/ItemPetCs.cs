/*
 * Drives one pet card in the shop, filled from MenuController's pet names and Spine data assets
 * and from DataController.LstPetPP at index Id. When the player has enough coins for a coin
 * unlock, nothing is spent here: MenuController's confirm popup is opened with ItemType 1 and this
 * Id. A non-zero unlock type goes through a rewarded video or, off Android, straight to the
 * unlock. Equipping clears every other pet's flag, saves, swaps the menu preview and reloads all
 * cards through ShopPetCs.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;
public class ItemPetCs : MonoBehaviour
{
    /// <summary>
    /// Index into MenuController.LstPet and PetName and DataController.LstPetPP.
    /// </summary>
    public int Id;

	public SkeletonGraphic SkePet;

	public Button BtnUnlock;

    public Text TxtCostUnlock;

    public GameObject VideoUnlock, CoinUnlock;

    public Button BtnEquip;
	public Image ImgItem;
	public Sprite ImgItemUnEquip,ImgItemEquiped;

	public Image ImgEquiped;

	public Text TxtName, TxtDmg;

	/// <summary>
	/// Rebuilds the SkeletonGraphic from the data asset at Id and loops idle; Initialize(true)
	/// makes the new asset replace the old skeleton. On enable, Id still holds whatever value it
	/// had before.
	/// </summary>
	private void OnEnable()
	{
		SkePet.SkeletonDataAsset = MenuController.Ins.LstPet[Id];
        SkePet.Initialize(true);
        SkePet.Skeleton.SetToSetupPose();
        SkePet.AnimationState.SetAnimation(0, "idle", true);
  
	}
    public void LoadInfo(int id)
	{
		this.Id = id;
		// The skeleton is built again for this id, as on enable.
		OnEnable();
		this.TxtName.text = MenuController.Ins.PetName[Id];
		this.TxtDmg.text = DataController.Ins.LstPetPP[Id].DmgNormal.ToString();

		// Unlocked and equipped hides the equip button and shows the badge; unlocked but not
		// equipped shows the button with ShopWeaponCs's equip sprite.
		if (DataController.Ins.LstPetPP[id].Unlock)
		{
            BtnUnlock.gameObject.SetActive(false);
			BtnEquip.gameObject.SetActive(true);
			if (DataController.Ins.LstPetPP[id].IsEquiped)
			{
				BtnEquip.gameObject.SetActive(false);
				ImgItem.sprite = ImgItemEquiped;
				ImgEquiped.gameObject.SetActive(true);
			}
			else
			{
				BtnEquip.image.sprite = ShopWeaponCs.Ins.ImgBtnEquip;
				ImgItem.sprite = ImgItemUnEquip;
                ImgEquiped.gameObject.SetActive(false);
            }
		}
		else
		{
            ImgEquiped.gameObject.SetActive(false);
            BtnUnlock.gameObject.SetActive(true);
            BtnUnlock.GetComponent<Button>().enabled = true;
            BtnEquip.gameObject.SetActive(false);

			// TypeUnlock 0 is a coin price; any other value uses a video.
			if (DataController.Ins.LstPetPP[this.Id].TypeUnlock == 0)
			{
				TxtCostUnlock.gameObject.SetActive(true);
				VideoUnlock.SetActive(false);
				CoinUnlock.SetActive(true);
                TxtCostUnlock.text = DataController.Ins.LstPetPP[this.Id].Cost.ToString();
			}
			else
			{
                TxtCostUnlock.gameObject.SetActive(false);
                // Off Android the video icon shows with the button enabled, and a press unlocks
                // the pet directly.
                if (Application.platform == RuntimePlatform.Android)
				{
					if (Advertisements.Instance.IsRewardVideoAvailable())
					{
						VideoUnlock.SetActive(true);
						BtnUnlock.GetComponent<Button>().enabled = true;
						
						VideoUnlock.GetComponent<Image>().color = Color.white;
					}
					else
					{
						
						VideoUnlock.SetActive(true);
						BtnUnlock.GetComponent<Button>().enabled = false;
						// Greys the icon and disables the button, then checks for a ready video at
						// once and every 3 seconds after.
						VideoUnlock.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
                        InvokeRepeating("CheckVideo", 0, 3);
						
					}
				}
				else
				{
					VideoUnlock.SetActive(true);
				}
				CoinUnlock.SetActive(false);
			}
		}
	}

    /// <summary>
    /// Once a video is ready it restores the button and white tint, and CancelInvoke stops every
    /// pending repeat of this method.
    /// </summary>
    public void CheckVideo()
    {
		if (Advertisements.Instance.IsRewardVideoAvailable())
		{
			VideoUnlock.SetActive(true);
			BtnUnlock.GetComponent<Button>().enabled = true;

			VideoUnlock.GetComponent<Image>().color = Color.white;
            CancelInvoke("CheckVideo");
		}
    }

    public void BtnEquipOnclick()
	{
		// A press on the pet that is already equipped only hides the button.
		if (DataController.Ins.LstPetPP[Id].IsEquiped)
		{
			
		}
		else
		{
			// Afterwards only LstPetPP[Id] is flagged; SetPet then swaps the menu preview and
			// stores Id under IdPet.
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
			SoundController.Ins.PlaySound(SoundController.Ins.ClickBtnUi);
        }
        BtnEquip.gameObject.SetActive(false);
    }

    public void BtnUnlockOnclick()
	{
        
        if (DataController.Ins.LstPetPP[Id].TypeUnlock == 0)
        {
            int goldTotal = PlayerPrefs.GetInt("Coin", 0);
            // Only checks that the player can pay; ItemType 1 and IdItem are set before SetInfo is
            // called on the popup.
            if (goldTotal >= DataController.Ins.LstPetPP[Id].Cost)
            {
				SoundController.Ins.PlaySound(SoundController.Ins.ClickBtnUi);

				MenuController.Ins.PopupConfirm.gameObject.SetActive(true);
				MenuController.Ins.PopupConfirm.ItemType = 1;
				MenuController.Ins.PopupConfirm.IdItem = Id;
				MenuController.Ins.PopupConfirm.SetInfo();
			}
            else
            {
				// Shows the floating not-enough-coins text and plays the error sound.
				MenuController.Ins.ShowNotEnoughCoin();
                SoundController.Ins.PlaySound(SoundController.Ins.Error);
            }
        }
        else
		{
			SoundController.Ins.PlaySound(SoundController.Ins.ClickBtnUi);
			if (Application.platform == RuntimePlatform.Android)
			{
				if (Advertisements.Instance.IsRewardVideoAvailable())
				{
					// CompleteVideo gets the ad result; without a ready video the press only plays
					// the click.
					Advertisements.Instance.ShowRewardedVideo(CompleteVideo);
                }
				else
				{
					
				}
			}
			else
			{
				CompleteVideo(true);
			}
        }
    }

    /// <summary>
    /// Unlocks only on a completed video, then saves, reloads all pet cards and opens the unlock
    /// popup for this pet.
    /// </summary>
    private void CompleteVideo(bool completed)
    {
        if (completed)
        {
			DataController.Ins.LstPetPP[Id].Unlock = true;
			DataController.Ins.SaveDataPet();
            ShopPetCs.Ins.LoadPetData();

            ShopPetCs.Ins.ShowUnlockPet(Id);
        }
        else
        {
            
        }
    }
}
