/*
 * Controls a miniboss that, once MoveAfterStand is called, travels a path shifted to start at its
 * own position. Every 5 s it halts, plays "attack" and then resumes. Spine callbacks tie the cycle
 * together: the "attack" event spawns one of two bullet patterns aimed from the player's
 * direction, completion of "attack" resumes the paused tween, completion of "hit" restores idle1,
 * and completion of "die" plays an effect, hides the HP bar and deactivates the object. EnemyDie
 * runs once, cancelling invokes, coroutines and tweens before it starts "die".
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

public class Miniboss1 : Enemy
{
    public override void OnEnable()
    {
        base.OnEnable();
        // The Complete handler is attached at once rather than in the delayed SetEvent, so
        // completions that happen during the first 0.1 s are still seen.
        Ske.AnimationState.Complete += AnimationState_Complete;
        Invoke("SetEvent", 0.1f);
    }

    void AnimationState_Complete(TrackEntry trackEntry)
    {
        // This is checked before the IsLive guard because EnemyDie has already cleared IsLive when
        // "die" finishes; placed after it, the object would never be deactivated.
        if (trackEntry.Animation.name == "die")
        {
            Pool.GetEffect(Pool.EffMbDie[0], Pool.GEffMbDie[0], transform.position);
            GamePlayMng.Ins.HpMiniBoss.SetActive(false);
            gameObject.SetActive(false);
        }

        if (!IsLive)
        {
            return;
        }

        // Finishing "attack" resumes the path tween paused by StopFly, which closes each attack
        // cycle.
        if (trackEntry.Animation.name == "attack")
        {
            FlyContinue();
        }
        else if (trackEntry.Animation.name == "hit")
        {
            Ske.AnimationState.SetAnimation(0, "idle1", true);
        }
    }

    void EventAtk(TrackEntry trackEntry, Spine.Event e)
    {
        if (!IsLive)
        {
            return;
        }

        // Both the event name and the current animation must be "attack", so an event of that name
        // raised by another animation spawns nothing.
        if (e.Data.Name == "attack"&& trackEntry.Animation.name == "attack")
        {
            SpawnBullSkill1();
        }
    }

    public void SetEvent()
    {
        Ske.AnimationState.SetAnimation(0, "idle1", true);
        Ske.AnimationState.Event += EventAtk;
    }

    public void RandomIdle()
    {
        // Integer Random.Range excludes its max, so this yields 0 or 1, giving each idle an even
        // chance.
        int ranIdle = Random.Range(0, 2);
        if (ranIdle == 0)
        {
            Ske.AnimationState.SetAnimation(0, "idle1", true);
        }
        else
        {
            Ske.AnimationState.SetAnimation(0, "idle2", true);
        }
    }

    public override void MoveAfterStand()
    {
        // Integer Random.Range excludes its max, so id is 22.
        int id = Random.Range(22, 23);
        // Each point is moved by (current position - first point); for example, with a first point
        // of (3,1) and the boss at (5,4), every point shifts by (2,3), so the path begins where
        // the boss stands.
        var path = PathController.Instance.Paths[id].Points.Select(s =>
            s + new Vector3(-(PathController.Instance.Paths[id].Points[0].x - transform.position.x),
                -(PathController.Instance.Paths[id].Points[0].y - transform.position.y), 0)).ToArray();
        FlyPingpong(path, 8, false);
        // The first attack comes 1 s after movement starts, then one every 5 s until EnemyDie
        // calls CancelInvoke.
        InvokeRepeating("Attack", 1, 5);
    }

    public void StopFly()
    {
        // DOPause pauses every DOTween tween whose target is this transform, so FlyContinue can
        // resume the same path later.
        transform.DOPause();
        Ske.AnimationState.SetAnimation(0, "idle1", true);
    }

    public void FlyContinue()
    {
        transform.DOPlay();
        Ske.AnimationState.SetAnimation(0, "idle2", true);
    }

    public void Attack()
    {
        StopFly();
        // RandomSkill runs 0.5 s later, by which time the boss may have died; its IsLive guard
        // covers that case.
        Invoke("RandomSkill", 0.5f);
    }

    public void RandomSkill()
    {
        if (!IsLive)
        {
            return;
        }

        // Integer Random.Range(0, 1) yields 0, so Skill1 is chosen.
        int ranSkill = Random.Range(0, 1);
        if (ranSkill == 0)
        {
            Skill1();
        }
    }

    public void Skill1()
    {
        // Playing "attack" once, without looping, is what raises the Spine "attack" event that
        // spawns bullets and, on completion, triggers FlyContinue.
        Ske.AnimationState.SetAnimation(0, "attack", false);
    }

    public void SpawnBullSkill1()
    {
        // Yields 0 or 1: either a single pair of bullets or the three-volley coroutine.
        int ranSpawn = Random.Range(0, 2);
        if (ranSpawn == 0)
        {
            Vector3 Direction = PlayerControl.Ins.transform.position - BullPos.position;
            // Atan2 gives the angle from BullPos to the player, and 180 is added; for example, a
            // player directly to the right gives 0 + 180 = 180 degrees, and one directly to the
            // left gives 180 + 180 = 360.
            float angle = Mathf.Atan2(Direction.y, Direction.x) * Mathf.Rad2Deg + 180;
            Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            for (int i = 0; i < 2; i++)
            {
                if (i == 0)
                {
                    // The two bullets spread 5 degrees to either side of the computed angle.
                    PoolManager.Instance.GetEBulletAngle(10, BullPos.transform.position,
                        Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y,
                            rotation.eulerAngles.z + 5));
                }
                else if (i == 1)
                {
                    PoolManager.Instance.GetEBulletAngle(10, BullPos.transform.position,
                        Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y,
                            rotation.eulerAngles.z - 5));
                }
            }

            SoundCrl.PlaySound(SoundCrl.MB1Atk1);
        }
        else if (ranSpawn == 1)
        {
            StartCoroutine(Skill1_2());
        }
    }

    IEnumerator Skill1_2()
    {
        // The aim is computed once, so all three volleys use the player's position at the start
        // and do not track later movement.
        Vector3 Direction = PlayerControl.Ins.transform.position - BullPos.position;
        float angle = Mathf.Atan2(Direction.y, Direction.x) * Mathf.Rad2Deg + 180;
        Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        for (int i = 0; i < 3; i++)
        {
            // Each volley fires four bullets at offsets of +5, -5, +10 and -10 degrees.
            for (int a = 0; a < 4; a++)
            {
                if (a == 0)
                {
                    PoolManager.Instance.GetEBulletAngle(10, BullPos.transform.position,
                        Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y,
                            rotation.eulerAngles.z + 5));
                }
                else if (a == 1)
                {
                    PoolManager.Instance.GetEBulletAngle(10, BullPos.transform.position,
                        Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y,
                            rotation.eulerAngles.z - 5));
                }
                else if (a == 2)
                {
                    PoolManager.Instance.GetEBulletAngle(10, BullPos.transform.position,
                        Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y,
                            rotation.eulerAngles.z + 10));
                }
                else if (a == 3)
                {
                    PoolManager.Instance.GetEBulletAngle(10, BullPos.transform.position,
                        Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y,
                            rotation.eulerAngles.z - 10));
                }
            }

            SoundCrl.PlaySound(SoundCrl.MB1Atk2);
            // With three volleys, the last one is fired 0.6 s after the first; EnemyDie's
            // StopAllCoroutines halts any volleys still pending.
            yield return new WaitForSeconds(0.3f);
        }
    }

    public override void EnemyDie()
    {
        // The IsLive guard makes repeated calls do nothing, so score and item drops are granted
        // once.
        if (IsLive)
        {
            IsLive = false;
            // CancelInvoke stops the repeating Attack and any pending RandomSkill, and
            // DOKill(false) drops the path tween without jumping it to its end.
            CancelInvoke();
            StopAllCoroutines();
            transform.DOKill(false);
            SpawnItemMiniBoss();
            if (!IsChild)
            {
                MapManager.Ins.CheckCountEnemy();
            }

            GamePlayMng.Ins.Score += Score;
            GamePlayMng.Ins.ChangeTxtScore();

            // The object is deactivated only when this "die" animation completes, in
            // AnimationState_Complete.
            Ske.state.SetAnimation(0, "die", false);
            SoundCrl.PlaySound(SoundCrl.MB6Die);
        }
    }
}
