/*
 * Runs the player character: it walks the player in from off screen, checks each frame for
 * pickups, enemy contact, enemy bullets and magnet range, and applies damage, healing, stun,
 * magnet and ultimate states. OnEnable calls ReSetPlayer, which restores health and flags and then
 * starts MoveToScene, so input is only allowed (IsPlay) once the walk-in or its tutorial hint
 * ends. Damage paths share the IsShield and IsNoHit guards, and each of them ends in PlayerDie
 * once CurHealth reaches zero. PlayerDie runs its body only once, because it checks and sets
 * GamePlayMng.Ins.PlayerDie, and after two seconds it pauses time and opens the revive or end
 * popup. Timed effects run as coroutines whose handles are kept, so a fresh pickup or hit can stop
 * a running one and restart it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class PlayerControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last enabled instance is the one other scripts reach.
    /// </summary>
    public static PlayerControl Ins;

    public SkeletonAnimation Ani;
    /// <summary>
    /// Indexed by the saved "IdGun" value to pick the attachment for slot "bumerang1".
    /// </summary>
    public List<string> LstNameGunHand1;
    /// <summary>
    /// Indexed by "IdGun" for slot "bumerang2", which is only filled while the ultimate runs.
    /// </summary>
    public List<string> LstNameGunHand2;
    public float MaxHealth;
    public float CurHealth;
    /// <summary>
    /// Radius of the circle casts for item pickup, enemy contact and enemy bullets.
    /// </summary>
    public float Rad;
    public LayerMask LayerItem;
    public LayerMask LayerEBullet;
    public LayerMask LayerEnemy;
    public PoolManager Pool;
    public float SkilCountDown;
    public float TimeUlti;
    public GunPlayerCs GunPlayer;
    public bool IsDie;
    public List<string> LstSkinName;
    public Transform PosPet;
    public SoundController SoundCrl;

    public bool IsShield;
    public GameObject Shield;

    public bool IsNoHit;

    public bool IsStun;
    public GameObject StunObj;


    public bool IsEvoPet;
    public bool IsMagnet;
    public GameObject EffMagnet;



    public GameObject TutMove;

    public Transform PosPlayer;

    public bool IsPlay;

    /// <summary>
    /// Items that were inside magnet range on the previous frame, so CheckMagnet can clear the flag
    /// on those that leave.
    /// </summary>
    private HashSet<ItemCs> hsItems = new HashSet<ItemCs>();

    /// <summary>
    /// Kept so a new stun bullet can stop the running stun and start its five seconds again.
    /// </summary>
    private Coroutine stunRoutine;

    private Coroutine magnetRoutine;

    private Coroutine ultiRoutine;

    public bool IsHpTut;

    public bool IsMpTut;

    private void Awake()
    {
        Ins = this;

    }

    public void MoveToScene()
    {
        IsPlay = false;
        // Reset before the walk-in so a pose left by the die animation does not carry over.
        Ani.skeleton.SetToSetupPose();
        // Removed first, so a walk-in after a revive or a new enable keeps one handler.
        Ani.AnimationState.Event -= EventAtk;
        Ani.AnimationState.Event += EventAtk;
        Ani.skeleton.SetAttachment("bumerang1", LstNameGunHand1[PlayerPrefs.GetInt("IdGun", 0)]);
        PlayAnimation("move2", true);
        // The player walks from the reset spot to PosPlayer at a steady speed over 1.5 seconds,
        // and IsPlay stays false until this finishes.
        transform.DOMove(PosPlayer.position, 1.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            // A "Tutorial" value of 0 means the tutorial is not done, so the move hint is shown
            // for one second and EndTutMove then allows play.
            if (PlayerPrefs.GetInt("Tutorial", 0) == 0)
            {
                TutMove.SetActive(true);
                Invoke("EndTutMove", 1f);
            }
            else
            {
                IsPlay = true;
            }
            // Track 1 carries the looping attack overlay on top of the track 0 movement.
            PlayAnimationMix(1, "attack-mix", true);


        });
    }
    public void EndTutMove()
    {
        IsPlay = true;
        TutMove.SetActive(false);
    }

    private void OnEnable()
    {
        ReSetPlayer();
    }
    public void ReSetPlayer()
    {
        // Rigidbody2D values are cleared because PlayerDie sets gravityScale to 1 to let the body
        // fall.
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        GetComponent<Rigidbody2D>().gravityScale = 0;

        // Off-screen start point that MoveToScene walks from.
        transform.position = new Vector3(-10, 0);
        IsEvoPet = false;
        IsMagnet = false;
        EffMagnet.SetActive(false);

        IsNoHit = false;

        StunObj.SetActive(false);
        IsStun = false;

        IsShield = false;
        Shield.SetActive(false);

        IsDie = false;
        SoundCrl = SoundController.Ins;

        hsItems.Clear();

        // Maximum health comes from the outfit data at the index saved as "Outfit", the same index
        // that picks the skin below.
        MaxHealth = DataController.Ins.LstOutfitPP[PlayerPrefs.GetInt("Outfit", 0)].Hp;
        CurHealth = MaxHealth;

        GunPlayer.IsUlti = false;

        Ani.skeleton.SetSkin(LstSkinName[PlayerPrefs.GetInt("Outfit", 0)]);
        MoveToScene();
    }
    private void EventAtk(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        // Attack events still fire from the animation after a win, a death or a stun, but they
        // make no sound then.
        if (PlayerMove.Ins.IsWin || IsDie || IsStun)
        {
            return;
        }
        if (e.Data.Name == "attack1")
        {
            GunPlayer.PlaySound(PlayerPrefs.GetInt("IdGun", 0));
        }
        if (e.Data.Name == "attack2")
        {
            GunPlayer.PlaySound(PlayerPrefs.GetInt("IdGun", 0));

        }

    }
    void Update()
    {
      
        // Once dead, all per-frame checks stop, so no more pickups or hits land during the die
        // animation.
        if (IsDie)
        {
            return;
        }
        // Pickups are checked before damage, so a heal that touches the player on the same frame
        // as a hit is applied first.
        CheckItem();
        CheckEnemy();
        CheckBulletEnemy();
        CheckMagnet();

    }

    /// <summary>
    /// Handle kept so UltiPetRoutine can stop this ultimate part way through.
    /// </summary>
    public void Ultimate()
    {
        ultiRoutine = StartCoroutine(UltiRoutine());
    }

    IEnumerator UltiRoutine()
    {
       

        // With pet id 2 selected, the pet skill button is turned off while the player's ultimate
        // runs and turned back on at its end.
        if (PlayerPrefs.GetInt("IdPet", 0) == 2)
        {
            GamePlayMng.Ins.BtnSkillPet.GetComponent<Button>().enabled = false;
        }
        SoundController.Ins.PlaySound(SoundController.Ins.UltiPlayer, 1f);
        PlayAnimationMix(1, "transitultimate", true);
        Ani.skeleton.SetAttachment("bumerang2", LstNameGunHand2[PlayerPrefs.GetInt("IdGun", 0)]);
        // Wait that matches the transition clip before the looping ultimate starts; the gun stays
        // in ultimate mode for TimeUlti seconds.
        yield return new WaitForSeconds(0.533f);
        PlayAnimationMix(1, "ultimate-mix", true);
        GunPlayer.IsUlti = true;
        yield return new WaitForSeconds(TimeUlti);
        GunPlayer.IsUlti = false;

        Ani.skeleton.SetAttachment("bumerang2", null);

        // Only after the ultimate ends does the game manager start the player skill countdown
        // again.
        GamePlayMng.Ins.StartCountDownPlayer = true;
        PlayAnimationMix(1, "attack-mix", true);
        if (PlayerPrefs.GetInt("IdPet", 0) == 2)
        {
            GamePlayMng.Ins.BtnSkillPet.GetComponent<Button>().enabled = true;
        }
    }

    /// <summary>
    /// Returned as an enumerator, so the caller has to start it with StartCoroutine; time is how
    /// long the pet form lasts after the 0.433 second transition.
    /// </summary>
    public IEnumerator UltiPetRoutine(float time)
    {
        GamePlayMng.Ins.BtnSkillPlayer.GetComponent<Button>().enabled = false;
        if (ultiRoutine != null)
        {
            // The player's own ultimate ends here, and its gun, countdown and pet button are put
            // back as its own end would.
            StopCoroutine(ultiRoutine);
            GunPlayer.IsUlti = false;
            GamePlayMng.Ins.StartCountDownPlayer = true;
            GamePlayMng.Ins.BtnSkillPet.GetComponent<Button>().enabled = true;
        }
        // The pet's own ultimate flag is cleared, and IsEvoPet marks the combined pet form for the
        // given time.
        PetCtrl.Ins.IsUlti = false;
        Ani.skeleton.SetAttachment("bumerang2", null);
        IsEvoPet = true;
        PlayAnimationMix(1, "transitultimatepet3-mix", true);
        yield return new WaitForSeconds(0.433f);
        PlayAnimationMix(1, "ultimatepet3-mix", true);
        yield return new WaitForSeconds(time);
        IsEvoPet = false;
        PlayAnimationMix(1, "attack-mix", true);
        GamePlayMng.Ins.BtnSkillPlayer.GetComponent<Button>().enabled = true;
    }
    /// <summary>
    /// Items within 2 units while the magnet is active, or within 0.8 units otherwise, get IsMagnet
    /// set; those that leave the circle get it cleared.
    /// </summary>
    public void CheckMagnet()
    {
        HashSet<ItemCs> hsChecked = new HashSet<ItemCs>();
        float rad;
        if (IsMagnet)
        {
            rad = 2f;
        }
        else 
        {
            rad = 0.8f;
        }
      

        var hits = Physics2D.CircleCastAll(transform.position, rad, Vector2.one, 0.1f,LayerItem);
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider != null)
            {
                ItemCs item = hits[i].collider.GetComponent<ItemCs>();
                if (item)
                {
                    hsChecked.Add(item);
                }
            }
        }
        // Only items from the previous frame's set are updated, so an item that just entered range
        // has its flag set on the next frame if it is still inside.
        foreach (var item in hsItems)
        {
            if (hsChecked.Contains(item))
            {
                item.IsMagnet = true;
            }
            else
            {
                item.IsMagnet = false;
            }
        }
        hsItems = hsChecked;
    }
    public void CheckEnemy()
    {
        // Shield and the short no-hit window after a hit both ignore enemy contact entirely.
        if (IsShield)
        {
            return;
        }
        if (IsNoHit)
        {
            return;
        }
        RaycastHit2D hit = Physics2D.CircleCast(transform.position, Rad, Vector2.one, 0.1f, LayerEnemy);
        if (hit.collider != null)
        {
            // Only living enemies tagged "Enemy" hurt the player; a dead one still on the layer
            // does nothing.
            if (hit.collider.tag == "Enemy" && hit.collider.GetComponent<Enemy>().IsLive)
            {

                // Each contact opens the 0.3 second no-hit window, so a foe that stays touching
                // only deals damage again once that window has passed.
                StartCoroutine(CheckNohit());
                if (!hit.collider.GetComponent<Enemy>().IsBoss)
                {
                    // With CurHealth 50 and enemy Damage 20, health drops to 30 and the bar
                    // updates; with Damage 60 it is clamped to 0 and the player dies.
                    CurHealth -= hit.collider.GetComponent<Enemy>().Damage;
                    if (CurHealth <= 0)
                    {
                        CurHealth = 0;
                        GamePlayMng.Ins.SetHealthBar();
                        PlayerDie();
                    }
                    else
                    {
                        GamePlayMng.Ins.SetHealthBar();
                    }
                }
                else
                {
                    // Touching a boss kills the player outright, whatever health is left.
                    PlayerDie();
                }
            }
        }
    }

    public void CheckBulletEnemy()
    {
        if (CurHealth > 0)
        {
            RaycastHit2D hit = Physics2D.CircleCast(transform.position, Rad, Vector2.one, 0.1f, LayerEBullet);
            if (hit.collider != null)
            {

                // Bullets that hit during shield or no-hit are still removed, but they do no
                // damage.
                if (IsShield || IsNoHit)
                {
                    hit.collider.gameObject.SetActive(false);
                }
                else if (hit.collider.GetComponent<EBulletCs>().IsStun)
                {
                    hit.collider.gameObject.SetActive(false);

                    if (stunRoutine != null)
                    {
                        StopCoroutine(stunRoutine);
                    }
                    stunRoutine = StartCoroutine(Stun());

                }
                else
                {
                    StartCoroutine(CheckNohit());
                    CurHealth -= hit.collider.GetComponent<EBulletCs>().Damage;
                    hit.collider.gameObject.SetActive(false);

                    if (CurHealth <= 0)
                    {

                        GamePlayMng.Ins.SetHealthBar();
                        PlayerDie();
                    }
                    else
                    {
                        GamePlayMng.Ins.SetHealthBar();
                    }
                }
            }
        }
    }
    /// <summary>
    /// While IsStun is true, attack events make no sound, and StunObj shows the stunned state.
    /// </summary>
    IEnumerator Stun()
    {
        IsStun = true;
        StunObj.SetActive(true);
        yield return new WaitForSeconds(5f);
        StunObj.SetActive(false);
        IsStun = false;

    }
    /// <summary>
    /// Called from outside with the blast damage and blocked by the same shield and no-hit guards
    /// as enemy contact.
    /// </summary>
    public void CheckBombEnemy(float dmg)
    {
        if (IsShield)
        {
            return;
        }
        if (IsNoHit)
        {
            return;
        }
        if (CurHealth > 0)
        {
            StartCoroutine(CheckNohit());
            CurHealth -= dmg;
            if (CurHealth <= 0)
            {
                GamePlayMng.Ins.SetHealthBar();
                PlayerDie();
            }
            else
            {
                GamePlayMng.Ins.SetHealthBar();
            }
        }
    }

    IEnumerator CheckNohit()
    {
        // Keeps overlapping hits from stacking more blood flashes or extending the window.
        if (IsNoHit)
        {
            yield break;
        }
        // The blood panel fades in over 0.2 seconds, holds for one second, and then fades out over
        // 0.2 seconds.
        GamePlayMng.Ins.PanelBlood.DOColor(Color.white, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
        {
            GamePlayMng.Ins.PanelBlood.DOColor(Color.clear, 0.2f).SetEase(Ease.Linear).SetDelay(1f);

        });
        IsNoHit = true;
        yield return new WaitForSeconds(0.3f);
        IsNoHit = false;

    }

    public void CheckItem()
    {
        var hits = Physics2D.CircleCastAll(transform.position, Rad, Vector2.one, 0.1f,LayerItem);
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider != null)
            {
                // IdItem 2 heals, 1 shortens the skill cooldown, 0 gives coins and 3 starts the
                // magnet; the DataController item entries used are 3, 2 and 1.
                if (hits[i].collider.GetComponent<ItemCs>().IdItem == 2)
                {
                    // The tutorial hint for each item type is shown once per enabled run, at the
                    // item's position, and fades out after two seconds.
                    if (PlayerPrefs.GetInt("Tutorial", 0) == 0 && !IsHpTut)
                    {
                        IsHpTut = true;
                        GamePlayMng.Ins.TutHp.transform.position = hits[i].collider.transform.position;
                        GamePlayMng.Ins.TutHp.SetActive(true);
                        GamePlayMng.Ins.TutHp.GetComponent<Text>().DOColor(Color.clear, 1f).SetDelay(2f).OnComplete(() =>
                        {
                            GamePlayMng.Ins.TutHp.SetActive(false);
                        });
                    }
                    // With CurHealth 80, a value of 30 and MaxHealth 100, the sum of 110 is
                    // clamped to 100.
                    CurHealth += DataController.Ins.LstItemData[3].Value;
                    if (CurHealth > MaxHealth)
                    {
                        CurHealth = MaxHealth;
                    }
                    GamePlayMng.Ins.SetHealthBar();
                    SoundCrl.PlaySound(SoundCrl.Hp1, 1f);
                    PoolManager.Instance.GetEffect(PoolManager.Instance.EffEatHpPrefab, PoolManager.Instance.GEffEatHp, transform.position);
                }
                else if (hits[i].collider.GetComponent<ItemCs>().IdItem == 1)
                {
                    if (PlayerPrefs.GetInt("Tutorial", 0) == 0 && !IsMpTut)
                    {
                        IsMpTut = true;
                        GamePlayMng.Ins.TutMp.transform.position = hits[i].collider.transform.position;
                        GamePlayMng.Ins.TutMp.SetActive(true);
                        GamePlayMng.Ins.TutMp.GetComponent<Text>().DOColor(Color.clear, 1f).SetDelay(2f).OnComplete(() =>
                        {
                            GamePlayMng.Ins.TutMp.SetActive(false);
                        });
                    }
                    // The item value is treated as a percent, so a value of 25 passes 0.25 to
                    // SetCoolDown.
                    GamePlayMng.Ins.SetCoolDown(DataController.Ins.LstItemData[2].Value / 100f);
                    SoundCrl.PlaySound(SoundCrl.Cooldown1, 1f);
                    PoolManager.Instance.GetEffect(PoolManager.Instance.EffEatCooldownPrefab, PoolManager.Instance.GEffEatCooldown, transform.position);
                }
                else if (hits[i].collider.GetComponent<ItemCs>().IdItem == 0)
                {
                    GamePlayMng.Ins.SetCoin(DataController.Ins.LstItemData[1].Value);
                    SoundCrl.PlaySound(SoundCrl.Coin1, 1f);
                    PoolManager.Instance.GetEffect(PoolManager.Instance.EffEatCoinPrefab, PoolManager.Instance.GEffEatCoin, hits[i].collider.transform.position);
                }
                else if (hits[i].collider.GetComponent<ItemCs>().IdItem == 3)
                {
                    // A second magnet pickup restarts the ten second timer instead of running two
                    // timers side by side.
                    if (magnetRoutine != null)
                    {
                        StopCoroutine(magnetRoutine);
                    }
                    magnetRoutine = StartCoroutine(MagnetRoutine());
                    SoundCrl.PlaySound(SoundCrl.Coin1, 1f);
                    PoolManager.Instance.GetEffect(PoolManager.Instance.EffEatCoinPrefab, PoolManager.Instance.GEffEatCoin, hits[i].collider.transform.position);

                }

                // Every collected item is turned off after its effect, so the next cast cannot
                // pick it up again.
                hits[i].collider.gameObject.SetActive(false);
            }
        }
    }

    IEnumerator MagnetRoutine()
    {
        IsMagnet = true;
        EffMagnet.SetActive(true);
        yield return new WaitForSeconds(10f);
        IsMagnet = false;
        EffMagnet.SetActive(false);

    }




    /// <summary>
    /// Lasers are blocked only by the shield: they ignore IsNoHit and do not open a no-hit window,
    /// so each call deals damage.
    /// </summary>
    public void LaserHited(float damage)
    {

        if (IsShield)
        {
            return;
        }
        CurHealth -= damage;
        if (CurHealth <= 0)
        {
            CurHealth = 0;
            GamePlayMng.Ins.SetHealthBar();
            PlayerDie();
        }
        else
        {
            GamePlayMng.Ins.SetHealthBar();

        }

    }

    public void PlayerDie()
    {
        // The shared flag on GamePlayMng lets the death run only once, even when several damage
        // paths reach zero on the same frame.
        if (!GamePlayMng.Ins.PlayerDie)
        {

            IsDie = true;
            GamePlayMng.Ins.PlayerDie = true;
            CancelInvoke();
            // Stun, magnet, ultimate and no-hit coroutines all stop here, and their flags keep
            // whatever value they had until ReSetPlayer runs.
            StopAllCoroutines();
            Ani.AnimationState.ClearTrack(0);
            Ani.AnimationState.ClearTrack(1);
            PlayAnimation("die", false);
            GetComponent<Rigidbody2D>().gravityScale = 1;
            // Normal time scale is restored so the die animation, the fall and the two second
            // Invoke play out even after slow motion.
            Time.timeScale = 1;


            Invoke("ShowGameOver", 2f);


        }
    }
    public void PlayerWin()
    {
        CancelInvoke();
        StopAllCoroutines();
        Ani.AnimationState.ClearTrack(0);
        Ani.AnimationState.ClearTrack(1);
        PlayAnimation("move2", true);
    }

    public void ShowMapLevel()
    {
        // Saves the intro as seen and returns pooled objects before the map is shown.
        PlayerPrefs.SetInt("Intro", 1);
        PoolManager.Instance.Reset();

    }

    public void ShowGameOver()
    {
        // The game is paused while the popup is shown.
        Time.timeScale = 0;
        // A revive is offered only once per run and only when an interstitial ad is ready;
        // otherwise the end screen opens.
        if (!GamePlayMng.Ins.IsRevive)
        {

            if (Advertisements.Instance.IsInterstitialAvailable())
            {
                PopupManager.Instance.ReviveScene.SetActive(true);
            }
            else
            {
                PopupManager.Instance.ShowEnd();
            }
        }
        else
        {
            PopupManager.Instance.ShowEnd();
        }
    }

    /// <summary>
    /// Track 0 holds full-body clips such as move and die, while PlayAnimationMix layers clips on
    /// other tracks.
    /// </summary>
    public void PlayAnimation(string nameAnimation, bool isloop)
    {
        Ani.state.SetAnimation(0, nameAnimation, isloop);
    }
    public void PlayAnimationMix(int idtrack, string nameAnimation, bool isloop)
    {
        Ani.state.SetAnimation(idtrack, nameAnimation, isloop);
    }
    private void OnDisable()
    {

        // Pending timed effects do not resume on re-enable, because OnEnable calls ReSetPlayer,
        // which sets the flags again from scratch.
        StopAllCoroutines();
    }
}
