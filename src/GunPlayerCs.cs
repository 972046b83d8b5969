/*
 * Fires the player's gun automatically through the shared pool, with a bullet pattern chosen by
 * the gun index read from player prefs. OnEnable loads the index and both fire intervals from
 * DataController, and Start caches the pool. Each frame, Update counts down one of two timers,
 * chosen by IsUlti, and calls the matching spawn method when that timer drops below zero. Both
 * spawn methods share IdRand, the last lane used, so consecutive shots from either mode change
 * lanes. Firing pauses while the pet is evolving or the player has won, died or is stunned.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GunPlayerCs : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake; the last instance to wake replaces any earlier one.
    /// </summary>
    public static GunPlayerCs Ins;

    /// <summary>
    /// Seconds left until the next normal shot; it starts at zero, so the first unpaused frame
    /// fires at once.
    /// </summary>
    private float _nextFire;
    public float Firerate;

    /// <summary>
    /// Countdown for ultimate shots; it only runs while IsUlti is true and otherwise keeps its
    /// value.
    /// </summary>
    private float _nextFireUlti;
    public float FirerateUlti;

    /// <summary>
    /// Muzzle lanes indexed 0 to 2 by the random lane roll; lane 1 is also the fixed origin for the
    /// gun 2, 3 and 6 ultimates, so the list needs at least three entries.
    /// </summary>
    public List<Transform> LstPos;
    public Transform Pos1;
    public Transform Pos2;
    public Transform Pos3;

    public PoolManager Pool;
    public bool IsUlti;
    public int IdGun;
    public bool IsReverb;
    /// <summary>
    /// Lane used by the previous normal or ultimate shot; each new roll is compared against it to
    /// force a different lane.
    /// </summary>
    public int IdRand;
    public LayerMask LayerEnemy;
    private bool _isChange;

    private void Awake()
    {
        Ins = this;
    }

    private void OnEnable()
    {
        // The key defaults to 0 when absent; the index must be valid for DataController's gun
        // list, and any index outside 0-6 makes both spawn methods fire nothing.
        IdGun = PlayerPrefs.GetInt("IdGun", 0);
        Firerate = DataController.Ins.LstGunPP[IdGun].FirerateNormal;
        FirerateUlti = DataController.Ins.LstGunPP[IdGun].FirerateUlti;
    }

    void Start()
    {
        // Cached here; Unity runs Start before this component's first Update, so the spawn methods
        // see it.
        Pool = PoolManager.Instance;
    }

    void Update()
    {
        // Any of these checks freezes both timers, so firing resumes from where the countdown
        // stopped.
        if (PlayerControl.Ins.IsEvoPet)
            return;
        if (PlayerMove.Ins.IsWin || PlayerControl.Ins.IsDie || PlayerControl.Ins.IsStun)
            return;
        if (!IsUlti)
        {
            // The timer resets to the full Firerate instead of adding it, so any overshoot is
            // dropped: with Firerate 0.5 and 0.02 s frames, a shot lands about every 26 frames,
            // roughly 0.52 s.
            _nextFire -= Time.deltaTime;
            if (_nextFire < 0)
            {
                SpawnBulletNormal();
                _nextFire = Firerate;
            }
        }
        else
        {
            _nextFireUlti -= Time.deltaTime;
            if (_nextFireUlti < 0)
            {
                SpawnBullUlti();
                _nextFireUlti = FirerateUlti;
            }
        }
    }

    /// <summary>
    /// Rolls lane 0, 1 or 2 and, if the roll equals IdRand, calls itself to roll again, so two
    /// shots in a row never share a lane. Guns 0-3, 5 and 6 fire one bullet at angle 0, and gun 4
    /// fires a three-way spread at -10, 0 and 10 degrees.
    /// </summary>
    public void SpawnBulletNormal()
    {
        if (IdGun == 0)
        {
            var rand = UnityEngine.Random.Range(0, 3);
            if (rand == IdRand)
                SpawnBulletNormal();
            else
            {
                IdRand = rand;
                Pool.GetBullet(IdGun, LstPos[rand].position,
                    new  Vector3(0, 0, 0));
            }
        }
        else if (IdGun == 1)
        {
            var rand = UnityEngine.Random.Range(0, 3);
            if (rand == IdRand)
                SpawnBulletNormal();
            else
            {
                IdRand = rand;
                Pool.GetBullet(IdGun, LstPos[rand].position,
                    new  Vector3(0, 0, 0));
            }
        }
        else if (IdGun == 2)
        {
            var rand = UnityEngine.Random.Range(0, 3);
            if (rand == IdRand)
                SpawnBulletNormal();
            else
            {
                IdRand = rand;
                Pool.GetBullet(IdGun, LstPos[rand].position,
                    new  Vector3(0, 0, 0));
            }
        }
        else if (IdGun == 3)
        {
            var rand = UnityEngine.Random.Range(0, 3);
            if (rand == IdRand)
                SpawnBulletNormal();
            else
            {
                IdRand = rand;
                Pool.GetBullet(IdGun, LstPos[rand].position,
                    new  Vector3(0, 0, 0));
            }
        }
        else if (IdGun == 4)
        {
            var rand = UnityEngine.Random.Range(0, 3);
            if (rand == IdRand)
                SpawnBulletNormal();
            else
            {
                IdRand = rand;
                Pool.GetBullet(IdGun, LstPos[rand].position,
                    new  Vector3(0, 0, -10));
                Pool.GetBullet(IdGun, LstPos[rand].position,
                    new  Vector3(0, 0, 0));
                Pool.GetBullet(IdGun, LstPos[rand].position,
                    new  Vector3(0, 0, 10));
            }
        }
        else if (IdGun == 5)
        {
            var rand = UnityEngine.Random.Range(0, 3);
            if (rand == IdRand)
                SpawnBulletNormal();
            else
            {
                IdRand = rand;
                Pool.GetBullet(IdGun, LstPos[rand].position,
                    new  Vector3(0, 0, 0));
            }
        }
        else if (IdGun == 6)
        {
            var rand = UnityEngine.Random.Range(0, 3);
            if (rand == IdRand)
                SpawnBulletNormal();
            else
            {
                IdRand = rand;
                Pool.GetBullet(IdGun, LstPos[rand].position,
                    new  Vector3(0, 0, 0));
            }
        }
    }

    public void SpawnBullUlti()
    {
        if (IdGun == 0)
        {
            var rand = UnityEngine.Random.Range(0, 3);
            if (rand == IdRand)
                SpawnBullUlti();
            else
            {
                IdRand = rand;
                // Gun 0 angles its ultimate by lane: lane 0 gets a random z from 0 to 19, lane 1
                // gets 0, and lane 2 gets -20 to -1, because integer Random.Range excludes its
                // upper bound.
                if (rand == 0)
                {
                    Pool.GetBulletUlti(IdGun, LstPos[rand].position,
                        new  Vector3(0, 0, UnityEngine.Random.Range(0, 20)));
                }
                else if (rand == 1)
                {
                    Pool.GetBulletUlti(IdGun, LstPos[rand].position,
                        new  Vector3(0, 0, 0));
                }
                else if (rand == 2)
                {
                    Pool.GetBulletUlti(IdGun, LstPos[rand].position,
                        new  Vector3(0, 0, UnityEngine.Random.Range(-20, 0)));
                }
            }
        }
        else if (IdGun == 1)
        {
            var rand = UnityEngine.Random.Range(0, 3);
            if (rand == IdRand)
                SpawnBullUlti();
            else
            {
                IdRand = rand;
                Pool.GetBulletUlti(IdGun, LstPos[rand].position,
                    new  Vector3(0, 0, 0));
            }
        }
        else if (IdGun == 2)
        {
            // Casts a radius-7 circle from lane 1, one unit along (1,1), against the enemy layers.
            // On a hit, the pool gets a bullet aimed at that collider's position; otherwise it
            // fires an ultimate bullet at a random angle from -20 to 19 degrees.
            var hit = Physics2D.CircleCast(LstPos[1].position, 7, Vector2.one, 1, LayerEnemy);
            if (hit.collider != null)
                Pool.GetPBulletTar(IdGun, LstPos[1].position, hit.collider.transform.position, true);
            else
                Pool.GetBulletUlti(IdGun, LstPos[1].position,
                    new  Vector3(0, 0, Random.Range(-20, 20)));
        }
        else if (IdGun == 3)
        {
            // A fan of four bullets from lane 1, stepping 7 degrees: 14, 7, 0 and -7, so the fan
            // leans toward positive angles.
            var zRot = 14;
            for (var i = 0; i < 4; i++)
            {
                Pool.GetBulletUlti(IdGun, LstPos[1].position,
                    new  Vector3(0, 0, zRot));
                zRot -= 7;
            }
        }
        else if (IdGun == 4)
        {
            // Same lane roll and three-way spread as the normal gun 4 shot, but sent through the
            // ultimate bullet call.
            var rand = UnityEngine.Random.Range(0, 3);
            if (rand == IdRand)
                SpawnBullUlti();
            else
            {
                IdRand = rand;
                Pool.GetBulletUlti(IdGun, LstPos[rand].position,
                    new  Vector3(0, 0, -10));
                Pool.GetBulletUlti(IdGun, LstPos[rand].position,
                    new  Vector3(0, 0, 0));
                Pool.GetBulletUlti(IdGun, LstPos[rand].position,
                    new  Vector3(0, 0, 10));
            }
        }
        else if (IdGun == 5)
        {
            var rand = UnityEngine.Random.Range(0, 3);
            if (rand == IdRand)
                SpawnBullUlti();
            else
            {
                IdRand = rand;
                Pool.GetBulletUlti(IdGun, LstPos[rand].position,
                    new  Vector3(0, 0, 0));
            }
        }
        else if (IdGun == 6)
        {
            // Same four-bullet fan as gun 3; no lane is rolled, so IdRand keeps its previous
            // value.
            var zRot = 14;
            for (var i = 0; i < 4; i++)
            {
                Pool.GetBulletUlti(IdGun, LstPos[1].position,
                    new  Vector3(0, 0, zRot));
                zRot -= 7;
            }
        }
    }

    /// <summary>
    /// Plays the clip matching gun index 0-6, G1 to G7; any other id plays nothing.
    /// </summary>
    public void PlaySound(int id)
    {
        switch (id)
        {
            case 0:
            {
                SoundController.Ins.PlaySound(SoundController.Ins.G1, 1);
                break;
            }
            case 1:
            {
                SoundController.Ins.PlaySound(SoundController.Ins.G2, 1);
                break;
            }
            case 2:
            {
                SoundController.Ins.PlaySound(SoundController.Ins.G3, 1);
                break;
            }
            case 3:
            {
                SoundController.Ins.PlaySound(SoundController.Ins.G4, 1);
                break;
            }
            case 4:
            {
                SoundController.Ins.PlaySound(SoundController.Ins.G5, 1);
                break;
            }
            case 5:
            {
                SoundController.Ins.PlaySound(SoundController.Ins.G6, 1);
                break;
            }
            case 6:
            {
                SoundController.Ins.PlaySound(SoundController.Ins.G7, 1);
                break;
            }
        }
    }

    private void OnDisable()
    {
        // Stops any coroutine started on this component when it is disabled.
        StopAllCoroutines();
    }
}
