/*
 * Drives a miniboss that follows path 44, moved to start at its position, and every 8 s halts and
 * plays its attack animation. Both Spine handlers are hooked by SetEvent 0.1 s after enabling. The
 * "attack" event then starts one of two coroutines, each firing four volleys 1 s apart. The end of
 * "attack" resumes flight through FlyContinue, while the coroutine goes on independently, so
 * volleys can keep firing as the boss moves. The "die" completion hides the health bar and
 * disables the object.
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

public class MiniBoss5 : Enemy
{
    public override void OnEnable()
    {
        base.OnEnable();
        // Completion and event handlers are both hooked in SetEvent after this delay, so callbacks
        // in the first 0.1 s are not handled.
        Invoke("SetEvent", 0.1f);
    }

    private void AnimationState_Complete(TrackEntry trackEntry)
    {
        // Checked before the IsLive gate because "die" plays only after EnemyDie has cleared
        // IsLive.
        if (trackEntry.Animation.name == "die")
        {
            GamePlayMng.Ins.HpMiniBoss.SetActive(false);
            gameObject.SetActive(false);
        }
        if (!IsLive)
        {
            return;
        }

        if (trackEntry.Animation.name == "attack")
        {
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
        }
    }

    public void SetEvent()
    {
        Ske.AnimationState.Complete += AnimationState_Complete;
        Ske.AnimationState.SetAnimation(0, "idle1", true);
        Ske.AnimationState.Event += EventAtk;
    }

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
        // Range(44, 45) excludes 45, so id is always 44.
        int id = Random.Range(44, 45);
        // Adds (current position minus first point) to every point so the path begins on the boss;
        // e.g. first point (3,3) with the boss at (1,0) adds (-2,-3).
        Vector3[] path = PathController.Instance.Paths[id].Points.ToArray().Select(s => s + new Vector3(-(PathController.Instance.Paths[id].Points[0].x- transform.position.x) ,
            -(PathController.Instance.Paths[id].Points[0].y- transform.position.y),0)).ToArray();
        FlyPingpong(path, 8f);
        // First Attack after 1 s, then every 8 s until EnemyDie cancels invokes.
        InvokeRepeating("Attack", 1, 8f);

    }

    #region skill
    public void StopFly()
    {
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
        // After a 0.5 s idle1 pause, RandomSkill checks IsLive again before attacking.
        Invoke("RandomSkill", 0.5f);
    }

    public void RandomSkill()
    {
        if (!IsLive)
        {
            return;
        }
        // Range(0, 1) only returns 0, so Skill1 is chosen every time.
        int a = Random.Range(0, 1);
        if (a == 0)
        {
            Skill1();
        }
    }

    public void Skill1()
    {
        Ske.AnimationState.SetAnimation(0, "attack", false);

    }

    public void SpawnBullSkill1()
    {
        // Equal odds of the aimed-pair volleys or the ring volleys.
        int a = Random.Range(0, 2);
        if (a == 0)
        {
            StartCoroutine(BullSkill1());
        }
        else if (a == 1)
        {
            StartCoroutine(BullSkill2());
        }
        
    }
    
    IEnumerator BullSkill1()
    {
        // The aim is worked out again in each volley, so the pairs follow the player as it moves.
        for (int i = 0; i < 4; i++)
        {
            var direction = PlayerControl.Ins.transform.position - BullPos.position;
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg + 180;
            Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            // Each volley is one bullet tilted -30° and one tilted +30° from the aim, and only the
            // second passes the extra true flag.
            PoolManager.Instance.GetEBulletUpDown(16, BullPos.transform.position,
                Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y, rotation.eulerAngles.z - 30f));
            PoolManager.Instance.GetEBulletUpDown(16, BullPos.transform.position,
                Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y, rotation.eulerAngles.z + 30f),true);
            SoundCrl.PlaySound(SoundCrl.MB5Atk1);
            yield return new WaitForSeconds(1);
        }
    }

    IEnumerator BullSkill2()
    {
        for (int i = 0; i < 4; i++)
        {
            // Random integer start angle from 0° to 89°, so each ring is rotated differently.
            var angle = Random.Range(0, 90);

            // Ten bullets 36° apart make a full 360° ring; a start of 20° gives 20°, 56°, 92° and
            // so on up to 344°.
            for (int j = 0; j < 10; j++)
            {
                PoolManager.Instance.GetEBulletAngle(17, BullPos.position,
                    Quaternion.Euler(0, 0, angle));
                angle+=36;
            }
            SoundCrl.PlaySound(SoundCrl.MB5Atk2);
            yield return new WaitForSeconds(1);
        }
    }
    #endregion
    public override void EnemyDie()
    {
        if (IsLive)
        {
            // Clearing IsLive first blocks repeat calls and makes pending skill and event
            // callbacks return early.
            IsLive = false;
            CancelInvoke();
            // Also stops any ring or pair volleys still running.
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
            // The death effect appears as death begins; the "die" completion handler only hides
            // the bar and the object.
            Pool.GetEffect(Pool.EffMbDie[0], Pool.GEffMbDie[0], transform.position);
        }
    }
}
