/*
 * Keeps one persistent audio controller. It owns a pool of sources for sound effects, which grows
 * when every source is busy, and one source for background music. Sounds follow the Sound player
 * preference and music follows the Music preference. The first instance becomes Ins and survives
 * scene loads, and later copies destroy themselves. The many clip fields are assigned in the
 * inspector and passed to PlaySound by callers such as the unlock popups.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public static SoundController Ins;
    /// <summary>
    /// The effect pool: PlaySound reuses any idle source and appends a new one when none is free,
    /// so the list only grows.
    /// </summary>
    public List<AudioSource> Sources;
    public AudioSource Backgound;
    public List<AudioClip> Bg;

    [Header("OtherSound")]
    public AudioClip ClickLevel;
    public AudioClip ClickBtnUi;
    public AudioClip ClickTabShop;
    public AudioClip ClickOpenItem;
    public AudioClip Error;
    public AudioClip Loading;
    public AudioClip ChangeStage;
    public AudioClip UltiPlayer;

    [Header("PopupSound")]
    public AudioClip Lose;
    public AudioClip Win;


    [Header("WeaponSound")]
    public AudioClip G1;
    public AudioClip G2;
    public AudioClip G3;
    public AudioClip G4;
    public AudioClip G5;
    public AudioClip G6;
    public AudioClip G7;
    [Header("PetSound")]
    public AudioClip P1;
    public AudioClip P2;
    [Header("EnemySound")]
    public AudioClip E1Atk;
    public AudioClip E1Die;
    public AudioClip E2Die;
    public AudioClip E3Die;
    public AudioClip E4Die;
    public AudioClip E5Die;

    public AudioClip E6Atk;
    public AudioClip E6Die;

    public AudioClip E7Atk;
    public AudioClip E7Die;

    public AudioClip E8Atk;
    public AudioClip E8Die;

    public AudioClip E9Atk;
    public AudioClip E9Die;

    public AudioClip E10Atk;
    public AudioClip E10Die;

    public AudioClip E11Atk;
    public AudioClip E11Die;

    public AudioClip E12Atk;
    public AudioClip E12Die;

    public AudioClip E13Atk;
    public AudioClip E13Die;

    public AudioClip E14Atk;
    public AudioClip E14Die;

    public AudioClip E15Atk;
    public AudioClip E15Die;

    public AudioClip E16Atk;
    public AudioClip E16Die;

    public AudioClip E17Atk;
    public AudioClip E17Die;

    public AudioClip E18Atk;
    public AudioClip E18Die;

    public AudioClip E19Atk;
    public AudioClip E19Die;

    public AudioClip E20Atk;
    public AudioClip E20Die;

    [Header("MBSound")]
    public AudioClip MB1Atk1;
    public AudioClip MB1Atk2;

    public AudioClip MB2Atk1;
    public AudioClip MB2Atk2;

    public AudioClip MB3Atk1;
    public AudioClip MB3Atk2;
    public AudioClip MB3Atk3;

    public AudioClip MB4Atk1;
    public AudioClip MB4Atk2;

    public AudioClip MB5Atk1;
    public AudioClip MB5Atk2;

    public AudioClip MB6Atk1;
    public AudioClip MB6Atk2;
    public AudioClip MB6Atk3;
    public AudioClip MB6Die;

    public AudioClip MB7Atk1;
    public AudioClip MB7Atk2;
    public AudioClip MB7Atk3;
    public AudioClip MB7Die;

    public AudioClip Mb8atk1;
    public AudioClip Mb8atk2;
    public AudioClip Mb8atk3;
    public AudioClip Mb8die;
   
    public AudioClip Mb9atk1;
    public AudioClip Mb9atk2;
    public AudioClip Mb9atk3;
    public AudioClip Mb9die;

    public AudioClip Mb10atk1;
    public AudioClip Mb10atk2;
    public AudioClip Mb10Blink;
    public AudioClip Mb10die;

    [Header("BossSound")]
    public AudioClip Boss2Atk1;
    public AudioClip Boss2Atk2;
    public AudioClip Boss2Atk3;
    public AudioClip Boss2Atk4;

    [Header("ObjSound")]
    public AudioClip Coin1;
    public AudioClip Cooldown1;
    public AudioClip Hp1;

    [Header("BgSound")]
    public AudioClip Home;
    public AudioClip Map;
    public AudioClip Shop;
    private void Awake()
    {
        // The first controller to wake is kept across scene loads. A copy that arrives with a
        // later scene destroys its whole object and leaves Ins unchanged.
        if (Ins == null)
        {
            Ins = this;
            DontDestroyOnLoad(this);
        }
        else if (Ins != this)
            Destroy(gameObject);

    }

    public void PlaySound(AudioClip clip, float volume = 1)
    {
        // The first idle source in list order is taken, so overlapping sounds each play on their
        // own source.
        foreach (var source in Sources)
        {
            if (!source.isPlaying)
            {
                // "Sound" defaults to 1, which means on. When it is off, the clip still plays at
                // volume 0. Busy sources keep their own volume.
                if (PlayerPrefs.GetInt("Sound", 1) == 1) source.volume = volume;
                else
                    source.volume = 0;
                source.clip = clip;
                source.Play();
                return;
            }
        }
        // Every source is busy. A new one is added to this object and kept for later calls; for
        // example, with three sources all playing, a fourth is created and Sources.Count becomes
        // 4.
        AudioSource s = gameObject.AddComponent<AudioSource>();
        s.clip = clip;
        if (PlayerPrefs.GetInt("Sound", 1) == 1) s.volume = volume;
        else
            s.volume = 0;
        s.Play();
        Sources.Add(s);
    }
    /// <summary>
    /// The volume defaults to 0, so callers must pass a volume to hear music. When Music is off,
    /// the clip still starts but at volume 0.
    /// </summary>
    public void PlayMusic(AudioClip clip, float volume = 0, bool loop = true)
    {
        if (PlayerPrefs.GetInt("Music", 1) == 1) Backgound.volume = volume;
        else
            Backgound.volume = 0;
        Backgound.clip = clip;
        Backgound.loop = loop;
        Backgound.Play();
    }
    public void StopBgMusic()
    {
        // Pauses the music source. The next PlayMusic call assigns a clip and plays it again.
        Backgound.Pause();
    }
}
