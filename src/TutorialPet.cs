/*
 * Runs the pet tutorial reveal on real time, so it plays even while Time.timeScale is 0. A light
 * grows and spins, then the opening effect plays and the pet appears. After that the pet is set up
 * in PetCtrl, the pet skill button is shown, the time scale goes back to 1 and the panel hides.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class TutorialPet : MonoBehaviour
{
    public GameObject Pet,Light;
    public ParticleSystem EffectOpen;
    private void OnEnable()
    {
        Pet.SetActive(false);
        EffectOpen.gameObject.SetActive(false);
        transform.localScale = Vector3.one;
        Light.transform.localScale = Vector3.zero;
        StartCoroutine(ShowPet());
    }
    public IEnumerator ShowPet()
    {
        // Realtime waits together with SetUpdate(true) ignore the time scale. About 4.6 s (0.1 + 2
        // + 0.5 + 2) pass before the pet is set up.
        yield return new WaitForSecondsRealtime(0.1f);
        Light.transform.DOScale(new Vector3(0.5f, 0.5f), 1).SetEase(Ease.Linear).SetUpdate(true);
        Light.transform.DORotate(new Vector3(0, 0, 360), 5, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetUpdate(true);
        yield return new WaitForSecondsRealtime(2);
        EffectOpen.gameObject.SetActive(true);
        var effectOpenMain = EffectOpen.main;
        // Unscaled time lets the opening particles animate even when the time scale is 0.
        effectOpenMain.useUnscaledTime = true;
        yield return new WaitForSecondsRealtime(0.5f);
        Pet.SetActive(true);
        yield return new WaitForSecondsRealtime(2);
        PetCtrl.Ins.SetPet();
        GamePlayMng.Ins.BtnSkillPet.SetActive(true);
        // Time resumes only here, after the pet and its skill button are ready.
        Time.timeScale = 1;
        gameObject.SetActive(false);
    }
}
