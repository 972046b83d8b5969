/*
 * Drives one miniboss that turns to face the player, drifts along a randomly picked path moved to
 * start where it stands, and every few seconds picks either a timed shield or a Spine attack.
 * Spine callbacks join the steps: the "attack" event inside the attack animation fires the bullet,
 * and the end of attack or hit sets track 0 back to the looping idle. IsLive is the shared gate.
 * Once EnemyDie clears it, scheduled skills and callbacks stop acting, except the "die"
 * completion, which hides the boss and its health bar.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using Event = Spine.Event;
using Random = UnityEngine.Random;

public class Miniboss10 : Enemy
{
    public Vector3 OldPos;
    public override void OnEnable()
    {
        base.OnEnable();
        Ske.AnimationState.Complete += AnimationState_Complete;
        Ske.AnimationState.Event += EventAtk;
        Ske.AnimationState.SetAnimation(0,"idle",true);
    }


    /// <summary>
    /// Flips horizontally each frame so the sprite faces the player; when both x values are equal
    /// the previous scale is kept.
    /// </summary>
    public override void  Update()
    {
        base.Update();
        if (PlayerControl.Ins.transform.position.x > transform.position.x)
        {
            transform.localScale = new Vector3(-1f, 1f, 1f);
        }
        else if (PlayerControl.Ins.transform.position.x < transform.position.x)
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    public override void MoveAfterStand()
    {
        // The integer Range excludes its maximum, so id is 22, 23 or 24.
        int id = Random.Range(22, 25);
        // Shifts every point by (current position minus first point) so the path starts on the
        // boss; e.g. first point (2,3) with the boss at (5,1) adds (3,-2).
        Vector3[] path = PathController.Instance.Paths[id].Points.ToArray()
            .Select(s => s + new Vector3(
                -(PathController.Instance.Paths[id].Points[0].x - transform.position.x),
                -(PathController.Instance.Paths[id].Points[0].y - transform.position.y), 0)).ToArray();
        FlyPingpong(path, 8f);
        // The first skill roll comes after 1 s, then one every 4 s until EnemyDie cancels it.
        InvokeRepeating("RandomSkill", 1, 4);
    }

    private void AnimationState_Complete(TrackEntry trackEntry)
    {
        // Checked before the IsLive gate because "die" only plays after EnemyDie has cleared
        // IsLive.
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

    private void EventAtk(TrackEntry trackEntry, Event e)
    {
        if (!IsLive)
        {
            return;
        }
        // The bullet comes from the animation's keyed event, not from Skill2 itself, so the shot
        // lines up with the attack frame.
        if (e.Data.Name == "attack")
        {
            if (trackEntry.Animation.name == "attack")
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
        int d = Random.Range(0, 2);
        if (d == 0)
        {
            Skill1();
        }
        else if (d == 1)
        {
            Skill2();
        }
    }

    public void Skill1()
    {
        StartCoroutine(SpawnBullSkill1());
    }

    public IEnumerator SpawnBullSkill1()
    {
        // IsDefend is set only after the 1.367 s wait and cleared 0.333 s after shield3 starts;
        // shield2 loops on track 1 over the idle on track 0 for the 3 s hold.
        Ske.AnimationState.SetAnimation(0, "shield1", false);
        yield return new WaitForSeconds(1.367f);
        IsDefend = true;
        Ske.AnimationState.SetAnimation(0, "idle", true);
        Ske.AnimationState.SetAnimation(1, "shield2", true);
        yield return new WaitForSeconds(3f);
        Ske.AnimationState.SetAnimation(1, "shield3", false);
        yield return new WaitForSeconds(0.333f);
        IsDefend = false;
    }

    public void Skill2()
    {
        Ske.AnimationState.SetAnimation(0, "attack", false);
    }

    public void SpawnBullSkill2()
    {
        int d = Random.Range(0, 2);
        if (d == 0)
        {
            // Same bullet type, tilted either -30° or +30°; only the +30° shot passes the extra
            // true flag.
            PoolManager.Instance.GetEBulletUpDown(36, BullPos.transform.position, Quaternion.Euler(0, 0, -30));
        }
        else if (d == 1)
        {
            PoolManager.Instance.GetEBulletUpDown(36, BullPos.transform.position, Quaternion.Euler(0, 0, 30), true);
        }
    }


    public override void EnemyDie()
    {
        // The IsLive guard makes the teardown run only once, even if damage arrives again.
        if (IsLive)
        {
            IsLive = false;
            // Stops the repeating RandomSkill, any running shield coroutine and the path tween so
            // nothing acts on the dying boss.
            CancelInvoke();
            StopAllCoroutines();
            transform.DOKill();
            SpawnItemMiniBoss();
            // Child enemies skip the map's enemy-count check.
            if (!IsChild)
            {
                MapManager.Ins.CheckCountEnemy();
            }
            GamePlayMng.Ins.Score += Score;
            GamePlayMng.Ins.ChangeTxtScore();

            Ske.state.SetAnimation(0, "die", false);
            SoundCrl.PlaySound(SoundCrl.Mb10die);
            Pool.GetEffect(Pool.EffMbDie[0], Pool.GEffMbDie[0], transform.position);
        }
    }
}
