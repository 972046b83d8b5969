/*
 * Shows one menu panel from LstScene at a time, starting with the index in
 * DataController.Ins.IdScene once that controller exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuCs : MonoBehaviour
{
    public static  MainMenuCs Ins;
    public List<GameObject> LstScene;
    private void Awake()
    {
        Ins = this;
    }

    private void OnEnable()
    {
        Application.targetFrameRate = 60;
        StartCoroutine(WaitData());
    }
    IEnumerator WaitData()
    {
        yield return new WaitUntil(() => DataController.Ins != null);

        ChangeScene(DataController.Ins.IdScene);
    }

    /// <summary>
    /// An id outside the list, such as -1, leaves every entry inactive; for id 1 with three
    /// entries, entries 0 and 2 go off and entry 1 goes on.
    /// </summary>
    public void ChangeScene(int id)
    {
        for (int i = 0; i < LstScene.Count; i++)
        {
            if (i == id)
            {
                LstScene[i].SetActive(true);
            }
            else
            {
                LstScene[i].SetActive(false);
            }
        }
    }
}
