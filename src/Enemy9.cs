/*
 * Runs an aiming enemy whose pose flags choose its resting loop. At 0.1 s after enabling it starts
 * that loop and hooks Spine events, and at 2 s, if IsAtk holds, it schedules repeating attacks.
 * Each "attack" event fires bullet 8 at the player and plays its sound.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class Enemy9 : Enemy
{
    public bool IsCheo;

    public bool IsDoc;

    public bool IsJump;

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
            // The first attack comes 1 to 4 s later, then one every 3 s.
            InvokeRepeating("Attack", Random.Range(1, 5), 3);
        }
    }

    public void SetEvent()
    {
        // The flags are tested in order IsCheo, IsDoc, IsJump, and the first true one wins (idle2,
        // idle1, idle3). If none is set, no idle is started here, though the event handler is
        // still attached.
        if (IsCheo)
        {
            PlayAnimation("idle2", true);
        }
        else if (IsDoc)
        {
            PlayAnimation("idle1", true);
        }
        else if (IsJump)
        {
            PlayAnimation("idle3", true);
        }

        Ske.AnimationState.Event += EventAtk;
    }

    public void Attack()
    {
        // This follows the same precedence as SetEvent; with no flag set, Attack starts nothing,
        // so no "attack" event and no bullet follow.
        if (IsCheo)
        {
            StartCoroutine(PlayTwoAnimation("attack", "idle2", 0.433f));
        }
        else if (IsDoc)
        {
            StartCoroutine(PlayTwoAnimation("attack", "idle1", 0.433f));
        }
        else if (IsJump)
        {
            StartCoroutine(PlayTwoAnimation("attack", "idle3", 0.433f));
        }
    }

    void EventAtk(TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "attack")
        {
            // The player's position is read when the event fires.
            PoolManager.Instance.GetEBullet(8, BullPos.position, PlayerControl.Ins.transform.position, true);
            SoundCrl.PlaySound(SoundCrl.E9Atk);
        }
    }
}
