/*
 * Weapon shop panel: each time it is enabled, it tells every weapon entry to reload itself by its
 * list index, and it opens the unlock popup for a chosen weapon id.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopWeaponCs : MonoBehaviour
{
    public static ShopWeaponCs Ins;
    public List<ItemWeaponCs> LstWeapon;
    public Sprite ImgBtnEquip;
    public ShowUnlockWeapon PopupShowWeapon;
    private void Awake()
    {
        // The last instance to wake becomes Ins, which ShowUnlockWeapon.Off uses to refresh the
        // list after a weapon is equipped.
        Ins = this;
    }
    public void OnEnable()
    {
        LoadWeaponData();
    }
    public void LoadWeaponData()
    {
        for (int i = 0; i < LstWeapon.Count; i++)
        {
            LstWeapon[i].LoadInfo(i);
        }
    }
    public void ShowUnlockWeapon(int id)
    {
        PopupShowWeapon.gameObject.SetActive(true);
        PopupShowWeapon.ShowWeapon(id);
    }
}
