/*
 * Pet bullet that flies along its own facing while a looping tween swings that facing back and
 * forth, so its path weaves; clearing the trail on enable stops a pooled bullet from drawing a
 * streak from its last position.
 */
using DG.Tweening;
using UnityEngine;

public class PetBull1 : PetBulletCs
{
    public Quaternion RotationRoot;
    public bool IsUp;
    public TrailRenderer Trail;

    public override void OnEnable()
    {
        base.OnEnable();
        if (Trail != null)
        {
            Trail.Clear();
        }
    }

    public override void SetParabolBull(bool isUp)
    {
        IsUp = isUp;
        if(isUp)
        {
            // isUp true swings 50 degrees below the spawn angle and back every 0.3 s; false swings
            // 50 degrees above. A 75-degree spawn with isUp true sweeps between 75 and 25 degrees.
            transform.DORotate(new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z - 50), .3f).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo);
        }    
        else
        {
            transform.DORotate(new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z + 50), .3f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        }    
    }

    public void Update()
    {
        transform.Translate(Vector3.right * Speed * Time.deltaTime);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        // Killing the endless yoyo tween and resetting the rotation keeps a reused bullet from
        // inheriting the old swing.
        transform.DOKill();
        transform.rotation = Quaternion.identity;
    }
}
