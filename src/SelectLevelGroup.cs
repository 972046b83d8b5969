/*
 * Holds the shared level-button sprites and exposes itself through Ins, set in Awake. On each
 * enable it hides every LevelItemCs, then starts the loading coroutine a step later. That
 * coroutine finds the highest unlocked level and scrolls Content to it. It then reveals the
 * buttons one at a time, 0.05 s apart, configuring each through LoadDataLevelPoints. OnDisable
 * hides them all again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectLevelGroup : MonoBehaviour
{
    public static SelectLevelGroup Ins;
    public List<LevelItemCs> LevelItem;
    public Sprite LvBoss;
    public Sprite LvBossUnLock;
    public Sprite lvLock;
    public Sprite LvPass;
    public Sprite lvCur;
    public int MaxLv;

    public Transform Content;

    void Awake()
    {
        SelectLevelGroup.Ins = this;
    }

    void OnEnable()
    {
       
        for (int i = 0; i < LevelItem.Count; i++)
        {
            LevelItem[i].gameObject.SetActive(false);
        }
         StartCoroutine(WaitData());
    }

    IEnumerator WaitData()
    {
        yield return new WaitForSeconds(0.001f);
         StartCoroutine(LoadLevelPoints());
    }

    public IEnumerator LoadLevelPoints()
    {
        // MaxLv ends as the last unlocked index; with levels 0 to 12 unlocked it is 12. It is
        // never reset, so with none unlocked it keeps its earlier value. LstLvPP needs at least
        // LevelItem.Count entries.
        for (int i = 0; i < LevelItem.Count; i++)
        {
            if (DataController.Ins.LstLvPP[i].Unlock == true)
            {
                MaxLv = i;
            }

            LevelItem[i].gameObject.SetActive(false);
        }

        if (MaxLv > 9)
        {
            // Subtracting the item's world x moves Content so that item lands near x = 0; y is set
            // to 0.
            Content.position = new Vector3(
                Content.position.x - LevelItem[MaxLv].transform.position.x,
                0);
        }

        for (int i = 0; i < LevelItem.Count; i++)
        {
            LevelItem[i].gameObject.SetActive(true);
            LevelItem[i].LoadDataLevelPoints(i, MaxLv);
            yield return new WaitForSeconds(0.05f);
        }
    }

    void OnDisable()
    {
        for (int i = 0; i < LevelItem.Count; i++)
        {
            LevelItem[i].gameObject.SetActive(false);
        }
    }
}
