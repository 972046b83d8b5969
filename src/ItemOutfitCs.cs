/*
 * Drives one outfit card in the shop. LoadInfo fills the card from MenuController's sprite and
 * name lists and DataController.LstOutfitPP at index Id, then picks which of the unlock, equip and
 * equipped-badge controls show. An outfit is unlocked with coins or, for a non-zero unlock type,
 * with a rewarded video, and equipping makes it the only equipped outfit. Each change is saved
 * through DataController, then ShopOutfitCs.LoadOutfitData reloads every card, so the cards read
 * state instead of keeping it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class ItemOutfitCs : MonoBehaviour
{
    /// <summary>
    /// Index shared by MenuController.LstImgOutfit, SkinName and DataController.LstOutfitPP;
    /// LoadInfo sets it and the button handlers read it.
    /// </summary>
    public int Id;
	public Image ImgOutfit;

	public Button BtnUnlock;

    public Text TxtUnlock;

    public GameObject VideoUnlock, CoinUnlock;

    public Button BtnEquip;
	public Image ImgItem;
	public Sprite ImgItemUnEquip,ImgItemEquiped;

	public Image ImgEquiped;

	public Text TxtName, TxtHp;

	
	
    /// <summary>
    /// id must be valid in all three lists; ShopOutfitCs passes its own list index, so the card
    /// order must match the data order.
    /// </summary>
    public void LoadInfo(int id)
	{
		this.Id = id;
		ImgOutfit.sprite = MenuController.Ins.LstImgOutfit[this.Id];
		ImgOutfit.SetNativeSize();
		this.TxtName.text = MenuController.Ins.SkinName[this.Id];
		this.TxtHp.text = DataController.Ins.LstOutfitPP[this.Id].Hp.ToString();

		// Unlocked: the unlock button hides and the equip button shows; the equipped case also
		// swaps the item sprite and shows the badge.
		if (DataController.Ins.LstOutfitPP[id].Unlock)
		{
            BtnUnlock.gameObject.SetActive(false);
			BtnEquip.gameObject.SetActive(true);
			if (DataController.Ins.LstOutfitPP[id].IsEquiped)
			{
				BtnEquip.gameObject.SetActive(true);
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

			// TypeUnlock 0 means a coin price shown in TxtUnlock; any other value takes the video
			// route.
			if (DataController.Ins.LstOutfitPP[this.Id].TypeUnlock == 0)
			{
				TxtUnlock.gameObject.SetActive(true);
				VideoUnlock.SetActive(false);
				CoinUnlock.SetActive(true);
                TxtUnlock.text = DataController.Ins.LstOutfitPP[this.Id].Cost.ToString();
			}
			else
			{
                TxtUnlock.gameObject.SetActive(false);
                // Off Android the video icon shows with the button enabled, and a press grants the
                // outfit without a video.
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
						// The half-grey tint marks the video as not ready while the button is
						// disabled; polling starts at once and repeats every 3 seconds.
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
    /// Polled by InvokeRepeating; once a rewarded video is ready it restores the button and white
    /// tint, and CancelInvoke by name stops every pending repeat of this method on the component.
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

    /// <summary>
    /// A press on an outfit that is already equipped changes no data and only hides the button.
    /// </summary>
    public void BtnEquipOnclick()
	{
		if (DataController.Ins.LstOutfitPP[Id].IsEquiped)
		{
			
		}
		else
		{
			// Leaves exactly one equipped entry: with Id 2 and four outfits the flags become
			// false, false, true, false.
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
            // SetSkinPlayer stores Id under the Outfit key before SetInfoPlayer reads that key, so
            // the HP text shows the new outfit.
            MenuController.Ins.SetSkinPlayer(Id);
            MenuController.Ins.SetInfoPlayer();
            // Reloads every card so the outfit equipped before loses its badge.
            ShopOutfitCs.Ins.LoadOutfitData();
			SoundController.Ins.PlaySound(SoundController.Ins.ClickBtnUi);
        }
        BtnEquip.gameObject.SetActive(false);
    }

    public void BtnUnlockOnclick()
	{
        
        if (DataController.Ins.LstOutfitPP[Id].TypeUnlock == 0)
        {
            // The check uses the saved Coin value, not the coin text on screen.
            int goldTotal = PlayerPrefs.GetInt("Coin", 0);
            if (goldTotal >= DataController.Ins.LstOutfitPP[Id].Cost)
            {
                // SetCoin subtracts the cost and redraws the coin text: 500 coins and a cost of
                // 300 leave 200.
                MenuController.Ins.SetCoin(DataController.Ins.LstOutfitPP[Id].Cost);
                DataController.Ins.LstOutfitPP[Id].Unlock = true;
                DataController.Ins.SaveDataOutfit();
                ShopOutfitCs.Ins.LoadOutfitData();
                ShopOutfitCs.Ins.ShowUnlockOutfit(Id);
                SoundController.Ins.PlaySound(SoundController.Ins.ClickOpenItem);
            }
            else
            {
                SoundController.Ins.PlaySound(SoundController.Ins.Error);
            }
        }
        else
        {
			SoundController.Ins.PlaySound(SoundController.Ins.ClickOpenItem);
			if (Application.platform == RuntimePlatform.Android)
			{
				if (Advertisements.Instance.IsRewardVideoAvailable())
				{
					// CompleteVideo is the callback that receives the ad result; when no video is
					// ready the press only plays the sound.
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
    /// Unlocks only when completed is true, then saves, reloads every card and opens the unlock
    /// popup for this outfit.
    /// </summary>
    private void CompleteVideo(bool completed)
    {
        if (completed)
        {
			DataController.Ins.LstOutfitPP[Id].Unlock = true;
			DataController.Ins.SaveDataOutfit();
            ShopOutfitCs.Ins.LoadOutfitData();

            ShopOutfitCs.Ins.ShowUnlockOutfit(Id);
        }
        else
        {
            
        }
    }

	
}
