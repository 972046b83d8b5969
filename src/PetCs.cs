/*
 * Base for pets: each frame it reloads its fire intervals from the pet data table and eases toward
 * the player's pet anchor, while subclasses run the firing loop. Ultimate starts UltiRoutine,
 * which subclasses may replace. The base version sets the shared PetCtrl flag, so bullets enabled
 * meanwhile take ultimate damage, then restarts the pet cooldown.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class PetCs : MonoBehaviour
{
    public int IdPet;
    public bool IsUlti;
    public float TimeUlti;
    public float TimeCountDown;

    public float NextFire;
    public float Firerate;

    public float NextFireUlti;
    public float FirerateUlti;
    
    public PoolManager Pool;
    public Transform PosBull;
    public Spine.Unity.SkeletonAnimation Ske;
    public SoundController SoundCrl;
    public bool IsChangeUlti;

    public virtual void OnEnable()
    {
        SoundCrl = SoundController.Ins;
        // Pool and the animation are set only by this delayed LoadSke, and only when Ske is
        // already assigned; spawn methods that call Pool depend on it.
        if (Ske != null)
            Invoke("LoadSke", .1f);
    }

    public virtual void Update()
    {
        Firerate = DataController.Ins.LstPetPP[IdPet].FirerateNormal;
        FirerateUlti = DataController.Ins.LstPetPP[IdPet].FirerateUlti;
        OnMove();
    }

    public void OnMove()
    {
        // Moves 5 × deltaTime of the remaining gap each frame, about 10% at 0.02 s frames; the
        // Vector2 lerp also sets z to 0.
        transform.position = Vector2.Lerp(transform.position, PlayerControl.Ins.PosPet.position, 5 * Time.deltaTime);
    }

    public virtual void LoadSke()
    {
        Pool = PoolManager.Instance;
        Ske = GetComponent<Spine.Unity.SkeletonAnimation>();
        Ske.AnimationState.SetAnimation(0, "atk", true);
    }
    
    public virtual void Ultimate()
    {
        StartCoroutine(UltiRoutine());
    }
    
    public virtual IEnumerator UltiRoutine()
    {
        yield return new WaitForSeconds(.533f);

        IsUlti = true;
        PetCtrl.Ins.IsUlti = true;

        if (Ske != null) Ske.AnimationState.SetAnimation(0, "ultimate", true);
        yield return new WaitForSeconds(TimeUlti);
        IsUlti = false;
        PetCtrl.Ins.IsUlti = false;

        if (Ske != null) Ske.AnimationState.SetAnimation(0, "atk", true);

        yield return new WaitForSeconds(.5f);
        GamePlayMng.Ins.StartCountDownPet = true;
    }

    public virtual void SpawnBullNormal()
    {
        PlaySound(IdPet);
    }
    
    public virtual void SpawnBullUlti()
    {
        PlaySound(IdPet);
    }

    public void PlaySound(int id)
    {
        // Only pet ids 0 and 1 have sounds; any other pet fires silently.
        switch (id)
        {
            case 0:
            {
                SoundCrl.PlaySound(SoundCrl.P1, 1);
                break;
            }
            case 1:
            {
                SoundCrl.PlaySound(SoundCrl.P2, 1);
                break;
            }
        }
    }
}
