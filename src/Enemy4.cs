/*
 * Runs an enemy whose IsCheo flag picks idle1 or idle2 as its resting loop. At 0.1 s after
 * enabling it starts that loop and hooks Spine events, and at 2 s, if IsAtk holds, it schedules
 * repeating attacks. Each "attack" event fires bullet 3 toward the player with the E1Atk sound.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class Enemy4 : Enemy
{
    public bool IsCheo;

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
            // The first attack comes 1 to 3 s later, then one every 3 s.
            InvokeRepeating("Attack", Random.Range(1, 4), 3);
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
        // The same IsCheo test as SetEvent picks the idle passed along, so the attack hands back
        // to the loop the enemy started with.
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
            // The player's position is read when the event fires.
            PoolManager.Instance.GetEBullet(3, BullPos.position, PlayerControl.Ins.transform.position, true);
            SoundCrl.PlaySound(SoundCrl.E1Atk);
        }
    }
}
