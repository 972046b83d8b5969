/*
 * Runs the in-game HUD and round flow: resetting UI and state when enabled, scrolling four
 * background layers, refilling the player and pet skill gauges each frame, and firing their
 * ultimates on button or key press. Other components reach it through the static Ins, as
 * MapManager does when it calls LevelComplete, and the player and pet controllers' SkilCountDown
 * and TimeCountDown set how fast each gauge refills. While the Tutorial pref is 0, timed Invokes
 * first lock both skill buttons, then pause for the pet tutorial and unlock the buttons one at a
 * time. Ending a round and pausing may first show an interstitial on Android before the popup
 * opens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GamePlayMng : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so every other script's call goes to whichever instance woke last.
    /// </summary>
    public static GamePlayMng Ins;
    public GameObject GamePlay, Player;
    public bool IsPause;

    public int Score;
    /// <summary>
    /// Cleared by all three reset methods; while true, both skill handlers return at once and the
    /// win path (LevelComplete, FighterFly) does nothing.
    /// </summary>
    public bool PlayerDie;

    public Image HealthBar;
    public GameObject BtnPause;

    public GameObject BtnSkillPlayer;
    public Image SkilPlayerFill;
    public Image SkilPlayerIcon;
    /// <summary>
    /// While true, Update refills SkilPlayerFill each frame and clears this flag once the fill
    /// reaches 1; a skill click also clears it.
    /// </summary>
    public bool StartCountDownPlayer;

    public GameObject BtnSkillPet;
    public Image SkilPetFill;
    public Image SkilPetIcon;
    public bool StartCountDownPet;

    /// <summary>
    /// Makes the scale punch on a full gauge play once per fill; cleared on skill use and by
    /// ResetGameplay.
    /// </summary>
    public bool IsScalePlayer;
    public bool IsScalePet;

    public Text TxtCoin;
    public Text TxtTime;
    /// <summary>
    /// Elapsed round time in whole seconds, advanced by ChangeTxtTime through InvokeRepeating; that
    /// repeat stops counting while timeScale is 0.
    /// </summary>
    public float Seconds;

    public GameObject HpMiniBoss;
    public Image HpMiniBossFill;

    public List<Sprite> LstAvarPet;
    public Image PanelBlood;

    public GameObject TutHp;
    public GameObject TutMp;
    public GameObject TutPet;

    public GameObject ThisSkillPet;
    public ParticleSystem EffSkillPet;

    public GameObject ThisSkillPlayer;
    public ParticleSystem EffSkillPlayer;

    public bool IsRevive;

    public Text TxtWave, TxtLevel;

    /// <summary>
    /// All four lists are indexed by the same idBg in SetBg, so matching entries form one
    /// background set.
    /// </summary>
    public List<Sprite> LstLayerBg1, LstLayerBg2, LstLayerBg3, LstLayerBg4;
    public RawImage LayerBg1, LayerBg2, LayerBg3, LayerBg4;

    /// <summary>
    /// UV offset per second of Time.time for each layer; larger values scroll faster.
    /// </summary>
    public float SpeedLayer1, SpeedLayer2, SpeedLayer3, SpeedLayer4;

    public void Awake()
    {
        Ins = this;
    }
    void OnEnable()
    {
        Application.targetFrameRate = 60;

        // Idmap is zero-based and shown one-based: Idmap 0 displays "Level: 1".
        TxtLevel.text = "Level: " + (PlayerPrefs.GetInt("Idmap", 0)+1);
        ResetGameplay();
        AdsManager.Ins.HideBanner();
        if (PlayerPrefs.GetInt("Tutorial", 0) == 0)
        {
            // The 0.01 s delay lets SetTutorial run after ResetGameplay has restored full alpha,
            // so the dimming it applies sticks.
            this.Invoke(nameof(SetTutorial), 0.01f);           
            // These delays count scaled time, so while ShowTutPet holds timeScale at 0 the two
            // later calls stay pending.
            this.Invoke(nameof(ShowTutPet), 10);
            this.Invoke(nameof(ShowTutSkillPet), 15);
            this.Invoke(nameof(ShowTutSkillPlayer), 20);
        }
    }



    public void SetBg()
    {
        // Integer Random.Range excludes its max, so idBg is 0 or 1 and each list needs at least
        // two sprites.
        int idBg = Random.Range(0, 2);
        LayerBg1.texture = LstLayerBg1[idBg].texture;
        LayerBg2.texture = LstLayerBg2[idBg].texture;
        LayerBg3.texture = LstLayerBg3[idBg].texture;
        LayerBg4.texture = LstLayerBg4[idBg].texture;
    }

    public void SetTutorial()
    {
        BtnPause.SetActive(false);
        BtnSkillPet.SetActive(false);
        // Only the Button component is disabled, so the icon stays visible; Update reads this
        // enabled flag every frame to keep the icon at 0.3 alpha.
        BtnSkillPlayer.GetComponent<Button>().enabled = false;
        SkilPlayerFill.color = new Color(1, 1, 1, 0.3f);
        SkilPlayerIcon.color = new Color(1, 1, 1, 0.3f);
        BtnSkillPet.GetComponent<Button>().enabled = false;
        SkilPetFill.color = new Color(1, 1, 1, 0.3f);
        SkilPetIcon.color = new Color(1, 1, 1, 0.3f);
    }
    public void ShowTutPet()
    {
        Time.timeScale = 0;
        TutPet.SetActive(true);
    }
    public void ShowTutSkillPet()
    {
        ThisSkillPet.SetActive(true);
        BtnSkillPet.GetComponent<Button>().enabled = true;

        EffSkillPet.gameObject.SetActive(true);
        var main = EffSkillPet.main;
        // Unscaled time lets the highlight effect animate while ShowTutPet holds timeScale at 0.
        main.useUnscaledTime = true;

        SkilPetFill.color = new Color(1, 1, 1, 1);
        SkilPetIcon.color = new Color(1, 1, 1, 1);
    }
    public void ShowTutSkillPlayer()
    {
        ThisSkillPlayer.SetActive(true);
        BtnSkillPlayer.GetComponent<Button>().enabled = true;

        EffSkillPlayer.gameObject.SetActive(true);
        var main = EffSkillPlayer.main;
        main.useUnscaledTime = true;

        SkilPlayerFill.color = new Color(1, 1, 1, 1);
        SkilPlayerIcon.color = new Color(1, 1, 1, 1);
    }
    void Update()
    {
        // Time.time is scaled, so the layers freeze while paused; with speed 0.05, 10 s shifts a
        // layer by half a texture width.
        LayerBg1.uvRect = new Rect(Time.time * SpeedLayer1, 0, 1, 1);
        LayerBg2.uvRect = new Rect(Time.time * SpeedLayer2, 0, 1, 1);
        LayerBg3.uvRect = new Rect(Time.time * SpeedLayer3, 0, 1, 1);
        LayerBg4.uvRect = new Rect(Time.time * SpeedLayer4, 0, 1, 1);


        if (StartCountDownPlayer)
        {
            if (SkilPlayerFill.fillAmount < 1f)
            {               
                SkilPlayerFill.color = new Color(1, 1, 1, 0.3f);
                SkilPlayerIcon.color = new Color(1, 1, 1, 0.3f);

                // Adds 1/SkilCountDown per second, so an empty gauge fills in SkilCountDown
                // seconds: with 10, 0.1 per second, full after 10 s.
                SkilPlayerFill.fillAmount += (1.0f / PlayerControl.Ins.SkilCountDown) * Time.deltaTime;

            }
            else
            {
                StartCountDownPlayer = false;
                // Full brightness only when the button is enabled, so a tutorial-locked button
                // stays dimmed even with a full gauge.
                if (BtnSkillPlayer.GetComponent<Button>().enabled)
                {
                    SkilPlayerFill.color = new Color(1, 1, 1, 1);
                    SkilPlayerIcon.color = new Color(1, 1, 1, 1);
                }
                else
                {
                    SkilPlayerFill.color = new Color(1, 1, 1, 0.3f);
                    SkilPlayerIcon.color = new Color(1, 1, 1, 0.3f);
                }
                    
                SkilPlayerFill.fillAmount = 1;
                if (!IsScalePlayer)
                {
                    IsScalePlayer = true;
                    // Two Yoyo loops scale up to 1.2 over 0.2 s and back again, 0.4 s in all.
                    BtnSkillPlayer.transform.DOScale(new Vector3(1.2f, 1.2f), 0.2f).SetEase(Ease.InOutQuad).SetLoops(2, LoopType.Yoyo);
                }
            }
        }
        else
        {
            // Repeated every idle frame, so the icon alpha always follows the button's enabled
            // state.
            if (BtnSkillPlayer.GetComponent<Button>().enabled)
            {
                SkilPlayerFill.color = new Color(1, 1, 1, 1);
                SkilPlayerIcon.color = new Color(1, 1, 1, 1);
            }
            else
            {
                SkilPlayerFill.color = new Color(1, 1, 1, 0.3f);
                SkilPlayerIcon.color = new Color(1, 1, 1, 0.3f);
            }
        }

        if (StartCountDownPet)
        {
            if (SkilPetFill.fillAmount < 1f)
            {
                SkilPetFill.color = new Color(1, 1, 1, 0.3f);
                SkilPetIcon.color = new Color(1, 1, 1, 0.3f);

                // Same refill scheme as the player gauge, timed by the pet's TimeCountDown.
                SkilPetFill.fillAmount += (1.0f / PetCtrl.Ins.Pet.TimeCountDown) * Time.deltaTime;
            }
            else
            {
                StartCountDownPet = false;
                if (BtnSkillPet.GetComponent<Button>().enabled)
                {
                    SkilPetFill.color = new Color(1, 1, 1, 1);
                    SkilPetIcon.color = new Color(1, 1, 1, 1);
                }
                else
                {
                    SkilPetFill.color = new Color(1, 1, 1, 0.3f);
                    SkilPetIcon.color = new Color(1, 1, 1, 0.3f);
                }
                    

                SkilPetFill.fillAmount = 1;
                if (!IsScalePet)
                {
                    IsScalePet = true;
                    BtnSkillPet.transform.DOScale(new Vector3(1.2f, 1.2f), 0.2f).SetEase(Ease.InOutQuad).SetLoops(2, LoopType.Yoyo);
                }
            }
        }
        else
        {
            if (BtnSkillPet.GetComponent<Button>().enabled) {
                SkilPetFill.color = new Color(1, 1, 1, 1);
                SkilPetIcon.color = new Color(1, 1, 1, 1);
            }
            else
            {
                SkilPetFill.color = new Color(1, 1, 1, 0.3f);
                SkilPetIcon.color = new Color(1, 1, 1, 0.3f);
            }
                
        }

        // Keyboard shortcuts go through the same handlers, so the same PlayerDie and full-gauge
        // checks apply.
        if (Input.GetKeyDown(KeyCode.A)){
            BtnSkillPlayerOnClick();
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            BtnSkillPetOnClick();
        }
    }
    public void SetHpMiniBoss(float hp, float maxHp)
    {
        // Fill is the plain ratio: 30 of 120 gives 0.25.
        HpMiniBossFill.fillAmount = hp / maxHp;
    }

    public void ChangeTxtTime()
    {
        Seconds+=1;
        // Minutes come from integer division and seconds from the remainder: Seconds 75 shows
        // "01:15".
        TxtTime.text=string.Format("{0:00}:{1:00}", (int)Seconds / 60, Seconds % 60);
    }

    public void LevelComplete()
    {
        if (PlayerDie == false)
        {
            // FighterFly checks PlayerDie again because the player can die during this one-second
            // delay.
            this.Invoke(nameof(FighterFly), 1.0f);
        }
    }
    public void FighterFly()
    {
        if (PlayerDie == false)
        {
            PlayerMove.Ins.FlyWin();
        }
    }
    public void LevelFailed()
    {
        // Stops wave spawning and resets the pool before the end popup is shown.
        MapManager.Ins.StopAll();
        PoolManager.Instance.Reset();
        ShowEnd();
    }
    public void ShowEnd()
    {
        // Restores normal time before any ad or popup, since a pause may have left it at 0.
        Time.timeScale = 1;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Advertisements.Instance.IsInterstitialAvailable())
            {
                // When an ad is ready there is a 30% chance of showing it, with ShowEnd2 passed as
                // its callback; otherwise the popup opens at once.
                if (Random.Range(0, 100) < 30)
                {
                    Advertisements.Instance.ShowInterstitial(ShowEnd2);
                }
                else
                {
                    ShowEnd2();
                }
            }
            else
            {
                ShowEnd2();
            }
        }
        else
        {
            ShowEnd2();
        }
    }

    public void ShowEnd2()
    {
        PopupManager.Instance.ShowEnd();
    }

    public void ResetGameplay()
    {
        IsRevive = false;

        IsScalePlayer = false;
        IsScalePet = false;
        BtnSkillPlayer.transform.localScale = Vector3.one;
        BtnSkillPet.transform.localScale = Vector3.one;

        PlayerDie = false;
        // Turning GamePlay off and on again re-runs OnDisable and OnEnable on the components under
        // it.
        GamePlay.SetActive(false);
        Time.timeScale = 1;
        IsPause = false;
        GamePlay.SetActive(true);
        Score = 0;

        ChangeTxtScore();

        HealthBar.fillAmount = 1;

        StartCountDownPlayer = false;
        StartCountDownPet = false;
        SkilPlayerFill.fillAmount = 1f;
        SkilPetFill.fillAmount = 1f;

        TxtCoin.text = PlayerPrefs.GetInt("Coin", 0).ToString();

        Seconds = 0;
        // The first call comes at once and increments Seconds, so the clock shows 00:01 straight
        // away. A repeat left from an earlier round is cancelled first, so only one clock runs.
        CancelInvoke(nameof(ChangeTxtTime));
        InvokeRepeating(nameof(ChangeTxtTime), 0, 1.0f);

        SkilPlayerFill.color = new Color(1, 1, 1, 1);
        SkilPlayerIcon.color = new Color(1, 1, 1, 1);
        SkilPetFill.color = new Color(1, 1, 1, 1);
        SkilPetIcon.color = new Color(1, 1, 1, 1);

        int idPet = PlayerPrefs.GetInt("IdPet", 0);
        // IdPet must be a valid index into LstAvarPet; SetNativeSize resizes the icon to the
        // sprite's own size.
        SkilPetIcon.sprite = LstAvarPet[idPet];
        SkilPetIcon.SetNativeSize();
        PanelBlood.color = Color.clear;

        int ranbg = Random.Range(0, 3);
        // Picks one of the first three tracks; ContinueGameplay picks from six, so Bg needs at
        // least six entries.
        SoundController.Ins.PlayMusic(SoundController.Ins.Bg[ranbg], 1f, true);
    }

    /// <summary>
    /// Unlike ResetGameplay, this keeps the clock, Score, timeScale and GamePlay as they are and
    /// sets IsRevive.
    /// </summary>
    public void ResetGameplayRevive()
    {
        IsRevive = true;
        PlayerDie = false;
        IsPause = false;

        HealthBar.fillAmount = 1;

        StartCountDownPlayer = false;
        StartCountDownPet = false;
        SkilPlayerFill.fillAmount = 1f;
        SkilPetFill.fillAmount = 1f;

        TxtCoin.text = PlayerPrefs.GetInt("Coin", 0).ToString();

        SkilPlayerFill.color = new Color(1, 1, 1, 1);
        SkilPlayerIcon.color = new Color(1, 1, 1, 1);
        SkilPetFill.color = new Color(1, 1, 1, 1);
        SkilPetIcon.color = new Color(1, 1, 1, 1);

        int idPet = PlayerPrefs.GetInt("IdPet", 0);
        SkilPetIcon.sprite = LstAvarPet[idPet];
        PanelBlood.color = Color.clear;

        int ranbg = Random.Range(0, 3);
        SoundController.Ins.PlayMusic(SoundController.Ins.Bg[ranbg], 1f, true);
      
    } 

    public void ContinueGameplay()
    {
        PlayerDie = false;
        Time.timeScale = 1;
        IsPause = false;
        // Reactivates Player and plays music at half volume, unlike both reset paths.
        Player.SetActive(true);
        Score = 0;

        ChangeTxtScore();

        int ranbg = Random.Range(0, 6);
        SoundController.Ins.PlayMusic(SoundController.Ins.Bg[ranbg], 0.5f, true);

        HealthBar.fillAmount = 1;

        TxtCoin.text = PlayerPrefs.GetInt("Coin", 0).ToString();
    }

    public void ChangeTxtScore()
    {

    }

    //để add coin txt
    public void SetCoin(int num)
    {
        // Read, add and store back; a negative num subtracts, and nothing keeps the total from
        // going below zero.
        int coin = PlayerPrefs.GetInt("Coin", 0);
        coin += num;
        PlayerPrefs.SetInt("Coin", coin);
        TxtCoin.text = PlayerPrefs.GetInt("Coin", 0).ToString();
        // Snapping to 0.35 first means each pickup pops from 0.35 to 0.5 and back, even if an
        // earlier tween is still running.
        TxtCoin.gameObject.transform.localScale = new Vector3(0.35f, 0.35f);
        TxtCoin.gameObject.transform.DOScale(new Vector3(0.5f, 0.5f), 0.1f).SetEase(Ease.InOutQuad).SetLoops(2, LoopType.Yoyo);
    }

    public void SetHealthBar()
    {
        HealthBar.fillAmount = PlayerControl.Ins.CurHealth / PlayerControl.Ins.MaxHealth;
    }

    public void SetCoolDown(float bonus)
    {
        StartCoroutine(BonusCoolDown(bonus));
    }

    /// <summary>
    /// Bonus is counted in gauge fractions and given out in steps of 0.2/SkilCountDown: bonus 0.5
    /// with SkilCountDown 10 takes about 25 steps of 0.02; the 0.002 s wait is shorter than a 60
    /// fps frame, so about one step per frame.
    /// </summary>
    IEnumerator BonusCoolDown(float bonus)
    {
        PoolManager.Instance.GetEffect(PoolManager.Instance.EffBonusSkillPrefab, PoolManager.Instance.GEffBonusSkill, SkilPlayerFill.transform.position);
        while (bonus > 0)
        {
            if (SkilPlayerFill.fillAmount < 1f)
            {
                SkilPlayerFill.fillAmount += 0.2f / PlayerControl.Ins.SkilCountDown;
                bonus -= 0.2f / PlayerControl.Ins.SkilCountDown;
            }else
            {
                SkilPlayerFill.fillAmount = 1;
                // What is left of the bonus is lost on a full gauge.
                bonus = 0;
            }

            yield return new WaitForSeconds(0.002f);
        }
    }

    public void BtnPauseOnClick()
    {
        // Same 30% ad gate as ShowEnd, with Pause2 as the callback.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Advertisements.Instance.IsInterstitialAvailable())
            {
                if (Random.Range(0, 100) < 30)
                {
                    Advertisements.Instance.ShowInterstitial(Pause2);
                }
                else
                {
                    Pause2();
                }
            }
            else
            {
                Pause2();
            }
        }
        else
        {
            Pause2();
        }
      
    }
    void Pause2()
    {
        Time.timeScale = 0;
        PopupManager.Instance.ShowPause();
        IsPause = true;
    }

    void OnDisable()
    {
        // Skips when GamePlay is unassigned or already destroyed.
        if (GamePlay != null)
        {
            GamePlay.SetActive(false);
        }
    }

    public void BtnBombOnClick()
    {
        PoolManager.Instance.EnemyHitBomb();
        PoolManager.Instance.BulletEnemyHitBomb();
        // Spawns the bomb effect at the world origin.
        PoolManager.Instance.GetEffect(PoolManager.Instance.EffBombPrefab, PoolManager.Instance.GEffBomb, new Vector2(0,0));
    }
    public void BtnSkillPlayerOnClick()
    {
        if (PlayerDie)
        {
            return;
        }

        // Works only on a full gauge; the gauge drops to 0 and StartCountDownPlayer is cleared, so
        // it stays empty until that flag is set again.
        if (SkilPlayerFill.fillAmount >= 1.0f)
        {
            ThisSkillPlayer.SetActive(false);
            EffSkillPlayer.gameObject.SetActive(false);

            StartCountDownPlayer = false;
            SkilPlayerFill.fillAmount = 0f;

            // Re-arms the scale punch for the next full gauge.
            IsScalePlayer = false;
            SkilPlayerIcon.color = new Color(1, 1, 1, 0.3f);

            PlayerControl.Ins.Ultimate();
        }
    }
    public void BtnSkillPetOnClick()
    {
        if (PlayerDie)
        {
            return;
        }

        if (SkilPetFill.fillAmount >= 1.0f)
        {
            // Hides the tutorial highlight and its effect, just as the player skill does.
            ThisSkillPet.SetActive(false);
            EffSkillPet.gameObject.SetActive(false);

            StartCountDownPet = false;
            SkilPetFill.fillAmount = 0f;

            IsScalePet = false;
            SkilPetIcon.color = new Color(1, 1, 1, 0.3f);

            PetCtrl.Ins.Ultimate();
        }
    }
}
