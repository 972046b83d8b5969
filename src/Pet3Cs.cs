/*
 * Third pet: fires one straight type-2 bullet per normal tick and a three-way fan from a separate
 * muzzle during its ultimate. It idles instead of looping the base atk animation, and it hides its
 * Eff object while the ultimate runs.
 */
using System.Collections;
using UnityEngine;

public class Pet3Cs : PetCs
{
    public Transform PosBullUlti;
    public GameObject Eff;

    /// <summary>
    /// Replaces PetCs.LoadSke only to start the idle animation; it still sets Pool, which both
    /// spawn methods call.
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
        Pool.GetPetBullet(2, PosBull.position, new Vector3(0, 0, 0));
    }

    public override void SpawnBullUlti()
    {
        base.SpawnBullUlti();
        // A fan of 10, 0 and -10 degrees, fired from PosBullUlti instead of PosBull.
        Pool.GetPetBullet(2, PosBullUlti.position, new Vector3(0, 0, 10));
        Pool.GetPetBullet(2, PosBullUlti.position, new Vector3(0, 0, 0));
        Pool.GetPetBullet(2, PosBullUlti.position, new Vector3(0, 0, -10));
    }

    /// <summary>
    /// Starts PlayerControl's pet-ultimate routine with the same duration. It then holds fire for
    /// 0.5 s, fires for TimeUlti seconds, and holds fire again through the 0.333 s end animation
    /// before Eff returns; the cooldown restarts 0.5 s later.
    /// </summary>
    public override IEnumerator UltiRoutine()
    {
        StartCoroutine(PlayerControl.Ins.UltiPetRoutine(TimeUlti));
        if (Ske != null) Ske.AnimationState.SetAnimation(0, "ultimate", false);
        Eff.SetActive(false);
        IsChangeUlti = true;
        yield return new WaitForSeconds(.5f);
        IsChangeUlti = false;
        IsUlti = true;

        yield return new WaitForSeconds(TimeUlti);

        IsUlti = false;
        IsChangeUlti = true;
        if (Ske != null) Ske.AnimationState.SetAnimation(0, "ultimate-end", true);
        yield return new WaitForSeconds(.333f);
        if (Ske != null) Ske.AnimationState.SetAnimation(0, "idle", true);
        Eff.SetActive(true);

        IsChangeUlti = false;
        yield return new WaitForSeconds(.5f);
        GamePlayMng.Ins.StartCountDownPet = true;
    }
}
