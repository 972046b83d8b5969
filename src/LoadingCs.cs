/*
 * Fills a loading bar in random steps while the loading sound plays, then tells MainMenuCs to show
 * list entry 0.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingCs : MonoBehaviour
{
    public Image LoadingFill;


    void OnEnable()
    {
        LoadingFill.fillAmount = 0;
        StartCoroutine(LoadingRoutine());
        StartCoroutine(WaitSound());
    }
    IEnumerator WaitSound()
    {
        yield return new WaitUntil(() => SoundController.Ins);
        SoundController.Ins.PlaySound(SoundController.Ins.Loading, 1);
    }


    IEnumerator LoadingRoutine()
    {
        yield return new WaitForSeconds(0.1f);

        while (LoadingFill.fillAmount < 1)
        {
            // Each step adds 0.05 to 0.15, so a full bar takes about 7 to 20 steps; Image clamps
            // fillAmount to 1, which lets the loop end on the step that reaches it.
            LoadingFill.fillAmount = LoadingFill.fillAmount + Random.Range(0.05f, 0.15f);

            if (LoadingFill.fillAmount >= 1)
            {
                yield return new WaitForSeconds(0.01f);
            }
            else
            {
                yield return new WaitForSeconds(Random.Range(0.002f, 0.5f));
            }
        }

        MainMenuCs.Ins.ChangeScene(0);

    }



}
