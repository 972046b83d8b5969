/*
 * Pet bullet that moves along its local right each frame; on enable it resets TimeTarget to
 * MaxTimeTarget, clears Target and rolls _rand from -90 to 90 inclusive.
 */
using UnityEngine;

public class PetBullet2 : PetBulletCs
{
    public Transform Target;
    public Vector3 velocity = new Vector3(0, 0);
    public Vector3 desired_velocity = new Vector3(0, 0);
    public Vector3 steering = new Vector3(0, 0);
    public float max_velocity = 1.0f;
    public float mass = 1.0f;
    public float max_speed = 1.0f;
    public float max_force = 1.0f;
    public float MaxTimeTarget;
    public float TimeTarget;
    public float Rad;
    public LayerMask LayerEnemy;
    private int _rand;
    private Vector3 oldPos;

    public override void OnEnable()
    {
        base.OnEnable();
        TimeTarget = MaxTimeTarget;
        Target = null;
        _rand = Random.Range(-90, 91);
    }

    public void Update()
    {
        transform.Translate(Vector3.right * Speed * Time.deltaTime);
    }
}
