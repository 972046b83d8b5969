using UnityEngine;

/// <summary>
/// Picks the gameplay background: one per stage, so IdBg indexes each Scroll's LstMaterials.
/// </summary>
public class BgManager : MonoBehaviour
{
    public static BgManager Ins;
    public int IdBg;

    private void Awake()
    {
        Ins = this;
        // Stage is 1-based; stage 1 shows background 0.
        IdBg = Mathf.Max(0, PlayerPrefs.GetInt("Stage", 1) - 1);
    }
}
