/*
 * Drives a mini-boss that flies one of three shifted ping-pong routes and every 4 seconds picks
 * one of two skills, both playing the same attack animation. IdSkill records the pick, and the
 * animation's attack event reads it. A value of 1 fires one bullet aimed at the player; anything
 * else starts a burst of fifteen bullets spread at random angles. Finished attack and hit
 * animations return to idle, the finished die animation hides the object and health bar, and
 * EnemyDie runs its cleanup once.
 */
using DG.Tweening;
using Spine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Miniboss9 : Enemy
{
    public int IdSkill;

    public override void OnEnable()
    {
        base.OnEnable();
        // IdSkill is reset on each enable. An attack event with IdSkill still at 0 would take the
        // burst branch.
        IdSkill = 0;
        Ske.AnimationState.Complete += AnimationState_Complete;
        Ske.AnimationState.Event += EventAtk;
        Ske.AnimationState.SetAnimation(0, "idle", true);
    }

    public override void MoveAfterStand()
    {
        int id = UnityEngine.Random.Range(22, 25);
        Vector3[] path = PathController.Instance.Paths[id].Points.Select(s => s + new Vector3(-(PathController.Instance.Paths[id].Points[0].x - transform.position.x), -(PathController.Instance.Paths[id].Points[0].y - transform.position.y), 0)).ToArray();
        FlyPingpong(path, 8, false);
        InvokeRepeating("RandomSkill", 1, 4);
    }

    private void AnimationState_Complete(Spine.TrackEntry trackEntry)
    {
        if (trackEntry.Animation.name == "die")
        {
            
            gameObject.SetActive(false);
            GamePlayMng.Ins.HpMiniBoss.SetActive(false);
        }
        if (!IsLive)
        {
            return;
        }
        if (trackEntry.Animation.name == "attack")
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
            if (trackEntry.Animation.name == "attack")
            {
                // Only the value 1 selects the single shot; 2, or any other value, gives the
                // burst.
                if (IdSkill == 1)
                {
                    SpawnBulletSkill1();
                }
                else
                {
                    StartCoroutine(SpawnBulletSkill2());
                }
            }
        }
    }

    public void RandomSkill()
    {
        if (!IsLive)
        {
            return;
        }
        // Ends any burst still running from the previous pick before the next one starts.
        StopAllCoroutines();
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
        Ske.AnimationState.SetAnimation(0, "attack", false);
        // This value lets EventAtk tell this attack apart from Skill2's identical animation.
        IdSkill = 1;
    }

    public void SpawnBulletSkill1()
    {
        PoolManager.Instance.GetEBullet(34, BullPos.position, PlayerControl.Ins.transform.position, true);
        SoundCrl.PlaySound(SoundCrl.Mb9atk1);

    }

    public void Skill2()
    {
        Ske.AnimationState.SetAnimation(0, "attack", false);
        IdSkill = 2;
    }

    public IEnumerator SpawnBulletSkill2()
    {
        for (int i = 0; i < 15; i++)
        {
            float angle = Random.Range(-30, 30);
            // Angles are whole degrees from -30 to 29, and shots leave from the boss's own
            // position rather than BullPos. Fifteen shots 0.1 seconds apart last 1.5 seconds.
            PoolManager.Instance.GetEBulletAngle(35, transform.position, Quaternion.Euler(0, 0, angle));
            yield return new WaitForSeconds(0.1f);
        }
        // One sound plays after the whole burst, not one per shot.
        SoundCrl.PlaySound(SoundCrl.Mb9atk2);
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
            SoundCrl.PlaySound(SoundCrl.Mb9die);
            Pool.GetEffect(Pool.EffMbDie[0], Pool.GEffMbDie[0], transform.position);
        }
    }
}
