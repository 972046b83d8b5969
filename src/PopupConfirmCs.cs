/*
 * Confirms buying a gun (ItemType 0) or pet (ItemType 1) from DataController's lists. ItemType and
 * IdItem must be set before SetInfo or BtnBuyOnclick, since both index by them.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupConfirmCs : MonoBehaviour {
    public int ItemType;
    public int IdItem;
    public Text TxtQuestion;
    void OnEnable ()
    {
        
    }
    public void SetInfo(){
        if(ItemType == 0){
            TxtQuestion.text = "BUY THIS ITEM WITH "+DataController.Ins.LstGunPP[IdItem].Cost+" COIN" ;    
        }else if(ItemType == 1){
            TxtQuestion.text = "BUY THIS ITEM WITH "+DataController.Ins.LstPetPP[IdItem].Cost+" COIN";
        }
       
    }
    public void BtnBuyOnclick(){
        if(ItemType == 0){
            // The item is marked unlocked and saved before the shop reloads its list, so the
            // reload sees the purchase.
            MenuController.Ins.SetCoin(DataController.Ins.LstGunPP[IdItem].Cost); 
            DataController.Ins.LstGunPP[IdItem].Unlock = true;
            DataController.Ins.SaveDataGun();             
            ShopWeaponCs.Ins.LoadWeaponData();
            ShopWeaponCs.Ins.ShowUnlockWeapon(IdItem);
        }else if(ItemType == 1){
             MenuController.Ins.SetCoin(DataController.Ins.LstPetPP[IdItem].Cost); 
            DataController.Ins.LstPetPP[IdItem].Unlock = true;
            DataController.Ins.SaveDataPet();              
            ShopPetCs.Ins.LoadPetData();
            ShopPetCs.Ins.ShowUnlockPet(IdItem);
        }            
        // The popup closes for any ItemType, even one matching neither branch.
        gameObject.SetActive(false);
    }
    public void BtnExitOnclick(){         
        gameObject.SetActive(false);
    }
}
