/// <summary>
/// One pet of DataController.Ins.LstPetPP; its index is the pet id.
/// </summary>
[System.Serializable]
public class PetPP
{
    public float DmgNormal;
    public float DmgUlti;
    public float FirerateNormal;
    public float FirerateUlti;
    public float Speed;
    public int Cost;
    public int TypeUnlock;
    public bool Unlock;
    public bool IsEquiped;
}
