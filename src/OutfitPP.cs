/// <summary>
/// One outfit of DataController.Ins.LstOutfitPP; Hp is the player's health in it.
/// </summary>
[System.Serializable]
public class OutfitPP
{
    public float Hp;
    public int Cost;
    public int TypeUnlock;
    public bool Unlock;
    public bool IsEquiped;
}
