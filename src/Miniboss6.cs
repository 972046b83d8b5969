/*
 * Drives a mini-boss that flies a ping-pong route shifted to start where it stands, then every 5
 * seconds rolls one of two skills. Skill1 plays attack, and that animation's attack event fires a
 * five-shot spray. Skill2 plays defend and opens a timed IsDefend window. Spine completion
 * callbacks return each finished move to an idle loop, and the finished die animation hides the
 * object and the mini-boss health bar. EnemyDie runs its cleanup once, guarded by IsLive, and
 * stops the invoke timer and coroutines.
 */
using DG.Tweening;
using Spine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Miniboss6 : Enemy
{
    public override void OnEnable()
    {
        base.OnEnable();
        // This reset matters because EnemyDie can stop SpawnBullSkill2 mid-window, which leaves
        // the flag true when the pooled object comes back.
        IsDefend = false;
        Ske.AnimationState.Complete += AnimationState_Complete;
        Ske.AnimationState.Event += EventAtk;
        Ske.AnimationState.SetAnimation(0, "idle1", true);
    }

    public override void MoveAfterStand()
    {
        // The integer Range excludes its upper bound, so id is always 23.
        int id = UnityEngine.Random.Range(23, 24);
        // Each point is shifted by the current position minus Points[0]. With Points[0] at (2,5)
        // and the boss at (0,1), every point moves by (-2,-4), so the route begins under the boss.
        Vector3[] path = PathController.Instance.Paths[id].Points.Select(s => s + new Vector3(-(PathController.Instance.Paths[id].Points[0].x - transform.position.x), -(PathController.Instance.Paths[id].Points[0].y - transform.position.y), 0)).ToArray();
        FlyPingpong(path, 8, false);
        InvokeRepeating("RandomSkill", 1, 5);
    }

    private void AnimationState_Complete(Spine.TrackEntry trackEntry)
    {
        // This check comes before the IsLive test, since die only plays after EnemyDie has cleared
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
            int rd = Random.Range(0, 2);
            if (rd == 0)
            {
                Ske.AnimationState.SetAnimation(0, "idle1", true);
            }
            else
            {
                Ske.AnimationState.SetAnimation(0, "idle2", true);
            }
        }
        else if (trackEntry.Animation.name == "defend")
        {
            // idle3 loops until another animation replaces it.
            Ske.AnimationState.SetAnimation(0, "idle3", true);
        }
        else if (trackEntry.Animation.name == "hit")
        {
            Ske.AnimationState.SetAnimation(0, "idle1", true);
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
                StartCoroutine(SpawnBullSkill1());
            }
            else if (trackEntry.Animation.name == "attack2")
            {
                SpawnBullSkill2();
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
        Ske.AnimationState.SetAnimation(0, "attack", false);
    }
    public IEnumerator SpawnBullSkill1()
    {
        for (int i = 0; i < 5; i++)
        {
            // Each shot gets a whole-degree spin from -30 to 29, and five shots 0.3 seconds apart
            // span 1.2 seconds.
            PoolManager.Instance.GetEBulletAngle(30, BullPos.transform.position, Quaternion.Euler(0, 0, Random.Range(-30, 30)));
            SoundCrl.PlaySound(SoundCrl.MB6Atk1);
            yield return new WaitForSeconds(0.3f);
        }
    }

    public void Skill2()
    {
        Ske.AnimationState.SetAnimation(0, "defend", false);
        StartCoroutine(SpawnBullSkill2());
    }

    public IEnumerator SpawnBullSkill2()
    {

        // IsDefend turns on 0.6 seconds after Skill2 and turns off 3 seconds later.
        yield return new WaitForSeconds(0.6f);
        IsDefend = true;
        yield return new WaitForSeconds(3f);
        IsDefend = false;
    }

    public override void EnemyDie()
    {
        if (IsLive == true)
        {
            IsLive = false;
            // Stops the RandomSkill timer so no skill starts during the die animation.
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
            Pool.GetEffect(Pool.EffMbDie[0], Pool.GEffMbDie[0], transform.position);
        }
    }
}
