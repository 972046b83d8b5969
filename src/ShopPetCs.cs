/*
 * Holds the pet cards and reloads each one, passing its list index as its id, on enable or after a
 * card changes pet data; ShowUnlockPet activates the unlock popup before handing it the id.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ShopPetCs : MonoBehaviour
{
    public static ShopPetCs Ins;
    public List<ItemPetCs> LstPet;
    public Sprite ImgBtnEquip, ImgBtnEquiped;

	public ShowUnlockPet PopupShowPet;
    private void Awake()
    {
        Ins = this;
    }

    public void OnEnable()
	{
        LoadPetData();
    }

    public void LoadPetData()
    {
        for (int i = 0; i < LstPet.Count; i++)
        {
            LstPet[i].LoadInfo(i);
        }
	}

    public void ShowUnlockPet(int id)
    {
        PopupShowPet.gameObject.SetActive(true);
        PopupShowPet.ShowPet(id);
    }
	
}
