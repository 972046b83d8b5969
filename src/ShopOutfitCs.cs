/*
 * Holds the outfit cards and reloads each one, passing its list index as its id, when the shop is
 * enabled or when a card calls LoadOutfitData after a change; ShowUnlockOutfit activates the
 * unlock popup and passes it the id.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ShopOutfitCs : MonoBehaviour
{
    public static ShopOutfitCs Ins;
    public List<ItemOutfitCs> LstOutfit;   

	public ShowUnlockOutfit PopupShowOutfit;
    private void Awake()
    {
        Ins = this;
    }

    public void OnEnable()
	{
        LoadOutfitData();
    }

    public void LoadOutfitData()
    {
        for (int i = 0; i < LstOutfit.Count; i++)
        {
            LstOutfit[i].LoadInfo(i);
        }
	}

    public void ShowUnlockOutfit(int id)
    {
        PopupShowOutfit.gameObject.SetActive(true);
        PopupShowOutfit.ShowOutfit(id);
    }
}
