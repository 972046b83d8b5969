using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Base of every enemy, miniboss and boss: health from the level's enemy data, hits from the
/// player's and the pet's bullets, the flights along the paths and the shared death.
/// </summary>
public class Enemy : MonoBehaviour
{
    /// <summary>
    /// The kind, which picks this enemy's row of DataController.Ins.LstEnemyData.
    /// </summary>
    public EName Name;
    public SkeletonAnimation Ske;
    public Transform BullPos;
    public SoundController SoundCrl;
    public PoolManager Pool;

    public bool IsAtk;
    public bool IsLive;
    public bool IsBoss;
    public bool IsChild;
    public bool IsDefend;

    public float Hp;
    public float MaxHp;
    public float Damage;
    public int Score;
    public int Wave;

    public float Rad = 0.6f;
    public LayerMask LayerPBullet;
    public LayerMask LayerPetBullet;

    public Tweener Tweener;

    private int itemDrop = 20;
    private int countDrop = 1;
    private HashSet<PetBulletCs> hsXuyen = new HashSet<PetBulletCs>();

    public virtual void OnEnable()
    {
        IsLive = true;
        IsDefend = false;
        SoundCrl = SoundController.Ins;
        Pool = PoolManager.Instance;
        hsXuyen.Clear();

        // Rebuilds the skeleton's state, so the handlers a pooled enemy added in its last life are
        // dropped before the subclass adds them again.
        Ske.Initialize(true);

        if (DataController.Ins.LstEnemyData != null)
        {
            BossData data = DataController.Ins.LstEnemyData[(int)Name];
            MaxHp = data.Hp;
            Damage = data.Damage;
            itemDrop = data.ItemDrop;
            countDrop = data.CountDrop;
        }
        Hp = MaxHp;

        if (IsBoss)
        {
            GamePlayMng.Ins.HpMiniBoss.SetActive(true);
            GamePlayMng.Ins.SetHpMiniBoss(Hp, MaxHp);
        }
    }

    public virtual void Update()
    {
        if (!IsLive)
        {
            return;
        }
        CheckPBullet();
        CheckPetBullet();
    }

    void CheckPBullet()
    {
        var hits = Physics2D.CircleCastAll(transform.position, Rad, Vector2.one, 0.1f, LayerPBullet);
        for (int i = 0; i < hits.Length; i++)
        {
            PBulletCs bullet = hits[i].collider.GetComponent<PBulletCs>();
            if (bullet == null || !IsLive)
            {
                continue;
            }
            // A defending enemy still stops the bullet; it only takes no damage.
            bullet.gameObject.SetActive(false);
            Pool.GetEffect(Pool.EffPBullet[bullet.IdGun], Pool.GEffPBullet[bullet.IdGun], bullet.transform.position);
            Hit(bullet.Damage);
        }
    }

    void CheckPetBullet()
    {
        HashSet<PetBulletCs> hsChecked = new HashSet<PetBulletCs>();
        var hits = Physics2D.CircleCastAll(transform.position, Rad, Vector2.one, 0.1f, LayerPetBullet);
        for (int i = 0; i < hits.Length; i++)
        {
            PetBulletCs bullet = hits[i].collider.GetComponent<PetBulletCs>();
            if (bullet == null || !IsLive)
            {
                continue;
            }
            if (bullet.IsXuyen)
            {
                // A piercing bullet flies on, and hurts this enemy once while it passes through.
                hsChecked.Add(bullet);
                if (hsXuyen.Contains(bullet))
                {
                    continue;
                }
            }
            else
            {
                bullet.gameObject.SetActive(false);
            }
            Pool.GetEffect(Pool.EffPetBullet[bullet.IdPet], Pool.GEffPetBullet[bullet.IdPet], bullet.transform.position);
            Hit(bullet.Damage);
        }
        hsXuyen = hsChecked;
    }

    void Hit(float dmg)
    {
        if (IsDefend || !IsLive)
        {
            return;
        }
        Hp -= dmg;
        if (Hp < 0)
        {
            Hp = 0;
        }
        if (IsBoss)
        {
            GamePlayMng.Ins.SetHpMiniBoss(Hp, MaxHp);
        }
        if (Hp <= 0)
        {
            EnemyDie();
        }
    }

    public void BombHit(float dmg)
    {
        Hit(dmg);
    }

    public void PlayAnimation(string nameAnimation, bool isloop)
    {
        Ske.AnimationState.SetAnimation(0, nameAnimation, isloop);
    }

    /// <summary>
    /// Plays first once, then after wait seconds loops then.
    /// </summary>
    public IEnumerator PlayTwoAnimation(string first, string then, float wait)
    {
        PlayAnimation(first, false);
        yield return new WaitForSeconds(wait);
        PlayAnimation(then, true);
    }

    Tweener Fly(Vector3[] path, float duration, bool join)
    {
        if (join)
        {
            path = path.Concat(new[] { path[0] }).ToArray();
        }
        return transform.DOPath(path, duration, PathType.CatmullRom).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Flies the path once; at its end, off the field, the enemy is gone and counts for the map.
    /// </summary>
    public void FlyOff(Vector3[] path, float duration, bool join = false)
    {
        Tweener = Fly(path, duration, join).OnComplete(() =>
        {
            IsLive = false;
            // A boss's minion was never counted.
            if (!IsChild)
            {
                MapManager.Ins.CheckCountEnemy();
            }
            gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Flies the path once and stays where it ends; then MoveAfterStand runs.
    /// </summary>
    public void FlyUnmoved(Vector3[] path, float duration, bool join = false)
    {
        Tweener = Fly(path, duration, join).OnComplete(MoveAfterStand);
    }

    public void FlyRepeat(Vector3[] path, float duration, bool join = false)
    {
        Tweener = Fly(path, duration, join).SetLoops(-1, LoopType.Restart);
    }

    /// <summary>
    /// Goes round the path for ever, back to its first point at the end of each lap.
    /// </summary>
    public void FlyAround(Vector3[] path, float duration, bool join = false)
    {
        Tweener = Fly(path, duration, true).SetLoops(-1, LoopType.Restart);
    }

    public void FlyPingpong(Vector3[] path, float duration, bool join = false)
    {
        Tweener = Fly(path, duration, join).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// A plain enemy just stays; the minibosses start their patrol and attacks here.
    /// </summary>
    public virtual void MoveAfterStand()
    {
    }

    public virtual void EnemyDie()
    {
        if (IsLive)
        {
            IsLive = false;
            CancelInvoke();
            StopAllCoroutines();
            transform.DOKill();
            SpawnItem();
            if (!IsChild)
            {
                MapManager.Ins.CheckCountEnemy();
            }
            GamePlayMng.Ins.Score += Score;
            GamePlayMng.Ins.ChangeTxtScore();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// CountDrop coins, and on ItemDrop percent of deaths one of HP, cooldown or magnet (pool ids 1
    /// to 3).
    /// </summary>
    public void SpawnItem()
    {
        for (int i = 0; i < countDrop; i++)
        {
            Pool.GetItem(0, transform.position);
        }
        if (Random.Range(0, 100) < itemDrop)
        {
            Pool.GetItem(Random.Range(1, 4), transform.position);
        }
    }

    /// <summary>
    /// A miniboss always leaves an HP and a cooldown pickup beside its coins.
    /// </summary>
    public void SpawnItemMiniBoss()
    {
        for (int i = 0; i < countDrop; i++)
        {
            Pool.GetItem(0, transform.position);
        }
        Pool.GetItem(1, transform.position);
        Pool.GetItem(2, transform.position);
    }

    private void OnDisable()
    {
        // A pooled enemy keeps no flight or pending attack while it waits in its group.
        CancelInvoke();
        transform.DOKill();
    }
}
