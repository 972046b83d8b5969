/*
 * Base for pet bullets: on enable it takes damage and speed from the pet data table and starts a
 * bounds check every 0.1 s that deactivates the bullet outside x ±8 or y ±6.
 */
using DG.Tweening;
using UnityEngine;

public class PetBulletCs : MonoBehaviour
{
    public int IdPet;
    public float Damage;
    public float Speed;
    public Vector3 Direct;
    public Transform Trns;
    public bool IsXuyen;

    private void Awake()
    {
        Trns = transform;
    }

    public virtual void OnEnable()
    {
        // Damage is fixed when the bullet is enabled, by PetCtrl's ultimate flag at that moment,
        // and does not change mid-flight.
        if (PetCtrl.Ins.IsUlti)
            Damage = DataController.Ins.LstPetPP[IdPet].DmgUlti;
        else
            Damage = DataController.Ins.LstPetPP[IdPet].DmgNormal;
        Speed = DataController.Ins.LstPetPP[IdPet].Speed;
        InvokeRepeating("CheckOff", 0, .1f);
    }

    public virtual void SetParabolBull(bool isUp)
    {
    }

    public void CheckOff()
    {
        if (Trns.position.x > 8f || Trns.position.x < -8f || Trns.position.y > 6f || Trns.position.y < -6f)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Subclasses that override OnEnable or OnDisable must call base, or the repeating bounds check
    /// is never started or never cancelled.
    /// </summary>
    public virtual void OnDisable()
    {
        CancelInvoke();
    }
}
