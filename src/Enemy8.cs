/*
 * Runs a stationary shooter: 0.1 s after enabling it loops idle and hooks Spine events, and at 2
 * s, if IsAtk is set, it starts repeating attacks whose "attack" event fires bullet 7 leftward
 * with its sound.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class Enemy8 : Enemy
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
            // Range(2, 6) yields 2 to 5 s before the first attack, then one every 3 s.
            InvokeRepeating("Attack", Random.Range(2, 6), 3);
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
            PoolManager.Instance.GetEBullet(7, BullPos.position, Vector3.left, false);
            SoundCrl.PlaySound(SoundCrl.E8Atk);
        }
    }
}
