using UnityEngine;

/// <summary>
/// The player's bullet: flies along its own right with the equipped gun's speed and damage, and goes
/// back to its pool off screen.
/// </summary>
public class PBulletCs : MonoBehaviour
{
    public int IdGun;
    public float Damage;
    public float Speed;
    public Transform Trns;

    private void Awake()
    {
        Trns = transform;
    }

    /// <summary>
    /// As with the pet's bullets, damage is picked at enable time: a bullet fired during the
    /// ultimate keeps the ultimate's damage.
    /// </summary>
    private void OnEnable()
    {
        IdGun = PlayerPrefs.GetInt("IdGun", 0);
        if (GunPlayerCs.Ins != null && GunPlayerCs.Ins.IsUlti)
            Damage = DataController.Ins.LstGunPP[IdGun].DmgUlti;
        else
            Damage = DataController.Ins.LstGunPP[IdGun].DmgNormal;
        Speed = DataController.Ins.LstGunPP[IdGun].Speed;
    }

    /// <summary>
    /// Turns the bullet toward target when isTarget, otherwise along target as a direction.
    /// </summary>
    public void DirectionMath(Vector3 target, bool isTarget)
    {
        Vector3 direction = isTarget ? target - Trns.position : target;
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        Trns.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }

    void Update()
    {
        Trns.Translate(Vector3.right * Speed * Time.deltaTime);
        CheckOff();
    }

    /// <summary>
    /// Checked every frame against the camera's view (about ±8.9 by ±5), so a bullet never hits an
    /// enemy that has not yet flown in.
    /// </summary>
    public void CheckOff()
    {
        if (Trns.position.x > 9f || Trns.position.x < -9f || Trns.position.y > 5.2f || Trns.position.y < -5.2f)
        {
            gameObject.SetActive(false);
        }
    }
}
