/*
 * Pet bullet that resets to no rotation on enable, flies along its local right, and stops its
 * tweens on disable.
 */
using DG.Tweening;
using UnityEngine;

public class PetBull4 : PetBulletCs
{
    public override void OnEnable()
    {
        base.OnEnable();
        transform.rotation = Quaternion.identity;
    }

    void Update()
    {
        transform.Translate(Vector3.right * Speed * Time.deltaTime);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        Trns.DOKill();
    }
}
