/*
 * Second pet: fires straight type-1 pooled bullets on the normal timer and randomly angled ones
 * during its ultimate, reusing the PetCs follow movement and fire-rate refresh in base.Update.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Pet2Cs : PetCs
{
    private void Start()
    {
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
        // The vertical jitter is a float draw from -0.1 to 0.3 inclusive, so shots lean slightly
        // above the muzzle.
        Pool.GetPetBullet(1, PosBull.position + new Vector3(0, Random.Range(-0.1f, 0.3f)),
            new Vector3(0, 0, 0));
    }

    public override void SpawnBullUlti()
    {
        base.SpawnBullUlti();
        // Integer Random.Range excludes its top value, so angles run from -20 to 19 degrees.
        Pool.GetPetBullet(1, PosBull.position,
            new Vector3(0, 0, Random.Range(-20, 20)));
    }

    /// <summary>
    /// A 0.5 s transition with fire held, then TimeUlti seconds of the looping ultimate; the
    /// cooldown restarts right away, with no trailing delay.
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

        if (Ske != null) Ske.AnimationState.SetAnimation(0, "atk", true);
        IsUlti = false;
        GamePlayMng.Ins.StartCountDownPet = true;
    }
}
