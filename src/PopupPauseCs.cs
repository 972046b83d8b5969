/*
 * Runs the pause popup: four layers bounce in from below, and the sound and music buttons show the
 * on or off state kept in PlayerPrefs. Resume drops the layers away and counts down before it sets
 * Time.timeScale to 1 and clears GamePlayMng.Ins.IsPause; Quit and Restart play the same drop and
 * then load a scene. Tweens use SetUpdate(true) and waits use real time, so everything moves while
 * Time.timeScale is 0.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PopupPauseCs : MonoBehaviour
{
    public Sprite SoundOn;
    public Sprite SoundOff;
    public Sprite MusicOn;
    public Sprite MusicOff;

    private bool _music;
    private bool _sound;


    public Image BtnSound;
    public Image BtnMusic;


    public GameObject Layer1;
    public GameObject Layer2;
    public GameObject Layer3;
    public GameObject Layer4;

    public GameObject PnPause;
    public Text TxtCountdown;
    public int Countdown;


    public Text TxtCoin;
    public Text TxtLevel;




    private void OnEnable()
    {
        PnPause.SetActive(true);
        TxtCountdown.gameObject.SetActive(false);
        SetImgSoundAndMusic();
        StartCoroutine(ShowAnimOpen());
    }
    /// <summary>
    /// Each layer is first placed at y -5, so a reopened popup starts from the same spot. The
    /// layers then land at y 0, 1.3, 1.5 and 2.5 in the order Layer1, Layer3, Layer2, Layer4, each
    /// starting 0.02 to 0.05 real seconds after the one before.
    /// </summary>
    IEnumerator ShowAnimOpen()
    {

        Layer1.transform.position = new Vector3(0, -5);
        Layer2.transform.position = new Vector3(0, -5);
        Layer3.transform.position = new Vector3(0, -5);
        Layer4.transform.position = new Vector3(0, -5);


        Layer1.transform.DOMove(new Vector3(0, 0), 0.5f).SetEase(Ease.OutBounce).SetUpdate(true);

        yield return new WaitForSecondsRealtime(0.05f);

        Layer3.transform.DOMove(new Vector3(0, 1.3f), 0.5f).SetEase(Ease.OutBounce).SetUpdate(true);

        yield return new WaitForSecondsRealtime(0.05f);

        Layer2.transform.DOKill();
        // Resetting the tilt to -10 degrees makes the yoyo toward 10 swing through the full 20
        // degrees, one second each way.
        Layer2.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -10));

        // The endless rotation begins only after Layer2 lands; it keeps running until killed, and
        // the open, resume and close paths each kill the last one before they start another.
        Layer2.transform.DOMove(new Vector3(0, 1.5f), 0.5f).SetEase(Ease.OutBounce).SetUpdate(true).OnComplete(() =>
        {
            Layer2.transform.DORotate(new Vector3(0, 0, 10), 1f).
                SetEase(Ease.Linear).
                 SetLoops(-1, LoopType.Yoyo).SetUpdate(true);

        });
        yield return new WaitForSecondsRealtime(0.02f);

        Layer4.transform.DOMove(new Vector3(0, 2.5f), 0.5f).SetEase(Ease.OutBounce).SetUpdate(true);

    }
    /// <summary>
    /// Any stored value other than 0 counts as on, and a missing key defaults to 1, so a new player
    /// starts with both on; the bools set here are what the toggle buttons flip.
    /// </summary>
    public void SetImgSoundAndMusic()
    {
        if (PlayerPrefs.GetInt("Sound", 1) != 0)
        {
            _sound = true;
            BtnSound.sprite = SoundOn;
        }
        else
        {
            _sound = false;
            BtnSound.sprite = SoundOff;
        }
        if (PlayerPrefs.GetInt("Music", 1) != 0)
        {
            _music = true;
            BtnMusic.sprite = MusicOn;
        }
        else
        {
            _music = false;
            BtnMusic.sprite = MusicOff;
        }
    }
    /// <summary>
    /// Turning music on sets the Backgound volume back to 1 before playing, which undoes any
    /// lowering such as PopupWin's fade.
    /// </summary>
    public void BtnMusicOnClick()
    {
        if (_music)
        {
            _music = false;
            PlayerPrefs.SetInt("Music", 0);
            BtnMusic.sprite = MusicOff;
            SoundController.Ins.Backgound.Stop();
        }
        else
        {
            _music = true;
            PlayerPrefs.SetInt("Music", 1);
            BtnMusic.sprite = MusicOn;
            SoundController.Ins.Backgound.volume = 1;
            SoundController.Ins.Backgound.Play();
        }
    }
    /// <summary>
    /// Only the stored Sound flag and the icon change here; no audio source is touched.
    /// </summary>
    public void BtnSoundOnClick()
    {
        if (_sound)
        {
            _sound = false;
            PlayerPrefs.SetInt("Sound", 0);
            BtnSound.sprite = SoundOff;
        }
        else
        {
            _sound = true;
            PlayerPrefs.SetInt("Sound", 1);
            BtnSound.sprite = SoundOn;
        }

    }
    /// <summary>
    /// Invoke counts scaled time, so while Time.timeScale is 0 the Quit call waits until
    /// ShowAnimClose sets it back to 1, about 0.8 real seconds later, and then 0.1 seconds more.
    /// </summary>
    public void BtnQuitOnClick()
    {
        StartCoroutine(ShowAnimClose());
        Invoke("Quit", 0.1f);


    }
    public void Quit()
    {
        // Set before build index 0 loads, because MainMenuCs reads IdScene to pick its LstScene
        // entry; 1 opens entry 1 rather than entry 0.
        DataController.Ins.IdScene = 1;
        SceneManager.LoadScene(0);
    }
    public void BtnRestartOnClick()
    {
        StartCoroutine(ShowAnimClose());
        Invoke("Restart", 0.1f);
    }
    public void Restart()
    {
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// The text shows 3 at once, and TimeCountDown lowers it once per real second, so it reads 3,
    /// 2, 1, 0 and play resumes about 3.8 real seconds after the tap.
    /// </summary>
    public void BtnResumeOnClick()
    {
        PnPause.SetActive(false);
        Countdown = 3;
        TxtCountdown.text = Countdown.ToString();
        TxtCountdown.gameObject.SetActive(true);
        StartCoroutine(TimeCountDown());
    }
    public IEnumerator TimeCountDown()
    {
        Layer1.transform.DOMove(new Vector3(0, -7), 0.5f).SetEase(Ease.OutBounce).SetUpdate(true);

        yield return new WaitForSecondsRealtime(0.1f);

        Layer3.transform.DOMove(new Vector3(0, -7), 0.5f).SetEase(Ease.OutBounce).SetUpdate(true);

        yield return new WaitForSecondsRealtime(0.1f);

        Layer2.transform.DOKill();
        Layer2.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -10));

        Layer2.transform.DOMove(new Vector3(0, -7), 0.5f).SetEase(Ease.OutBounce).SetUpdate(true).OnComplete(() =>
        {
            Layer2.transform.DORotate(new Vector3(0, 0, 10), 1f).
                SetEase(Ease.Linear).
                 SetLoops(-1, LoopType.Yoyo).SetUpdate(true);

        });
        yield return new WaitForSecondsRealtime(0.1f);

        Layer4.transform.DOMove(new Vector3(0, -7), 0.5f).SetEase(Ease.OutBounce).SetUpdate(true);


        yield return new WaitForSecondsRealtime(0.5f);

        while (Countdown > 0)
        {
            yield return new WaitForSecondsRealtime(1);
            Countdown -= 1;
            TxtCountdown.text = Countdown.ToString();
        }
        // Deactivating the object stops its coroutines only at their next yield, so the IsPause
        // line after it still runs.
        Time.timeScale = 1;
        gameObject.SetActive(false);
        GamePlayMng.Ins.IsPause = false;
    }
    IEnumerator ShowAnimClose()
    {
        Layer1.transform.DOMove(new Vector3(0, -7), 0.5f).SetEase(Ease.OutBounce).SetUpdate(true);

        yield return new WaitForSecondsRealtime(0.1f);

        Layer3.transform.DOMove(new Vector3(0, -7), 0.5f).SetEase(Ease.OutBounce).SetUpdate(true);

        yield return new WaitForSecondsRealtime(0.1f);

        Layer2.transform.DOKill();
        Layer2.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -10));

        Layer2.transform.DOMove(new Vector3(0, -7), 0.5f).SetEase(Ease.OutBounce).SetUpdate(true).OnComplete(() =>
        {
            Layer2.transform.DORotate(new Vector3(0, 0, 10), 1f).
                SetEase(Ease.Linear).
                 SetLoops(-1, LoopType.Yoyo).SetUpdate(true);

        });
        yield return new WaitForSecondsRealtime(0.1f);

        Layer4.transform.DOMove(new Vector3(0, -7), 0.5f).SetEase(Ease.OutBounce).SetUpdate(true);


        yield return new WaitForSecondsRealtime(0.5f);
        // Normal time returns only after the drop has finished; this is what releases a Quit or
        // Restart waiting on Invoke.
        Time.timeScale = 1;



    }
}
