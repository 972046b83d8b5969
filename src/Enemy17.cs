/*
 * Runs an aiming enemy: 0.1 s after enabling it loops idle and hooks Spine events, and at 1 s, if
 * IsAtk holds, it schedules repeating attacks. Each "attack" event fires bullet 26 at the player's
 * current position and plays its sound.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class Enemy17 : Enemy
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
            // The first attack comes 1 to 4 s later, then one every 3 s.
            InvokeRepeating("Attack", Random.Range(1, 5), 3);
        }
    }

    public void SetEvent()
    {
        if (IsCheo)
        {
            PlayAnimation("idle", true);
        }
        else
        {
            PlayAnimation("idle", true);
        }

        // The handler is subscribed at 0.1 s, before Attack2 runs at 1 s, so it exists before any
        // attack animation can raise its event.
        Ske.AnimationState.Event += EventAtk;
    }

    public void Attack()
    {
        if (IsCheo)
        {
            StartCoroutine(PlayTwoAnimation("attack", "idle", 0.433f));
        }
        else
        {
            StartCoroutine(PlayTwoAnimation("attack", "idle", 0.433f));
        }
    }

    void EventAtk(TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "attack")
        {
            // The target is the player's position when the event fires.
            PoolManager.Instance.GetEBullet(26, BullPos.position, PlayerControl.Ins.transform.position, true);
            SoundCrl.PlaySound(SoundCrl.E17Atk);
        }
    }
}
