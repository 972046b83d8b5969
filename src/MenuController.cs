/*
 * Runs the shop screen, with a static Ins set in Awake so the item cards and shops can call back
 * into it. It holds lists indexed by item id (names, sprites, pet data assets, skin names and hand
 * attachment names). The chosen gun, outfit and pet are saved in PlayerPrefs under IdGun, Outfit
 * and IdPet, and the coins under Coin. OnEnable resets to the weapon tab, redraws the player and
 * pet previews from the saved ids and refreshes the coin and stat texts. OnDisable clears
 * DataController.IsSelected, which decides whether the start button shows next time.
 */
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class MenuController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the other classes reach the menu only through this field, so it is null until
    /// this object has woken.
    /// </summary>
    public static MenuController Ins;

	public List<string> WeaponName;

    public List<string> PetName;

    public List<string> SkinName;

	public List<SkeletonDataAsset> LstPet;

    public List<Sprite> LstImgGun, LstImgOutfit;

	/// <summary>
	/// Attachment name per gun id for the bumerang1 slot; LstNameGunHand2 does the same for
	/// bumerang2.
	/// </summary>
	public List<string> LstNameGunHand1;

	public List<string> LstNameGunHand2;

	/// <summary>
	/// shop
	/// </summary>
    public Sprite BtnWeaponImg, BtnOutfitImg, BtnPetImg, BtnWeaponImgClick, BtnOutfitImgClick, BtnPetImgClick;

    public Image BtnWeapon, BtnOutfit, BtnPet;

	/// <summary>
	/// Spine skin name per outfit id, used by SetSkinPlayer and SetDefault.
	/// </summary>
	public List<string> LstSkinName;

	/// <summary>
	/// main
	/// </summary>

	public SkeletonGraphic SkePlayer, SkePet;


	/// <summary>
	/// Khu Vuc Shop 
	/// </summary>
    public GameObject GroupWeapon, GroupOutfit, GroupPet;

    public GameObject PopupSetting;

	public Text TxtCoin;

    public Text TxtHp, TxtDmg;

	public List<GameObject> LstImgBtn;

    /// <summary>
    /// Confirm popup that ItemPetCs and ItemWeaponCs fill with an item type and an id for coin
    /// purchases.
    /// </summary>
    public PopupConfirmCs PopupConfirm;

    public Text TxtNotEnoughCoin;

    public GameObject BtnStart;
    private void Awake()
    {
        Ins = this;
    }

    /// <summary>
    /// Order matters here: SetDefault applies the saved ids before SetInfoPlayer shows their stats,
    /// and SetCoin(0) leaves the coins as they are but redraws the coin text.
    /// </summary>
    private void OnEnable()
    {
        AdsManager.Ins.HideBanner();
        TxtNotEnoughCoin.gameObject.SetActive(false);
        SetImgBtn(0);
        BtnWeapon.sprite = BtnWeaponImgClick;
        BtnOutfit.sprite = BtnOutfitImg;
        BtnPet.sprite = BtnPetImg;
        SetNative();
        GroupWeapon.SetActive(true);
        GroupOutfit.SetActive(false);
        GroupPet.SetActive(false);

        SetImgBtn(0);
        SetDefault();
        SetCoin(0);
        SetInfoPlayer();
		SoundController.Ins.PlayMusic(SoundController.Ins.Shop, 1, true);

        // Start shows only when IsSelected is set, and OnDisable clears it, so the button lasts
        // for a single opening of the shop.
        if (DataController.Ins.IsSelected)
        {
            BtnStart.SetActive(true);
        }
        else
        {
	        BtnStart.SetActive(false);
        }
        
    }

    /// <summary>
    /// Killing the tweens on both the transform and the text lets repeated taps restart the effect.
    /// The text then goes back to its anchor, rises one world unit over a second, fades to clear
    /// over half a second and hides.
    /// </summary>
    public void ShowNotEnoughCoin()
    {
        TxtNotEnoughCoin.gameObject.SetActive(true);
        TxtNotEnoughCoin.color = Color.white;
        TxtNotEnoughCoin.transform.DOKill();
        TxtNotEnoughCoin.DOKill();
        TxtNotEnoughCoin.rectTransform.anchoredPosition = Vector2.zero;
        TxtNotEnoughCoin.transform.DOMove(TxtNotEnoughCoin.transform.position + new Vector3(0, 1), 1).OnComplete(()=>{
            TxtNotEnoughCoin.DOColor(Color.clear, 0.5f).OnComplete(()=>{
                TxtNotEnoughCoin.gameObject.SetActive(false);
            });
        });
        
    }

    /// <summary>
    /// Indexes the gun and outfit data by the saved ids, with 0 as the default, so each saved id
    /// must be within its list.
    /// </summary>
    public void SetInfoPlayer()
    {
        TxtDmg.text = DataController.Ins.LstGunPP[PlayerPrefs.GetInt("IdGun", 0)].DmgNormal.ToString();
        TxtHp.text = DataController.Ins.LstOutfitPP[PlayerPrefs.GetInt("Outfit", 0)].Hp.ToString();
    }

	/// <summary>
	/// Subtracts cost from the saved coins and shows the new total; nothing here stops the total
	/// going below zero, so the item cards check the balance first.
	/// </summary>
	public void SetCoin(int cost)
	{
		int goldTotal = PlayerPrefs.GetInt("Coin", 0);		
		PlayerPrefs.SetInt("Coin", goldTotal - cost);
		TxtCoin.text = PlayerPrefs.GetInt("Coin", 0).ToString();
	}

    #region ButtonShopOnclick

    /// <summary>
    /// Each tab handler gives the clicked tab its highlighted sprite and the other two their normal
    /// sprites, resizes all three with SetNative and shows only its own group.
    /// </summary>
    public void BtnWeaponOnclick()
    {
        SoundController.Ins.PlaySound(SoundController.Ins.ClickTabShop);
        SetImgBtn(0);
        BtnWeapon.sprite = BtnWeaponImgClick;
        BtnOutfit.sprite = BtnOutfitImg;
        BtnPet.sprite = BtnPetImg;
        SetNative();
        GroupWeapon.SetActive(true);
        GroupOutfit.SetActive(false);
        GroupPet.SetActive(false);
	}
	
	public void BtnOutfitOnclick()
	{
		SoundController.Ins.PlaySound(SoundController.Ins.ClickTabShop);
		SetImgBtn(1);
        BtnWeapon.sprite = BtnWeaponImg;
        BtnOutfit.sprite = BtnOutfitImgClick;
        BtnPet.sprite = BtnPetImg;
        SetNative();
        GroupWeapon.SetActive(false);
        GroupOutfit.SetActive(true);
        GroupPet.SetActive(false);
	}

    public void BtnPetOnclick()
    {
        SoundController.Ins.PlaySound(SoundController.Ins.ClickTabShop);
        SetImgBtn(2);
        BtnWeapon.sprite = BtnWeaponImg;
        BtnOutfit.sprite = BtnOutfitImg;
        BtnPet.sprite = BtnPetImgClick;
        SetNative();
        GroupWeapon.SetActive(false);
        GroupOutfit.SetActive(false);
        GroupPet.SetActive(true);
	}

	public void SetImgBtn(int id)
	{
        
		
	}

	#endregion

    #region   button system

    public void BtnSettingOnclick()
    {
        SoundController.Ins.PlaySound(SoundController.Ins.ClickBtnUi);
		PopupSetting.SetActive(true);
	}

    /// <summary>
    /// Goes back to LstScene[1] of MainMenuCs; disabling this object runs OnDisable, which clears
    /// IsSelected.
    /// </summary>
    public void BtnBackOnclick()
    {
        SoundController.Ins.PlaySound(SoundController.Ins.ClickBtnUi);
        SoundController.Ins.PlayMusic(SoundController.Ins.Map, 1, true);
        MainMenuCs.Ins.LstScene[1].SetActive(true);
		gameObject.SetActive(false);
	}

    public void BtnStartOnclick()
    {
        SoundController.Ins.PlaySound(SoundController.Ins.ClickBtnUi);
        // Loads the scene at build index 1.
        SceneManager.LoadScene(1);
    }
    #endregion
    public void SetNative()
    {
        BtnWeapon.SetNativeSize();
        BtnOutfit.SetNativeSize();
        BtnPet.SetNativeSize(); 
    }

    /// <summary>
    /// SetToSetupPose after SetSkin resets the slot attachments, so the gun attachments are applied
    /// again from the saved IdGun, and the outfit id is stored last.
    /// </summary>
    public void SetSkinPlayer(int id)
    {
	    SkePlayer.Skeleton.SetSkin(LstSkinName[id]);
            SkePlayer.Skeleton.SetToSetupPose();
	    SkePlayer.AnimationState.SetAnimation(0, "move", true);
	    SkePlayer.Skeleton.SetAttachment("bumerang1", LstNameGunHand1[PlayerPrefs.GetInt("IdGun", 0)]);
	    SkePlayer.Skeleton.SetAttachment("bumerang2", LstNameGunHand2[PlayerPrefs.GetInt("IdGun", 0)]);

            PlayerPrefs.SetInt("Outfit", id);
    }

    public void SetPet(int id)
    {
          
            // Initialize(true) rebuilds the skeleton from the new asset before the pose and the
            // idle loop are set.
            SkePet.skeletonDataAsset = LstPet[id];
            SkePet.Initialize(true);
            SkePet.Skeleton.SetToSetupPose();
            SkePet.AnimationState.SetAnimation(0, "idle", true);
    
                PlayerPrefs.SetInt("IdPet", id);
       
    }

    /// <summary>
    /// Changes only the two hand attachments, not the skin, and saves the gun id that
    /// SetSkinPlayer, SetDefault and SetInfoPlayer read.
    /// </summary>
    public void SetWeaponPlayer(int id)
    {
	    SkePlayer.Skeleton.SetAttachment("bumerang1", LstNameGunHand1[id]);
	    SkePlayer.Skeleton.SetAttachment("bumerang2", LstNameGunHand2[id]);
	    PlayerPrefs.SetInt("IdGun", id);
    }

    /// <summary>
    /// Restores all three saved choices; each id must index its own list (LstSkinName,
    /// LstNameGunHand1 and 2, LstPet).
    /// </summary>
    public void SetDefault()
    {
	    int idSkin = PlayerPrefs.GetInt("Outfit", 0);
	    int idPet = PlayerPrefs.GetInt("IdPet", 0);
	    int idGun = PlayerPrefs.GetInt("IdGun", 0);
	    
	    SkePlayer.Skeleton.SetSkin(LstSkinName[idSkin]);
	    SkePlayer.Skeleton.SetToSetupPose();
	    SkePlayer.AnimationState.SetAnimation(0, "move", true);
	    SkePlayer.Skeleton.SetAttachment("bumerang1", LstNameGunHand1[idGun]);
	    SkePlayer.Skeleton.SetAttachment("bumerang2", LstNameGunHand2[idGun]);
	    
	    
	    SkePet.SkeletonDataAsset = LstPet[idPet];  	 
        SkePet.Initialize(true);
        SkePet.Skeleton.SetToSetupPose();
        SkePet.AnimationState.SetAnimation(0, "idle", true);
    }

    private void OnDisable()
    {
	    DataController.Ins.IsSelected = false;
    }
   
}
