/*
 * Drives one weapon card in the shop, filled from MenuController's gun sprites and names and from
 * DataController.LstGunPP at index Id. When the player has enough coins for a coin unlock, the
 * card opens MenuController's confirm popup with ItemType 0 and this Id. A non-zero unlock type
 * uses a rewarded video, or unlocks at once off Android. Equipping makes this gun the only
 * equipped one, saves, updates the player's hand attachments and stat text, and reloads every card
 * through ShopWeaponCs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class ItemWeaponCs : MonoBehaviour
{
    /// <summary>
    /// Index into MenuController.LstImgGun and WeaponName and DataController.LstGunPP.
    /// </summary>
    public int Id;
	public Image ImgGun;

	public Button BtnUnlock;

    public Text TxtUnlock;

    public GameObject VideoUnlock, CoinUnLock;

    public Button BtnEquip;
	public Image ImgItem;
	public Sprite ImgItemUnEquip,ImgItemEquiped;

	public Image ImgEquiped;

	public Text TxtName, TxtDmg;

    /// <summary>
    /// id must be valid in all three lists; ShopWeaponCs is expected to pass list positions.
    /// </summary>
    public void LoadInfo(int id)
	{
		this.Id = id;
		this.ImgGun.sprite = MenuController.Ins.LstImgGun[Id];
		this.ImgGun.SetNativeSize();
		this.TxtName.text = MenuController.Ins.WeaponName[Id];
		this.TxtDmg.text = DataController.Ins.LstGunPP[Id].DmgNormal.ToString();

		// Unlocked and equipped hides the equip button and shows the badge; otherwise the button
		// uses ShopWeaponCs's equip sprite.
		if (DataController.Ins.LstGunPP[id].Unlock)
		{
            BtnUnlock.gameObject.SetActive(false);
			BtnEquip.gameObject.SetActive(true);
			if (DataController.Ins.LstGunPP[id].IsEquiped)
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

			// TypeUnlock 0 shows the coin price; other values hide the coin group before the
			// platform check.
			if (DataController.Ins.LstGunPP[Id].TypeUnlock == 0)
			{
                TxtUnlock.gameObject.SetActive(true);
				VideoUnlock.SetActive(false);
				CoinUnLock.SetActive(true);
                TxtUnlock.text = DataController.Ins.LstGunPP[Id].Cost.ToString();
            }
			else
			{
                TxtUnlock.gameObject.SetActive(false);
                CoinUnLock.SetActive(false);
				// Off Android the video icon shows and a press unlocks the weapon directly.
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
						// Greys the icon and disables the button, then checks for a ready video
						// immediately and every 3 seconds.
						VideoUnlock.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
                        InvokeRepeating("CheckVideo", 0, 3);
						
					}
				}
				else
				{
					VideoUnlock.SetActive(true);
				}
			}
		}
    }

    /// <summary>
    /// On the first check that finds a video ready, it restores the button and tint and cancels
    /// every repeat of this method.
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
		// A press on the gun that is already equipped changes no data and only hides the button.
		if (DataController.Ins.LstGunPP[Id].IsEquiped)
		{
			
		}
		else
		{
			// Leaves exactly one equipped gun: with Id 1 and three guns the flags become false,
			// true, false.
			for (int i = 0; i < DataController.Ins.LstGunPP.Count; i++)
			{
				if (i == Id)
				{
					DataController.Ins.LstGunPP[i].IsEquiped = true;
				}
				else
				{
					DataController.Ins.LstGunPP[i].IsEquiped = false;
				}
			}
			DataController.Ins.SaveDataGun();
			// SetWeaponPlayer saves Id under IdGun before SetInfoPlayer reads it, so the damage
			// text matches the new gun.
			MenuController.Ins.SetWeaponPlayer(Id);
			MenuController.Ins.SetInfoPlayer();
            ShopWeaponCs.Ins.LoadWeaponData();
			SoundController.Ins.PlaySound(SoundController.Ins.ClickBtnUi);
        }
        BtnEquip.gameObject.SetActive(false);
    }

    public void BtnUnlockOnclick()
	{

		if (DataController.Ins.LstGunPP[Id].TypeUnlock == 0)
		{
            int goldTotal = PlayerPrefs.GetInt("Coin", 0);
			// Affordability check only; the popup gets ItemType 0 and this Id before SetInfo is
			// called.
			if (goldTotal >= DataController.Ins.LstGunPP[Id].Cost)
            {
				SoundController.Ins.PlaySound(SoundController.Ins.ClickBtnUi);

				MenuController.Ins.PopupConfirm.gameObject.SetActive(true);
				MenuController.Ins.PopupConfirm.ItemType = 0;
				MenuController.Ins.PopupConfirm.IdItem = Id;
				MenuController.Ins.PopupConfirm.SetInfo();
			}
			else
            {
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
					// CompleteVideo receives the ad result; without a ready video the press only
					// plays the click.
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
    /// Unlocks only when completed is true, then saves, reloads all weapon cards and opens the
    /// unlock popup for this gun.
    /// </summary>
    private void CompleteVideo(bool completed)
    {
        if (completed)
        {
			DataController.Ins.LstGunPP[Id].Unlock = true;
			DataController.Ins.SaveDataGun();
            ShopWeaponCs.Ins.LoadWeaponData();

            ShopWeaponCs.Ins.ShowUnlockWeapon(Id);
        }
        else
        {
            
        }
    }
}
