/*
 * Loads each level's wave data from Resources/Levels/Level{n} JSON and spawns enemies wave by wave
 * through PoolManager. OnEnable runs NextLevel, which calls StartGame after 0.1 s; LoadMapLevel
 * then starts the chained CreatWave coroutines, and each one hands its spawning to CreatEnemies.
 * CheckCountEnemy counts kills down from the NteNormal enemy total and decides the win or the move
 * to the next level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable so JsonUtility and the inspector can fill it.
/// </summary>
[System.Serializable]
public class PathInfor
{
    public string PathName;
    public int PathIndex;
    public List<Vector3> Points;
}

public class MapManager : MonoBehaviour
{
    public static MapManager Ins;
    [SerializeField]
    LevelInfo mapinfor;

    public int Level = 1;
    public int NumE;
    int turn;
    public List<Transform> LstPosEscapade;
    public GameObject PathGroup;
    public GameObject Player;

    public List<int> LstEnemyCount;
    private void Awake()
    {
        Ins = this;
    }

    void OnEnable()
    {
        // Idmap is zero-based; Level is one-based and names the JSON file.
        Level = PlayerPrefs.GetInt("Idmap", 0) + 1;

        if (DataController.Ins != null)
        {
            DataController.Ins.LoadDataEnemyLevel(Level);
        }

        Player.SetActive(true);
        StartCoroutine(NextLevel());
    }

    public void StartGame()
    {
        LoadMapLevel();      
    }

    public void StopAll()
    {
        StopAllCoroutines();
    }

    //Load map từ file json
    private void LoadMapLevel()
    {
        //Load khởi tạo map
        TextAsset jsonTextFile = Resources.Load<TextAsset>("Levels/" + "Level" + Level); //Load file json nếu đặt trong thư mục Resources/Levels/

        if (jsonTextFile)
        {
            mapinfor = JsonUtility.FromJson<LevelInfo>(jsonTextFile.text);

            // Holds one count per turn of every type, while NumE below adds only NteNormal turns.
            LstEnemyCount = new List<int>();
            for (int i = 0; i < mapinfor.Turns.Count; i++)
            {
                LstEnemyCount.Add(mapinfor.Turns[i].EProperties.Count);
            }

            NumE = 0;
            int idWave = 1;
            foreach (TurnInfor wave in mapinfor.Turns)
            {
                if (wave.TurnType == TurnType.NteNormal)
                {
                    NumE += wave.EProperties.Count;
                }

                // TurnIds run 1, 2, 3… in list order and are copied to each spawned enemy's Wave.
                wave.TurnId = idWave;
                idWave++;
            }

            turn = 0;
            // A level with no turns spawns nothing, so CheckCountEnemy is never reached and no win
            // follows.
            if (mapinfor.Turns.Count > 0)
                StartCoroutine(CreatWave(mapinfor.Turns[turn]));
        }
        else
        {
            Debug.Log("Không tồn tại Level" + Level);
        }
    }

    //Tạo ra kẻ địch
    IEnumerator CreatWave(TurnInfor wave)
    {
        // Shows the zero-based turn index.
        GamePlayMng.Ins.TxtWave.text = turn.ToString();
        // Each wave waits its own TimeCreatTurn before the next is chained, so delays add up: 2
        // and 3 start the second wave at 5 s, whatever spawning is still running.
        yield return new WaitForSeconds(wave.TimeCreatTurn);

        switch (wave.TurnType)
        {
            case TurnType.NteNormal:
                StartCoroutine(CreatEnemies(wave));
                break;
        
        }

        if (turn < mapinfor.Turns.Count - 1)
        {
            turn += 1;
            StartCoroutine(CreatWave(mapinfor.Turns[turn]));
        }
    }

    //Tạo ra kẻ địch
    IEnumerator CreatEnemies(TurnInfor wave)
    {
        // Herd waves spawn every enemy at the shared PathPosVector3, Single waves at each enemy's
        // StartPos, Frequency seconds apart.
        if (wave.FlyStyle == FlyStyle.Herd)
        {
            WaitForSeconds wait = new WaitForSeconds(wave.Frequency);

            foreach (EnemyProperties enemy in wave.EProperties)
            {
                float timeSpeed = 1f;
                Enemy enemyObj = PoolManager.Instance.CreateEnemyHerd(enemy.Name, wave.IdPath, wave.EndFlyStyle, wave.TurnDuration, wave.PathPosVector3, wave.Overturned, wave.Join);
                enemyObj.Wave = wave.TurnId;
                enemyObj.Tweener.timeScale = timeSpeed;
                enemyObj.IsAtk = enemy.IsAtk;
                enemyObj.IsChild = false;

                yield return wait;
            }
        }
        else if (wave.FlyStyle == FlyStyle.Single)
        {
            WaitForSeconds wait = new WaitForSeconds(wave.Frequency);
            float timeSpeed = 1f;
            foreach (EnemyProperties enemy in wave.EProperties)
            {
                Enemy enemyObj = PoolManager.Instance.CreateEnemySingle(enemy.Name, wave.IdPath, wave.EndFlyStyle, wave.TurnDuration, enemy.StartPos, wave.Overturned, wave.Join);
                enemyObj.Wave = wave.TurnId;
                enemyObj.Tweener.timeScale = timeSpeed;
                enemyObj.IsAtk = enemy.IsAtk;
                enemyObj.IsChild = false;

                yield return wait;
            }
        }
    }

    public void CheckCountEnemy()
    {
        // Every call counts one enemy down: with NumE 12, the twelfth call ends the level.
        NumE -= 1;
        if (NumE <= 0)
        {
            // GameMode 0 plays a single level and wins 4 s later; other modes chain levels up to
            // 50 and then end.
            if (PlayerPrefs.GetInt("GameMode", 0) == 0)
            {
                Invoke(nameof(ShowWinGame), 4f);
                return;
            }
            if (Level < 50)
            {
                Level += 1;
                StartCoroutine(NextLevel());
            }
            else
            {
                Invoke(nameof(ShowEndGame), 3.5f);
            }
        }
    }

    IEnumerator NextLevel()
    {
        yield return new WaitForSeconds(0.1f);
        StartGame();
    }

    public void ShowWinGame()
    {
        // Checked again after the delay because the player may have died in the meantime.
        if (!GamePlayMng.Ins.PlayerDie)
        {
            if (PlayerPrefs.GetInt("Tutorial", 0) == 0)
            {
                // Marks the tutorial done, so GamePlayMng's OnEnable stops scheduling it.
                PlayerPrefs.SetInt("Tutorial", 1);
            }

            PlayerMove.Ins.IsWin = true;
            PlayerControl.Ins.PlayerWin();
            Time.timeScale = 1;
            GamePlayMng.Ins.LevelComplete();
        }
    }

    public void ShowEndGame()
    {
        if (!GamePlayMng.Ins.PlayerDie)
        {
            // Same as ShowWinGame except it neither calls PlayerWin nor touches the Tutorial pref.
            PlayerMove.Ins.IsWin = true;
            Time.timeScale = 1;
            GamePlayMng.Ins.LevelComplete();
        }
    }

    void OnDisable()
    {
        // Drops any pending ShowWinGame or ShowEndGame.
        CancelInvoke();
    }

  
}
