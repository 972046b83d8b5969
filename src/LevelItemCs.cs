/*
 * Drives one level button on the level-select screen. LoadDataLevelPoints is called with the
 * button's index. It pops the button in with a bounce tween, numbers it, and picks its sprite and
 * marker objects from the Unlock, TypeLv and IsPassed flags of DataController.Ins.LstLvPP[Id],
 * using sprites stored on SelectLevelGroup.Ins. Clicking an unlocked button plays a sound, then
 * after a short delay saves Stage, Lv and Id to PlayerPrefs and loads build scene 1.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelItemCs : MonoBehaviour
{
    public int Id;
    /// <summary>
    /// Stage and Lv are not assigned in this class; ClickRoutine saves whatever values they hold.
    /// </summary>
    public int Stage;
    public int Lv;
    public Text Txtlevel;
    public Image ImgLv;
    public GameObject Riu;
    public GameObject Skull;
    /// <summary>
    /// False from each enable until the pop-in tween started by LoadDataLevelPoints completes.
    /// </summary>
    public bool IsStart;

    void OnEnable()
    {
        IsStart = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Registered once in Start rather than in OnEnable, so disabling and re-enabling the
        // object does not add duplicate click handlers.
        GetComponent<Button>().onClick.AddListener(BtnLevelOnClick);
    }

    // Update is called once per frame
    public void Update() { }

    public void LoadDataLevelPoints(int id, int maxlv)
    {
        // Starting from zero scale keeps the button hidden until the 0.5 s OutBounce tween grows
        // it to full size.
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce).OnComplete(() => { IsStart = true; });
        Id = id;
        // The label is one-based: Id 4 shows "5".
        Txtlevel.text = (Id + 1).ToString();
        GetComponent<Button>().transition = Selectable.Transition.SpriteSwap;
        // Unlocked bosses (TypeLv 2) use LvBossUnLock with Skull shown, whether passed or not.
        // Unlocked passed levels use LvPass with no marker. Unlocked unpassed levels use lvCur
        // with Riu shown. Locked items use LvBoss or lvLock with both markers hidden.
        if (DataController.Ins.LstLvPP[Id].Unlock == true)
        {
            if (DataController.Ins.LstLvPP[Id].TypeLv == 2)
            {
                if (DataController.Ins.LstLvPP[Id].IsPassed == true)
                {
                    ImgLv.sprite = SelectLevelGroup.Ins.LvBossUnLock;
                    Riu.SetActive(false);
                    Skull.SetActive(true);
                }
                else
                {
                    ImgLv.sprite = SelectLevelGroup.Ins.LvBossUnLock;
                    Riu.SetActive(false);
                    Skull.SetActive(true);
                }
            }
            else
            {
                if (DataController.Ins.LstLvPP[Id].IsPassed == true)
                {
                    ImgLv.sprite = SelectLevelGroup.Ins.LvPass;
                    Riu.SetActive(false);
                    Skull.SetActive(false);
                }
                else
                {
                    ImgLv.sprite = SelectLevelGroup.Ins.lvCur;
                    Riu.SetActive(true);
                    Skull.SetActive(false);
                }
            }
        }
        else
        {
            if (DataController.Ins.LstLvPP[Id].TypeLv == 2)
            {
                ImgLv.sprite = SelectLevelGroup.Ins.LvBoss;
                Riu.SetActive(false);
                Skull.SetActive(false);
            }
            else
            {
                ImgLv.sprite = SelectLevelGroup.Ins.lvLock;
                Riu.SetActive(false);
                Skull.SetActive(false);
            }
        }
        // Resizes the image to the pixel size of whichever sprite was just chosen.
        ImgLv.SetNativeSize();
    }

    public void BtnLevelOnClick()
    {
        // Clicks on locked levels do nothing, with no sound.
        if (DataController.Ins.LstLvPP[Id].Unlock == true)
        {
            SoundController.Ins.PlaySound(SoundController.Ins.ClickLevel);
            StartCoroutine(ClickRoutine());
            Debug.Log("click");
        }
    }

    private IEnumerator ClickRoutine()
    {
        // WaitForSeconds uses scaled time, so this wait stalls while Time.timeScale is 0.
        yield return new WaitForSeconds(0.1f);
        // Keys "Stage", "Level" and "Idmap" are written before the load so the next scene can read
        // them.
        PlayerPrefs.SetInt("Stage",Stage);
        PlayerPrefs.SetInt("Level",Lv);
        PlayerPrefs.SetInt("Idmap",Id);
        SceneManager.LoadScene(1);
    }
}
