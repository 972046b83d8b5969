/*
 * Drives a mini-boss that flies one of three shifted ping-pong routes and every 4 seconds picks
 * either a bullet ring or a laser. Inside attack1, the attack event starts a two-wave ring; inside
 * attack2, it turns the Laser object on for a fixed time. While the laser is active, Update
 * box-casts its area each frame against the player layer and drains health through LaserHited.
 * Completion callbacks return finished moves to idle, and the finished die animation hides the
 * object and health bar. EnemyDie switches the laser off along with its other one-time cleanup.
 */
using DG.Tweening;
using Spine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Miniboss8 : Enemy
{
    public GameObject Laser;
    public LayerMask LayerPlayer;
    public Vector3 OldPos;
    public override void OnEnable()
    {
        base.OnEnable();
        Ske.AnimationState.Complete += AnimationState_Complete;
        Ske.AnimationState.Event += EventAtk;
        Ske.AnimationState.SetAnimation(0, "idle", true);
        // Each enable starts with the beam off, so it fires only from SpawnBulletSkill2.
        Laser.SetActive(false);
    }

    public override void Update()
    {
        base.Update();
        // The craft inside the beam loses Damage a second; LaserHited lets only the shield stop it.
        if (Laser.activeSelf && PlayerControl.Ins.CurHealth > 0 && Physics2D.BoxCast(Laser.transform.position, Laser.transform.localScale, 0, Vector2.zero, 1, LayerPlayer).collider != null)
        {
            // The cast box uses the laser's local scale as its width and height at a fixed zero
            // angle, so the hit area follows scaling but not rotation. For example, Damage 10 at
            // 60 frames per second removes about 0.17 per frame.
            PlayerControl.Ins.LaserHited(Damage * Time.deltaTime);
        }
    }

    public override void MoveAfterStand()
    {
        OldPos = transform.position;
        // Picks path 22, 23 or 24, since the upper bound is exclusive.
        int id = UnityEngine.Random.Range(22, 25);
        // Shifts the route so its first point starts at the boss.
        Vector3[] path = PathController.Instance.Paths[id].Points.Select(s => s + new Vector3(-(PathController.Instance.Paths[id].Points[0].x - transform.position.x), -(PathController.Instance.Paths[id].Points[0].y - transform.position.y), 0)).ToArray();
        FlyPingpong(path, 8, false);
        InvokeRepeating("RandomSkill", 1, 4);
    }

    private void AnimationState_Complete(Spine.TrackEntry trackEntry)
    {
        if (trackEntry.Animation.name == "die")
        {
            gameObject.SetActive(false);
            GamePlayMng.Ins.HpMiniBoss.SetActive(false);
        }
        if (!IsLive)
        {
            return;
        }
        if (trackEntry.Animation.name == "attack1")
        {
            Ske.AnimationState.SetAnimation(0, "idle", true);
        }
        else if (trackEntry.Animation.name == "attack2")
        {
            Ske.AnimationState.SetAnimation(0, "idle", true);
        }
        else if (trackEntry.Animation.name == "hit")
        {
            Ske.AnimationState.SetAnimation(0, "idle", true);
        }
    }

    private void EventAtk(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        if (!IsLive)
        {
            return;
        }
        if (e.Data.Name == "attack")
        {
            if (trackEntry.Animation.name == "attack1")
            {
                StartCoroutine(SpawnBulletSkill1());
            }
            else if (trackEntry.Animation.name == "attack2")
            {
                StartCoroutine(SpawnBulletSkill2());
            }

        }
    }

    public void RandomSkill()
    {
        if (!IsLive)
        {
            return;
        }
        int rd = Random.Range(0, 2);
        if (rd == 0)
        {
            Skill1();
        }
        else if (rd == 1)
        {
            Skill2();
        }

    }
    public void Skill1()
    {
        Ske.AnimationState.SetAnimation(0, "attack1", false);
    }

    public IEnumerator SpawnBulletSkill1()
    {
        // The first wave sends ten bullets 36 degrees apart starting at 0. The second wave, 0.1
        // seconds later, starts at 18 and fills the gaps, giving twenty directions 18 degrees
        // apart.
        float angle = 0;
        for (int i = 0; i < 10; i++)
        {
            PoolManager.Instance.GetEBulletAngle(33, BullPos.position, Quaternion.Euler(0, 0, angle));
            angle += 36;
        }
        yield return new WaitForSeconds(0.1f);
        float angle2 = 18;
        for (int i = 0; i < 10; i++)
        {
            PoolManager.Instance.GetEBulletAngle(33, BullPos.position, Quaternion.Euler(0, 0, angle2));
            angle2 += 36;
        }
        SoundCrl.PlaySound(SoundCrl.MB7Atk1);
    }

    public void Skill2()
    {
        Ske.AnimationState.SetAnimation(0, "attack2", false);
    }

    IEnumerator SpawnBulletSkill2()
    {
        // The laser stays on for 2.5 seconds; a death before then turns it off in EnemyDie.
        Laser.SetActive(true);
        yield return new WaitForSeconds(2.5f);
        Laser.SetActive(false);
    }

    public override void EnemyDie()
    {
        if (IsLive == true)
        {
            IsLive = false;
            CancelInvoke();
            StopAllCoroutines();
            // StopAllCoroutines above halts SpawnBulletSkill2 before its own switch-off, so the
            // laser is turned off here.
            Laser.SetActive(false);
            transform.DOKill();
            SpawnItemMiniBoss();
            if (!IsChild)
            {
                MapManager.Ins.CheckCountEnemy();
            }
            GamePlayMng.Ins.Score += Score;
            GamePlayMng.Ins.ChangeTxtScore();
            Ske.state.SetAnimation(0, "die", false);
            SoundCrl.PlaySound(SoundCrl.Mb8die);
            Pool.GetEffect(Pool.EffMbDie[0], Pool.GEffMbDie[0], transform.position);

        }
    }
}
