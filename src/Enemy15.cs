/*
 * Runs a stationary shooter: 0.1 s after enabling it loops idle and hooks Spine events, and at 2
 * s, if IsAtk is set, it starts repeating attacks whose "attack" event fires bullet 24 leftward
 * with its sound.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class Enemy15 : Enemy
{
    public override void OnEnable()
    {
        base.OnEnable();
        Invoke("SetEvent", 0.1f);
        Invoke("Attack2", 2f);
    }

    public void Attack2()
    {
        if (IsAtk)
        {
            // Range(1, 5) yields 1 to 4 s before the first attack, then one every 2 s.
            InvokeRepeating("Attack", Random.Range(1, 5), 2f);
        }
    }

    public void SetEvent()
    {
        PlayAnimation("idle", true);
        Ske.AnimationState.Event += EventAtk;
    }

    public void Attack()
    {
        StartCoroutine(PlayTwoAnimation("attack", "idle", 0.433f));
    }

    void EventAtk(TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "attack")
        {
            PoolManager.Instance.GetEBullet(24, BullPos.position, Vector3.left, false);
            SoundCrl.PlaySound(SoundCrl.E15Atk);
        }
    }
}
