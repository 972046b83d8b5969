/*
 * Drives a mini-boss that flies a ping-pong route shifted to its position and every 4 seconds
 * picks one of two skills. Skill1 plays attack1, whose attack event fires a single straight
 * bullet. Skill2 plays attack2 and fades in the marker sprites in LstPosBulletSkill1 after 0.6
 * seconds. A coroutine then fires one player-aimed bullet from each marker in turn and hides that
 * marker again. Finished attack and hit animations fall back to idle, the finished die animation
 * hides the object and health bar, and EnemyDie cancels pending invokes and coroutines once.
 */
using DG.Tweening;
using Spine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Miniboss7 : Enemy
{
    public List<SpriteRenderer> LstPosBulletSkill1;
    public Vector3 OldPos;
    public override void OnEnable()
    {
        base.OnEnable();
        Ske.AnimationState.Complete += AnimationState_Complete;
        Ske.AnimationState.Event += EventAtk;
        Ske.AnimationState.SetAnimation(0, "idle", true);
        for (int i = 0; i < LstPosBulletSkill1.Count; i++)
        {
            // The markers start invisible so they show only while Skill2 is charging.
            LstPosBulletSkill1[i].color = Color.clear;
        }
    }

    public override void MoveAfterStand()
    {
        OldPos = transform.position;
        // The upper bound is exclusive, so the path is always 42.
        int id = UnityEngine.Random.Range(42, 43);
        // Translates the route so its first point sits on the boss's current position.
        Vector3[] path = PathController.Instance.Paths[id].Points.Select(s => s + new Vector3(-(PathController.Instance.Paths[id].Points[0].x - transform.position.x), -(PathController.Instance.Paths[id].Points[0].y - transform.position.y), 0)).ToArray();
        FlyPingpong(path, 8, false);
        InvokeRepeating("RandomSkill", 1, 4);
    }

    private void AnimationState_Complete(Spine.TrackEntry trackEntry)
    {
        if (trackEntry.Animation.name == "die")
        {
            // The die check comes before the IsLive return because IsLive is already false when
            // die completes.
            gameObject.SetActive(false);
            GamePlayMng.Ins.HpMiniBoss.SetActive(false);
        }
        if (!IsLive)
        {
            return;
        }
        if (trackEntry.Animation.name == "attack1")
        {
            Ske.AnimationState.SetAnimation(0, "idle", true);
        }
        else if (trackEntry.Animation.name == "attack2")
        {
            Ske.AnimationState.SetAnimation(0, "idle", true);
        }
        else if (trackEntry.Animation.name == "hit")
        {
            Ske.AnimationState.SetAnimation(0, "idle", true);
        }
    }

    private void EventAtk(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        if (!IsLive)
        {
            return;
        }
        if (e.Data.Name == "attack")
        {
            if (trackEntry.Animation.name == "attack1")
            {

                SpawnBulletSkill1();
            }

        }
    }

    public void RandomSkill()
    {
        if (!IsLive)
        {
            return;
        }
        int rd = Random.Range(0, 2);
        if (rd == 0)
        {
            Skill1();
        }
        else if (rd == 1)
        {
            Skill2();
        }

    }
    public void Skill1()
    {
        Ske.AnimationState.SetAnimation(0, "attack1", false);
    }

    public void SpawnBulletSkill1()
    {
        PoolManager.Instance.GetEBulletAngle(31, BullPos.transform.position, Quaternion.Euler(0, 0, 0));
    }

    public void Skill2()
    {
        Ske.AnimationState.SetAnimation(0, "attack2", false);
        // The 0.6 second delay is a named Invoke, so CancelInvoke in EnemyDie also drops it if
        // death comes first.
        Invoke("AttackSkill2", 0.6f);
    }

    public void AttackSkill2()
    {

        for (int i = 0; i < LstPosBulletSkill1.Count; i++)
        {
            // Each marker is reset to clear first so every fade runs the full 0.5 seconds from
            // transparent to white.
            LstPosBulletSkill1[i].color = Color.clear;
            LstPosBulletSkill1[i].DOColor(Color.white, 0.5f);
        }
        StartCoroutine(SpawnBulletSkill2());
    }

    public IEnumerator SpawnBulletSkill2()
    {
        yield return new WaitForSeconds(1);
        for (int i = 0; i < LstPosBulletSkill1.Count; i++)
        {
            // The player's position is read at each shot, so later bullets follow the player. With
            // four markers, the last one fires 1.45 seconds after AttackSkill2.
            PoolManager.Instance.GetEBullet(32, LstPosBulletSkill1[i].transform.position, PlayerControl.Ins.transform.position, true);
            LstPosBulletSkill1[i].color = Color.clear;
            SoundCrl.PlaySound(SoundCrl.Mb8atk1);
            yield return new WaitForSeconds(0.15f);
        }
    }

    public override void EnemyDie()
    {
        if (IsLive == true)
        {
            IsLive = false;
            CancelInvoke();
            StopAllCoroutines();
            transform.DOKill();
            SpawnItemMiniBoss();
            if (!IsChild)
            {
                MapManager.Ins.CheckCountEnemy();
            }
            GamePlayMng.Ins.Score += Score;
            GamePlayMng.Ins.ChangeTxtScore();
            Ske.state.SetAnimation(0, "die", false);
            SoundCrl.PlaySound(SoundCrl.Mb8die);
            Pool.GetEffect(Pool.EffMbDie[0], Pool.GEffMbDie[0], transform.position);
        }
    }
}
