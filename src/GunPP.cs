/// <summary>
/// One weapon of DataController.Ins.LstGunPP; its index is the gun id.
/// </summary>
[System.Serializable]
public class GunPP
{
    public float DmgNormal;
    public float DmgUlti;
    public float FirerateNormal;
    public float FirerateUlti;
    public float Speed;
    public int Cost;
    // 0 bought with coins, 1 unlocked by a rewarded video.
    public int TypeUnlock;
    public bool Unlock;
    public bool IsEquiped;
}
