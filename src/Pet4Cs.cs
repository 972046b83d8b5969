/*
 * Fourth pet: every fire tick, normal or ultimate, releases a short burst of three type-3 bullets;
 * the ultimate changes only the interval between bursts and the animation.
 */
using System.Collections;
using UnityEngine;

public class Pet4Cs : PetCs
{
    /// <summary>
    /// Same as PetCs.LoadSke except that the pet starts on the idle animation; Pool is set here for
    /// the bursts.
    /// </summary>
    public override void LoadSke()
    {
        Pool = PoolManager.Instance;
        Ske = GetComponent<Spine.Unity.SkeletonAnimation>();
        Ske.AnimationState.SetAnimation(0, "idle", true);
    }

    public override void Update()
    {
        base.Update();
        if (PlayerMove.Ins.IsWin || PlayerControl.Ins.IsDie || IsChangeUlti || transform.position.x < -7)
            return;
        if (!IsUlti)
        {
            NextFire -= Time.deltaTime;
            if (NextFire < 0)
            {
                SpawnBullNormal();
                NextFire = Firerate;
            }
        }
        else
        {
            NextFireUlti -= Time.deltaTime;
            if (NextFireUlti < 0)
            {
                SpawnBullUlti();
                NextFireUlti = FirerateUlti;
            }
        }
    }

    public override void SpawnBullNormal()
    {
        base.SpawnBullNormal();
        StartCoroutine(BullNormal());
    }

    /// <summary>
    /// One bullet from the muzzle, then 0.1 s later two more, 0.2 units above and below it, all at
    /// angle 0.
    /// </summary>
    IEnumerator BullNormal()
    {
        Pool.GetPetBullet(3, PosBull.position, new Vector3(0, 0, 0));
        yield return new WaitForSeconds(.1f);
        Pool.GetPetBullet(3, PosBull.position + new Vector3(0, .2f, 0), new Vector3(0, 0, 0));
        Pool.GetPetBullet(3, PosBull.position + new Vector3(0, -.2f, 0), new Vector3(0, 0, 0));
    }

    public override void SpawnBullUlti()
    {
        base.SpawnBullUlti();
        StartCoroutine(BullUlti());
    }

    /// <summary>
    /// Identical to BullNormal; the ultimate's different timing comes only from FirerateUlti in
    /// Update.
    /// </summary>
    IEnumerator BullUlti()
    {
        Pool.GetPetBullet(3, PosBull.position, new  Vector3(0, 0, 0));
        yield return new WaitForSeconds(.1f);
        Pool.GetPetBullet(3, PosBull.position + new Vector3(0, .2f, 0), new Vector3(0, 0, 0));
        Pool.GetPetBullet(3, PosBull.position + new Vector3(0, -.2f, 0), new Vector3(0, 0, 0));
    }

    /// <summary>
    /// Holds fire through the 0.5 s transition, runs the looping ultimate for TimeUlti seconds,
    /// returns to idle and restarts the cooldown at once.
    /// </summary>
    public override IEnumerator UltiRoutine()
    {
        if (Ske != null) Ske.AnimationState.SetAnimation(0, "tranultimate", false);
        IsChangeUlti = true;
        yield return new WaitForSeconds(.5f);
        if (Ske != null) Ske.AnimationState.SetAnimation(0, "ultimate", true);
        IsChangeUlti = false;
        IsUlti = true;
        yield return new WaitForSeconds(TimeUlti);
        if (Ske != null) Ske.AnimationState.SetAnimation(0, "idle", true);
        IsUlti = false;
        GamePlayMng.Ins.StartCountDownPet = true;
    }
}
