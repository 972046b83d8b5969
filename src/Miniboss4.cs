/*
 * Drives a miniboss that follows path 42, moved to start at its position, and every 5 s halts to
 * play its attack animation before flying on. Attack pauses the movement tweens, and RandomSkill
 * half a second later always plays "attack". The "attack" event inside that animation fires either
 * an aimed pair or a single straight shot, and the end of "attack" resumes flight. SetEvent hooks
 * the event handler 0.1 s after enabling. The death effect spawns in EnemyDie, and the "die"
 * completion only hides the health bar and the object.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using Spine;
using Event = Spine.Event;
using System.Linq;
using Random = UnityEngine.Random;

public class Miniboss4 : Enemy
{
    public override void OnEnable()
    {
        base.OnEnable();
        Ske.AnimationState.Complete += AnimationState_Complete;
        // Until SetEvent runs 0.1 s later, the Spine "attack" event has no handler.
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
        // Range(42, 43) excludes 43, so id is always 42.
        int id = Random.Range(42, 43);
        // Adds (current position minus first point) to every point; e.g. first point (6,0) with
        // the boss at (2,3) adds (-4,3), so the path starts at (2,3).
        Vector3[] path = PathController.Instance.Paths[id].Points.ToArray().Select(s => s + new Vector3(-(PathController.Instance.Paths[id].Points[0].x- transform.position.x) ,
            -(PathController.Instance.Paths[id].Points[0].y- transform.position.y),0)).ToArray();
        FlyPingpong(path, 8f);
        // First Attack after 1 s, then every 5 s until EnemyDie cancels invokes.
        InvokeRepeating("Attack", 1, 5f);

    }

    #region skill
    public void StopFly()
    {
        // The pause keeps the path tween's progress, so FlyContinue resumes it instead of starting
        // over.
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
        Invoke("RandomSkill", 0.5f);
    }

    public void RandomSkill()
    {
        if (!IsLive)
        {
            return;
        }
        // Range(0, 1) only returns 0, so every roll plays Skill1.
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
        int a = Random.Range(0, 2);
        if (a == 0)
        {
            var direction = PlayerControl.Ins.transform.position - BullPos.position;
            // Aim angle plus 180°; a player straight below (direction (0,-1)) gives -90° + 180° =
            // 90°.
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg + 180;
            Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            // Two bullets of type 14, at +5° and -5° around the aim.
            for (int i = 0; i < 2; i++)
            {
                if (i == 0)
                {
                    PoolManager.Instance.GetEBulletAngle(14, BullPos.transform.position,
                        Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y, rotation.eulerAngles.z + 5f));
                }
                else if (i==1)
                {
                    PoolManager.Instance.GetEBulletAngle(14, BullPos.transform.position,
                        Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y, rotation.eulerAngles.z - 5f));
                }     
            }

            SoundCrl.PlaySound(SoundCrl.MB4Atk1);
        }
        else if (a == 1)
        {
            // Type 15 takes the boss's own rotation, not the aim toward the player.
            PoolManager.Instance.GetEBulletAngle(15, BullPos.transform.position,
                transform.rotation);
            SoundCrl.PlaySound(SoundCrl.MB4Atk2);
        }
        
    }
    #endregion
    public override void EnemyDie()
    {
        if (IsLive)
        {
            // The guard plus this flag make the teardown run once; pending skills and events check
            // IsLive and return.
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
            SoundCrl.PlaySound(SoundCrl.MB6Die);
            // The death effect appears when death begins, not when the die animation ends.
            Pool.GetEffect(Pool.EffMbDie[0], Pool.GEffMbDie[0], transform.position);
        }
    }
}
