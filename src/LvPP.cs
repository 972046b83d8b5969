/// <summary>
/// One map of DataController.Ins.LstLvPP; its index is Idmap.
/// </summary>
[System.Serializable]
public class LvPP
{
    // 1 a normal level, 2 a boss level.
    public int TypeLv;
    public bool Unlock;
    public bool IsPassed;
    // Set once the first clear's full bonus is paid.
    public bool IsFirst;
}
