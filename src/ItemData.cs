/// <summary>
/// One pickup value of DataController.Ins.LstItemData.
/// </summary>
[System.Serializable]
public class ItemData
{
    public int Value;
}
