using DG.Tweening;
using UnityEngine;

/// <summary>
/// An enemy's bullet. Its rotation points away from where it flies (the minibosses add 180 to the
/// angle toward the player), so it moves along its own left; rotation 0 flies straight left.
/// </summary>
public class EBulletCs : MonoBehaviour
{
    public bool IsStun;
    public float Damage = 10;
    public float Speed = 5;
    public Transform Trns;

    private void Awake()
    {
        Trns = transform;
    }

    /// <summary>
    /// Aims at target when isTarget, otherwise flies along target as a direction.
    /// </summary>
    public void DirectionMath(Vector3 target, bool isTarget)
    {
        Vector3 direction = isTarget ? target - Trns.position : target;
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg + 180;
        Trns.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }

    /// <summary>
    /// Called once the bullet is placed: drops an arc left from its last flight and starts the
    /// off-screen check.
    /// </summary>
    public void SetInfo()
    {
        Trns.DOKill();
        CancelInvoke();
        InvokeRepeating("CheckOff", 0, .1f);
    }

    /// <summary>
    /// Fired 30 degrees off the aim (isUp at +30, the other at -30), the bullet turns 60 degrees
    /// back over a second, so it bends across the aim line.
    /// </summary>
    public void SetParabolBull(bool isUp)
    {
        float z = isUp ? Trns.eulerAngles.z - 60 : Trns.eulerAngles.z + 60;
        Trns.DORotate(new Vector3(0, 0, z), 1f, RotateMode.FastBeyond360).SetEase(Ease.Linear);
    }

    void Update()
    {
        Trns.Translate(Vector3.left * Speed * Time.deltaTime);
    }

    public void CheckOff()
    {
        if (Trns.position.x > 11f || Trns.position.x < -11f || Trns.position.y > 6.5f || Trns.position.y < -6.5f)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        CancelInvoke();
        Trns.DOKill();
    }
}
