/*
 * Drives a Spine-animated boss that flies a path and alternates between two attacks. On enable it
 * resets its state and listens for animation completion, then listens for animation events after a
 * short delay. MoveAfterStand starts ping-pong flight and a repeating Attack, which pauses flight
 * and then picks a skill. The skill's animation event either spawns eight child enemies while the
 * boss turns translucent and defends for 3 s, or fires a bullet at the player. Completing the
 * attack animation resumes flight, and completing "die" hides the object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

public class Boss2Cs : Enemy
{
    public int Dem;
    public bool IsRage;

    public override void OnEnable()
    {
        base.OnEnable();
        Dem = 0;
        IsRage = false;
        Ske.AnimationState.Complete += AnimationState_Complete;
        // The event handler is attached 0.1 s later through SetEvent, which also starts looping
        // idle1.
        Invoke(nameof(SetEvent), 0.1f);
        Ske.skeleton.SetColor(new Color(1, 1, 1, 1));
        GetComponent<Spine.Unity.Modules.SkeletonGhost>().enabled = false;
        IsDefend = false;
    }

    void AnimationState_Complete(Spine.TrackEntry trackEntry)
    {
        // This is checked before the IsLive guard because EnemyDie has already cleared IsLive when
        // "die" completes.
        if (trackEntry.Animation.name == "die")
        {
            GamePlayMng.Ins.HpMiniBoss.SetActive(false);
            gameObject.SetActive(false);
        }
        if (!IsLive) { return; }
        if (trackEntry.Animation.name == "attack1")
        {
            FlyContinue();
        }
        else if (trackEntry.Animation.name == "attack2")
        {
            FlyContinue();
        }
        else if (trackEntry.Animation.name == "hit")
        {
            Ske.AnimationState.SetAnimation(0, "idle1", true);
        }
    }

    void EventAtk(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        if (!IsLive) { return; }
        // Only events named "attack" spawn anything, and the current animation picks which skill's
        // spawn runs.
        if (e.Data.Name == "attack")
        {
            if (trackEntry.Animation.name == "attack1")
            {
                SpawnBullSkill1();
            }
            else if (trackEntry.Animation.name == "attack2")
            {
                SpawnBullSkill2();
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
        // The int overload excludes the maximum, so rand is 0 or 1.
        int rand = Random.Range(0, 2);
        if (rand == 0)
        {
            Ske.AnimationState.SetAnimation(0, "idle2", true);
        }
        else
        {
            Ske.AnimationState.SetAnimation(0, "idle1", true);
        }
    }

    public override void MoveAfterStand()
    {
        // The path index is 22, 23 or 24, because 25 is excluded.
        int rand = Random.Range(22, 25);
        // Each point is shifted so the path starts at the boss, e.g. first point (2,1) with the
        // boss at (5,3) shifts every point by (3,2).
        var path = PathController.Instance.Paths[rand].Points.Select(s => s + new Vector3(-(PathController.Instance.Paths[rand].Points[0].x - transform.position.x), -(PathController.Instance.Paths[rand].Points[0].y - transform.position.y), 0)).ToArray();
        FlyPingpong(path, 8, false);
        // The first attack comes after 1 s, then every 5 s until EnemyDie calls CancelInvoke.
        InvokeRepeating(nameof(Attack), 1, 5);
    }

    public void StopFly()
    {
        // This pauses the flight tween, and FlyContinue resumes it when attack1 or attack2
        // completes.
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
        Invoke(nameof(RandomSkill), 0.5f);
    }

    public void RandomSkill()
    {
        // The 0.5 s delay from Attack leaves room for death, so liveness is rechecked here.
        if (!IsLive) { return; }
        int rand = Random.Range(0, 2);
        if (rand == 0)
        {
            Skill1();
        }
        else if (rand == 1)
        {
            Skill2();
        }
    }

    public void Skill1()
    {
        Ske.AnimationState.SetAnimation(0, "attack1", false);
    }

    public void SpawnBullSkill1()
    {
        // Half alpha, the ghost trail and IsDefend stay on until Recover runs 3 s later.
        Ske.skeleton.SetColor(new Color(1, 1, 1, 0.5f));
        GetComponent<Spine.Unity.Modules.SkeletonGhost>().enabled = true;
        IsDefend = true;
        SoundCrl.PlaySound(SoundCrl.MB6Atk1, 1);
        StartCoroutine(SpawnEnemy());
        Invoke(nameof(Recover), 3f);
    }

    IEnumerator SpawnEnemy()
    {
        // Eight spawns 0.5 s apart take about 3.5 s, so the last ones arrive after Recover.
        for (int i = 0; i < 8; i++)
        {
            var timeSpeed = 1f;
            var enemyObj = PoolManager.Instance.CreateEnemySingle(EName.E1, Random.Range(3, 5), EndFlyStyle.Off, Random.Range(6f, 8f), new Vector3(0, Random.Range(-3, 3)), false, false);
            enemyObj.Tweener.timeScale = timeSpeed;
            // Spawned enemies are marked as children, and each attacks with a 50% chance.
            enemyObj.IsChild = true;
            var rand = Random.Range(0, 2);
            if (rand == 0)
            {
                enemyObj.IsAtk = true;
            }
            else
            {
                enemyObj.IsAtk = false;
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void Recover()
    {
        Ske.skeleton.SetColor(new Color(1, 1, 1, 1));
        GetComponent<Spine.Unity.Modules.SkeletonGhost>().enabled = false;
        IsDefend = false;
    }

    public void Skill2()
    {
        Ske.AnimationState.SetAnimation(0, "attack2", false);
    }

    public void SpawnBullSkill2()
    {
        // The bullet aims at the player's position at the moment of firing.
        PoolManager.Instance.GetEBullet(37, BullPos.position, PlayerControl.Ins.transform.position, true);
    }

    IEnumerator SkillCombo1()
    {
        for (int i = 0; i < 3; i++)
        {
            Ske.AnimationState.SetAnimation(0, "attack", false);
            yield return new WaitForSeconds(0.6f);
        }
    }

    IEnumerator SkillCombo2()
    {
        for (int i = 0; i < 3; i++)
        {
            Ske.AnimationState.SetAnimation(0, "attack1", false);
            yield return new WaitForSeconds(1.4f);
        }
    }

    public override void EnemyDie()
    {
        // The IsLive guard makes repeated calls do nothing, so death rewards apply once.
        if (IsLive)
        {
            IsLive = false;
            // This stops the repeating Attack, any pending RandomSkill or Recover, and the
            // enemy-spawning coroutine.
            CancelInvoke();
            StopAllCoroutines();
            transform.DOKill(false);
            SpawnItem();
            if (!IsChild)
            {
                MapManager.Ins.CheckCountEnemy();
            }
            GamePlayMng.Ins.Score += Score;
            GamePlayMng.Ins.ChangeTxtScore();
            // When this completes, AnimationState_Complete hides the mini-boss HP bar and
            // deactivates the boss.
            Ske.state.SetAnimation(0, "die", false);
            SoundCrl.PlaySound(SoundCrl.MB6Die, 1);
            Pool.GetEffect(Pool.EffMbDie[0], Pool.GEffMbDie[0], transform.position);
        }
    }
}
