/*
 * Drives a miniboss that flies a path moved to its start point and stops every 5 s to fire one of
 * two attacks. Attack pauses the movement tweens and rolls a skill half a second later. Skill1 and
 * Skill2 only start Spine animations; the bullets come from the "attack" event inside them, which
 * EventAtk routes by animation name. Flight resumes through FlyContinue, either when "attack"
 * completes or when the Skill2 burst coroutine ends. SetEvent sets up the first idle and the event
 * handler 0.1 s after enabling, and the "die" completion spawns the death effect, hides the health
 * bar and disables the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using Spine;
using Event = Spine.Event;
using System.Linq;
using Random = UnityEngine.Random;

public class Miniboss2 : Enemy
{
    public override void OnEnable()
    {
        base.OnEnable();
        Ske.AnimationState.Complete += AnimationState_Complete;
        // SetEvent runs after this delay, so Spine events fired before then are not routed to
        // EventAtk.
        Invoke("SetEvent", 0.1f);
    }

    private void AnimationState_Complete(TrackEntry trackEntry)
    {
        // Runs whatever IsLive is, since the die animation only starts after EnemyDie has cleared
        // it.
        if (trackEntry.Animation.name == "die")
        {
            Pool.GetEffect(Pool.EffMbDie[0] ,Pool.GEffMbDie[0], transform.position);
            GamePlayMng.Ins.HpMiniBoss.SetActive(false);
            gameObject.SetActive(false);
        }
        if (!IsLive)
        {
            return;
        }

        if (trackEntry.Animation.name == "attack")
        {
            // Only "attack" resumes flight here; after "attack1", flight resumes when
            // SpawnBulletSkill2 ends its burst.
            FlyContinue();
        }
        else if (trackEntry.Animation.name == "hit")
        {
            Ske.AnimationState.SetAnimation(0, "idle1", true);
        }
    }

    private void EventAtk(TrackEntry trackEntry, Event e)
    {
        if (!IsLive)
        {
            return;
        }
        if (e.Data.Name == "attack")
        {
            if (trackEntry.Animation.name == "attack")
            {
                SpawnBullSkill1();
            }
            else if (trackEntry.Animation.name == "attack1")
            {
                StartCoroutine(SpawnBulletSkill2());
            }
        }
    }

    public void SetEvent()
    {
        Ske.AnimationState.SetAnimation(0, "idle1", true);
        Ske.AnimationState.Event += EventAtk;
    }

    /// <summary>
    /// Picks idle1 or idle2 with equal odds.
    /// </summary>
    public void RandomIdle()
    {
        int a = Random.Range(0, 2);
        if (a == 0)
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
        // Range(23, 24) excludes 24, so id is always 23.
        int id = Random.Range(23, 24);
        // Each point is offset by (current position minus first point), which puts the path's
        // start on the boss; e.g. first point (0,2) with the boss at (4,5) adds (4,3).
        Vector3[] path = PathController.Instance.Paths[id].Points.ToArray().Select(s => s + new Vector3(-(PathController.Instance.Paths[id].Points[0].x- transform.position.x) ,
            -(PathController.Instance.Paths[id].Points[0].y- transform.position.y),0)).ToArray();
        FlyPingpong(path, 8f);
        // Attack first runs 1 s after the path begins, then every 5 s until EnemyDie cancels
        // invokes.
        InvokeRepeating("Attack", 1, 5f);

    }

    #region skill
    public void StopFly()
    {
        // DOPause and DOPlay pause and resume this transform's tweens, so the path goes on from
        // where it stopped instead of restarting.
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
        // The 0.5 s gap shows the idle1 pose before the attack; RandomSkill checks IsLive again
        // because death can come in between.
        Invoke("RandomSkill", 0.5f);
    }

    public void RandomSkill()
    {
        if (!IsLive)
        {
            return;
        }
        int a = Random.Range(0, 2);
        if (a == 0)
        {
            Skill1();
        }
        else if (a == 1)
        {
            Skill2();
        }
    }

    public void Skill1()
    {
        Ske.AnimationState.SetAnimation(0, "attack", false);
  
    }

    public void SpawnBullSkill1()
    {
        int a = Random.Range(0, 2);
        if (a == 0)
        {
            // Angle of the line from the muzzle to the player, plus 180°; e.g. a player straight
            // to the right (direction (1,0)) gives 0° + 180° = 180°.
            var direction = PlayerControl.Ins.transform.position - BullPos.position;
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg + 180;
            Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            // Runs once: a single bullet tilted 30° either way from the aim, and only the +30° one
            // passes the extra true flag.
            for (int i = 0; i < 1; i++)
            {
                int b = Random.Range(0, 2);
                if (b == 0)
                {
                    PoolManager.Instance.GetEBulletUpDown(11, BullPos.transform.position,
                        Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y, rotation.eulerAngles.z - 30f));
                }
                else if (b == 1)
                {
                    PoolManager.Instance.GetEBulletUpDown(11, BullPos.transform.position,
                        Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y, rotation.eulerAngles.z + 30f),
                        true);
                }
            }

            SoundCrl.PlaySound(SoundCrl.MB2Atk1);
        }
        else if (a == 1)
        {
            StartCoroutine(Skill1_2());
        }
        
    }

    IEnumerator Skill1_2()
    {
        // The aim is computed once, so all three volleys use where the player was at the first
        // volley.
        var direction = PlayerControl.Ins.transform.position - BullPos.position;
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg + 180;
        Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        // Three volleys 0.3 s apart, each with four bullets at +5°, -5°, +10° and -10° around the
        // aim.
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                if (j == 0)
                {
                    PoolManager.Instance.GetEBulletAngle(11, BullPos.transform.position,
                        Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y, rotation.eulerAngles.z + 5f));
                }
                else if (j == 1)
                {
                    PoolManager.Instance.GetEBulletAngle(11, BullPos.transform.position,
                        Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y, rotation.eulerAngles.z - 5f));
                }
                else if (j == 2)
                {
                    PoolManager.Instance.GetEBulletAngle(11, BullPos.transform.position,
                        Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y, rotation.eulerAngles.z + 10f));

                }
                else if (j == 3)
                {
                    PoolManager.Instance.GetEBulletAngle(11, BullPos.transform.position,
                        Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y, rotation.eulerAngles.z - 10f));
                }
            }
            SoundCrl.PlaySound(SoundCrl.MB2Atk1);
            yield return new WaitForSeconds(0.3f);
        }
    }

    public void Skill2()
    {
        Ske.AnimationState.SetAnimation(0, "attack1", false);

    }                                                               

    public IEnumerator SpawnBulletSkill2()
    {
        // Fifteen shots 0.2 s apart, each at a random tilt from -30° to 29° (the integer Range
        // excludes 30); FlyContinue runs 3 s after the first shot.
        for (int i = 0; i < 15; i++)
        {
            PoolManager.Instance.GetEBulletAngle(11, BullPos.transform.position,
                        Quaternion.Euler(0, 0, Random.Range(-30, 30)));
            SoundCrl.PlaySound(SoundCrl.MB2Atk2);
            yield return new WaitForSeconds(0.2f);
        }
        FlyContinue();

    }
    #endregion
    public override void EnemyDie()
    {
        if (IsLive)
        {
            // Clearing IsLive first makes the guard block repeat calls and makes RandomSkill and
            // EventAtk return early.
            IsLive = false;
            // Stops the repeating Attack, any pending RandomSkill, running bursts and the path
            // tween.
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
            SoundCrl.PlaySound(SoundCrl.MB6Die);
        }
    }
}
