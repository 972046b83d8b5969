/*
 * Keeps the sound and music toggles, stored in PlayerPrefs "Sound" and "Music", where a missing
 * key means on. OnEnable loads both into fields, sets the button sprites, and starts or stops
 * SoundController.Ins.Backgound. The settings button slides the two toggle buttons out below it or
 * back onto it. The music toggle acts on the background source directly; the sound toggle here
 * changes only the pref and the sprite.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SettingCs : MonoBehaviour
{
       public Sprite SoundOn;
    public Sprite SoundOff;
    public Sprite MusicOn;
    public Sprite MusicOff;

    /// <summary>
    /// These mirror the prefs, so the toggles flip the fields instead of rereading PlayerPrefs.
    /// </summary>
    private bool _music;
    private bool _sound;

    public Image BtnSound;
    public Image BtnMusic;
    public Image BtnSetting;
    public bool IsOpen;

    void OnEnable()
    {
        IsOpen = false;
        // Any non-zero stored value counts as on.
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
            // Volume is set to 1 before Play every time music is found to be on.
            SoundController.Ins.Backgound.volume = 1;
            SoundController.Ins.Backgound.Play();
        }
        else
        {
            _music = false;
            BtnMusic.sprite = MusicOff;
            SoundController.Ins.Backgound.Stop();
        }
    }

    public void BtnSettingOnclick()
    {
        if (IsOpen == false)
        {
            IsOpen = true;
            // Killing running moves first lets a tap during a tween retarget from the current
            // position.
            BtnMusic.transform.DOKill();
            BtnSound.transform.DOKill();
            // These are world-space offsets: music ends 1 unit and sound 2 units below the
            // settings button.
            BtnMusic.transform.DOMove(BtnSetting.transform.position + new Vector3(0,-1), 0.3f).SetEase(Ease.Linear);
            BtnSound.transform.DOMove(BtnSetting.transform.position + new Vector3(0,-2), 0.3f).SetEase(Ease.Linear);
            

        }
        else
        {
            IsOpen = false;
            BtnMusic.transform.DOKill();
            BtnSound.transform.DOKill();
             // Closing sends both buttons back onto the settings button's position.
             BtnSound.transform.DOMove(BtnSetting.transform.position, 0.3f).SetEase(Ease.Linear);
            BtnMusic.transform.DOMove(BtnSetting.transform.position, 0.3f).SetEase(Ease.Linear);
            

        }
SoundController.Ins.PlaySound(SoundController.Ins.ClickBtnUi);
    }

    public void BtnMusicOnClick()
    {
        if (_music == true)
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
        SoundController.Ins.PlaySound(SoundController.Ins.ClickBtnUi);
    }

    public void BtnSoundOnClick()
    {
        if (_sound == true)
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
        // The click sound plays after the new "Sound" value is written.
        SoundController.Ins.PlaySound(SoundController.Ins.ClickBtnUi);
    }

    public void BtnMoreOnclick()
    {
    }

    public void BtnRateOnclick()
    {
    }
}
