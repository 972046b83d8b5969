/*
 * Drives the first pet's attacks: aimed shots at the first enemy found in a box around the camera,
 * offset 30 degrees to one side or the other, and a timed ultimate that also raises the player's
 * shield. Update runs the shared PetCs movement first, then the same two-timer fire loop as the
 * other pets, and skips firing while the pet is changing form or is left of x = -7.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Pet1Cs : PetCs
{
    public LayerMask LayerEnemy;

    private void Start()
    {
    }

    public override void Update()
    {
        base.Update();
        // The movement in base.Update has already run, so a pet left of x = -7 keeps following
        // PlayerControl's pet point but holds fire until it passes that line.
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
    /// Three shots 0.1 s apart, each aimed again, so the burst tracks a moving enemy; a burst can
    /// still be running when the next timer tick starts another.
    /// </summary>
    IEnumerator BullNormal()
    {
        for (int i = 0; i < 3; i++)
        {
            // A 20 by 10 box centred on the camera, swept zero distance; the first enemy collider
            // found becomes the target, and with none the shot aims straight right.
            var box = Physics2D.BoxCast(Camera.main.transform.position, new Vector2(20, 10), 1, Vector2.zero, 1, LayerEnemy);
            Vector3 Direction = new Vector3();

            if (box.collider != null)
            {
                Direction = box.collider.transform.position - PosBull.position;
            }
            else
            {
                Direction = Vector3.right;
            }

            // Worked example: an enemy 1 unit right of and 1 unit above the muzzle gives 45
            // degrees, so rand 0 spawns at 15 degrees with isUp false and rand 1 spawns at 75
            // degrees with isUp true.
            float angle = Mathf.Atan2(Direction.y, Direction.x) * Mathf.Rad2Deg;
            Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);

            var rand = Random.Range(0, 2);
            if (rand == 0)
            {
                PoolManager.Instance.GetPetBulletUpDown(0, PosBull.transform.position,
                    Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y, rotation.eulerAngles.z - 30), false);
            }
            else
            {
                PoolManager.Instance.GetPetBulletUpDown(0, PosBull.transform.position,
                    Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y, rotation.eulerAngles.z + 30), true);
            }
            yield return new WaitForSeconds(.1f);
        }
    }

    /// <summary>
    /// One aimed shot per ultimate tick, using the same targeting and 30-degree offset as a single
    /// step of the normal burst.
    /// </summary>
    public override void SpawnBullUlti()
    {
        base.SpawnBullUlti();
        
        var box = Physics2D.BoxCast(Camera.main.transform.position, new Vector2(20, 10), 1, Vector2.zero, 1, LayerEnemy);
        Vector3 Direction = new Vector3();

        if (box.collider != null)
        {
            Direction = box.collider.transform.position - PosBull.position;
        }
        else
        {
            Direction = Vector3.right;
        }

        float angle = Mathf.Atan2(Direction.y, Direction.x) * Mathf.Rad2Deg;
        Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);

        var rand = Random.Range(0, 2);
        if (rand == 0)
        {
            PoolManager.Instance.GetPetBulletUpDown(0, PosBull.transform.position,
                Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y, rotation.eulerAngles.z - 30), false);
        }
        else
        {
            PoolManager.Instance.GetPetBulletUpDown(0, PosBull.transform.position,
                Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y, rotation.eulerAngles.z + 30), true);
        }
    }

    /// <summary>
    /// The whole sequence lasts 0.4 + 1.2 + TimeUlti + 0.5 seconds; the shield stays on for 1.2 +
    /// TimeUlti seconds, and the pet cooldown restarts only at the very end.
    /// </summary>
    public override IEnumerator UltiRoutine()
    {
        if (Ske != null) Ske.AnimationState.SetAnimation(0, "ultimate", false);
        // IsChangeUlti stops the Update fire loop for the 0.4 s transform; then the ultimate
        // volleys fire while the shield is up.
        IsChangeUlti = true;
        yield return new WaitForSeconds(.4f);
        IsChangeUlti = false;
        IsUlti = true;

        PlayerControl.Ins.IsShield = true;
        PlayerControl.Ins.Shield.SetActive(true);

        // The ultimate animation plays for 1.2 s, then the looping atk animation takes over while
        // ultimate fire continues.
        yield return new WaitForSeconds(1.2f);
        if (Ske != null) Ske.AnimationState.SetAnimation(0, "atk", true);

        yield return new WaitForSeconds(TimeUlti);
        IsUlti = false;
        
        PlayerControl.Ins.IsShield = false;
        PlayerControl.Ins.Shield.SetActive(false);
        
        yield return new WaitForSeconds(.5f);
        GamePlayMng.Ins.StartCountDownPet = true;
    }
}
