/*
 * Runs an enemy whose IsCheo flag picks idle1 or idle2 as its resting loop. At 0.1 s after
 * enabling it starts that loop and hooks Spine events, and at 1 s, if IsAtk holds, it schedules
 * repeating attacks. Each "attack" event fires bullet 9 toward the player and plays its sound.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class Enemy10 : Enemy
{
    public bool IsCheo;

    public override void OnEnable()
    {
        base.OnEnable();
        Invoke("SetEvent", 0.1f);
        Invoke("Attack2", 1f);
    }

    public void Attack2()
    {
        if (IsAtk)
        {
            // IsAtk is read only once, here; the first attack comes after 1 or 2 s, then one every
            // 3 s.
            InvokeRepeating("Attack", Random.Range(1, 3), 3);
        }
    }

    public void SetEvent()
    {
        if (IsCheo)
        {
            PlayAnimation("idle1", true);
        }
        else
        {
            PlayAnimation("idle2", true);
        }

        Ske.AnimationState.Event += EventAtk;
    }

    public void Attack()
    {
        if (IsCheo)
        {
            StartCoroutine(PlayTwoAnimation("attack", "idle1", 0.433f));
        }
        else
        {
            StartCoroutine(PlayTwoAnimation("attack", "idle2", 0.433f));
        }
    }

    void EventAtk(TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "attack")
        {
            // The player's position is read when the animation event fires, not when the attack
            // was scheduled.
            PoolManager.Instance.GetEBullet(9, BullPos.position, PlayerControl.Ins.transform.position, true);
            SoundCrl.PlaySound(SoundCrl.E10Atk);
        }
    }
}
