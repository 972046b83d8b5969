/*
 * Keeps a static reference to the popup objects and opens them on request; a win also records
 * level progress before the win popup appears.
 */
using UnityEngine;

public class PopupManager : MonoBehaviour
{
    public static PopupManager Instance;
    public GameObject SettingScene;
    public GameObject PauseScene;
    public GameObject GameOverScene;
    public GameObject WinScene;
    public GameObject ReviveScene;
    public GameObject TobeContinueScene;
    public int CurSceneId = 0;
    public void Awake()
    {
        Instance = this;

    }
    public void ShowWin()
    {
        int idTopic = PlayerPrefs.GetInt("Idmap", 0);
        int level = PlayerPrefs.GetInt("Level", 1);
        int maxStage = PlayerPrefs.GetInt("MaxStage", 1);


        // Idmap 19 only marks itself passed and unlocks nothing after it. Any other Idmap, say 3,
        // marks entry 3 passed and entry 4 unlocked, and a Level of 10 or more also raises
        // MaxStage by one.
        if (idTopic == 19)
        {
            DataController.Ins.LstLvPP[idTopic].IsPassed = true;

            DataController.Ins.SaveDataLevel();

        }
        else
        {
            if (level >= 10)
            {
                PlayerPrefs.SetInt("MaxStage", maxStage + 1);
            }


            DataController.Ins.LstLvPP[idTopic].IsPassed = true;
            DataController.Ins.LstLvPP[idTopic + 1].Unlock = true;
            DataController.Ins.SaveDataLevel();
        }

        WinScene.SetActive(true);
    }
    public void ShowEnd()
    {
        GameOverScene.SetActive(true);
    }
    public void ShowPause()
    {
        PauseScene.SetActive(true);
    }
}
