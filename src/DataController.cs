using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game data kept across scenes. Each list is saved in PlayerPrefs under its own key through
/// JsonHelper; on a first start it comes from the defaults in Resources/Data.
/// </summary>
public class DataController : MonoBehaviour
{
    public static DataController Ins;

    /// <summary>
    /// The panel of MainMenuCs.LstScene that scene 0 opens: 0 home, 1 map, 2 shop, 3 loading.
    /// </summary>
    public int IdScene = 3;
    public bool IsSelected;

    public List<GunPP> LstGunPP;
    public List<OutfitPP> LstOutfitPP;
    public List<PetPP> LstPetPP;
    public List<LvPP> LstLvPP;
    /// <summary>
    /// Read only from the defaults: 1 the coin value, 2 the cooldown bonus, 3 the HP value.
    /// </summary>
    public List<ItemData> LstItemData;
    /// <summary>
    /// One row per EName for the level being played, made by LoadDataEnemyLevel.
    /// </summary>
    public List<BossData> LstEnemyData;

    private void Awake()
    {
        // The first instance is kept across scene loads; a later copy destroys its own GameObject.
        if (Ins == null)
        {
            Ins = this;
            DontDestroyOnLoad(gameObject);
            LoadData();
        }
        else if (Ins != this)
            Destroy(gameObject);
    }

    void LoadData()
    {
        LstGunPP = LoadList<GunPP>("DataGun");
        LstOutfitPP = LoadList<OutfitPP>("DataOutfit");
        LstPetPP = LoadList<PetPP>("DataPet");
        LstLvPP = LoadList<LvPP>("DataLevel");
        LstItemData = JsonHelper.FromJson<ItemData>(Resources.Load<TextAsset>("Data/DataItem").text);
    }

    List<T> LoadList<T>(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return JsonHelper.FromJson<T>(PlayerPrefs.GetString(key));
        }
        return JsonHelper.FromJson<T>(Resources.Load<TextAsset>("Data/" + key).text);
    }

    public void SaveDataGun()
    {
        PlayerPrefs.SetString("DataGun", JsonHelper.ToJson(LstGunPP));
        PlayerPrefs.Save();
    }

    public void SaveDataOutfit()
    {
        PlayerPrefs.SetString("DataOutfit", JsonHelper.ToJson(LstOutfitPP));
        PlayerPrefs.Save();
    }

    public void SaveDataPet()
    {
        PlayerPrefs.SetString("DataPet", JsonHelper.ToJson(LstPetPP));
        PlayerPrefs.Save();
    }

    public void SaveDataLevel()
    {
        PlayerPrefs.SetString("DataLevel", JsonHelper.ToJson(LstLvPP));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Health and contact damage grow by a tenth of the base each level: level 11 doubles them.
    /// Plain enemies drop a coin and sometimes a pickup; bosses drop ten coins.
    /// </summary>
    public void LoadDataEnemyLevel(int level)
    {
        float scale = 1 + (level - 1) * 0.1f;
        LstEnemyData = new List<BossData>();
        foreach (EName name in System.Enum.GetValues(typeof(EName)))
        {
            BossData data = new BossData();
            data.Name = name.ToString();
            data.Id = (int)name;
            if (name == EName.Boss2)
            {
                data.Hp = 400;
                data.Damage = 50;
                data.ItemDrop = 100;
                data.CountDrop = 10;
            }
            else if (name >= EName.MB1)
            {
                data.Hp = 300 + 30 * (name - EName.MB1);
                data.Damage = 50;
                data.ItemDrop = 100;
                data.CountDrop = 10;
            }
            else
            {
                data.Hp = 20 + (int)name;
                data.Damage = 10;
                data.ItemDrop = 20;
                data.CountDrop = 1;
            }
            data.Hp *= scale;
            data.Damage *= scale;
            LstEnemyData.Add(data);
        }
    }
}
