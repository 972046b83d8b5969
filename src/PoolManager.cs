/*
 * Keeps reusable pools of enemies, player, pet and enemy bullets, items and effects, where each
 * pool is a Transform whose children are the instances. Every Get and Create method scans the
 * chosen group for the first inactive child and reactivates it, and instantiates a new prefab copy
 * under that group only when no child is free. Pools therefore grow on demand and never shrink. An
 * object goes back to its pool simply by being deactivated, and the Reset methods do that in bulk.
 * Other code reaches the manager through the static Instance set in Awake.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PoolManager : MonoBehaviour
{

    /// <summary>
    /// Holds whichever PoolManager ran Awake last; every caller goes through it, so it must be
    /// assigned before any spawn request.
    /// </summary>
    public static PoolManager Instance;
    public List<Transform> PosSpawnMeteor;
    public List<Transform> PosBlinkBoss;

    //bullet player
    [Header("PBullet")]
    public List<GameObject> PBullet;
    /// <summary>
    /// Prefab and group lists are parallel: PBullet[id] is instantiated into GPBullet[id], so both
    /// lists need the same order and enough entries for every id passed to GetBullet and
    /// GetPBulletTar.
    /// </summary>
    [Header("GroupPBullet")]
    public List<Transform> GPBullet;
    [Header("EffPBullet")]
    public List<GameObject> EffPBullet;
    [Header("GroupEffPBullet")]
    public List<Transform> GEffPBullet;
    [Header("PBulletUlti")]
    public List<GameObject> PBulletUlti;
    [Header("GroupPBulletUlti")]
    public List<Transform> GPBulletUlti;

    //bullet pet
    [Header("PetBullet")]
    public List<GameObject> PetBullet;
    /// <summary>
    /// Parallel to PetBullet, indexed by the same id in GetPetBullet and GetPetBulletUpDown.
    /// </summary>
    [Header("GroupPetBullet")]
    public List<Transform> GPetBullet;
    [Header("EffPetBullet")]
    public List<GameObject> EffPetBullet;
    [Header("GroupEffPetBullet")]
    public List<Transform> GEffPetBullet;

    //bullet enemy
    [Header("EBullet")]
    public List<GameObject> LstEBullet;
    /// <summary>
    /// Parallel to LstEBullet; the same id selects both the prefab and the group in the three
    /// GetEBullet methods.
    /// </summary>
    [Header("GroupEBullet")]
    public List<Transform> LstGEBullet;

    //enemy
    [Header("Enemy")]
    public List<Enemy> EnemiesPrefab;
    /// <summary>
    /// Indexed by the integer value of EName, as is EnemiesPrefab, so the inspector order of both
    /// lists must follow the enum order; for example, an EName worth 3 uses GEnemy[3] and
    /// EnemiesPrefab[3].
    /// </summary>
    [Header("GroupEnemy")]
    public List<Transform> GEnemy;

    [Header("EffMbDie")]
    public List<GameObject> EffMbDie;
    [Header("GroupEffMbDie")]
    public List<Transform> GEffMbDie;
    //Items
    [Header("ItemPrefabs")]
    public List<GameObject> LstItem;
    /// <summary>
    /// Parallel to LstItem and indexed by the item id given to GetItem.
    /// </summary>
    [Header("GroupItem")]
    public List<Transform> LstGItem;


    //Effect Prefab
    [Header("GroupEff")]
    public Transform GEffBullB2_2;//GEffBullBoss2_2
    public Transform GEffBDie;//GEffBossD
    public Transform GEffEbull;//GEffEBull
    public Transform GEffPbull;//GEffPBull
    public Transform GEffPDie;//GEffPDie
    public Transform GEffWin;
    public Transform GEffBomb;
    public Transform GEffBonusSkill;
    public Transform GEffEatCoin;
    public Transform GEffEatHp;
    public Transform GEffEatCooldown;

    //Prefab Effect
    [Header("EffectPrefabs")]
    public GameObject EffBullB2_2;
    public GameObject BossDie;
    public GameObject EBullet;
    public GameObject EffPBullPrefab;
    public GameObject EffPDiePrefab;
    public GameObject EffWinPrefab;
    public GameObject EffBombPrefab;
    public GameObject EffBonusSkillPrefab;
    public GameObject EffEatCoinPrefab;
    public GameObject EffEatHpPrefab;
    public GameObject EffEatCooldownPrefab;

    private void Awake()
    {
        // Awake runs before any Start in the same scene load, so spawn requests made from Start
        // find Instance already set.
        Instance = this;
    }
    private void OnEnable()
    {
        // Every time the manager is enabled, it deactivates pooled enemies, enemy bullets, items
        // and the listed effects; player and pet bullet groups are left as they are.
        Reset();
    }

    /// <summary>
    /// Runs the four passes in turn; they only deactivate children and never destroy them, so pool
    /// sizes built up earlier are kept.
    /// </summary>
    public void Reset()
    {
        ResetEnemy();
        ResetBulletEnemy();
        ResetItem();
        ResetEffect();
    }
    public void ResetEnemy()
    {
        // Visits every child of every enemy group; an empty list or a childless group simply does
        // nothing.
        for (int i = 0; i < GEnemy.Count; i++)
            for (int j = 0; j < GEnemy[i].childCount; j++)
                GEnemy[i].GetChild(j).gameObject.SetActive(false);
    }
    public void ResetBulletEnemy()
    {
        for (int i = 0; i < LstGEBullet.Count; i++)
            for (int j = 0; j < LstGEBullet[i].childCount; j++)
                LstGEBullet[i].GetChild(j).gameObject.SetActive(false);
    }
    public void ResetItem()
    {
        for (int i = 0; i < LstGItem.Count; i++)
            for (int j = 0; j < LstGItem[i].childCount; j++)
                LstGItem[i].GetChild(j).gameObject.SetActive(false);
    }
    public void ResetEffect()
    {
        // Each effect group is cleared by its own loop, and only the seven groups named in this
        // method are reset.
        for (int i = 0; i < GEffBullB2_2.childCount; i++)
            GEffBullB2_2.GetChild(i).gameObject.SetActive(false);
        for (int i = 0; i < GEffBDie.childCount; i++)
            GEffBDie.GetChild(i).gameObject.SetActive(false);
        for (int i = 0; i < GEffEbull.childCount; i++)
            GEffEbull.GetChild(i).gameObject.SetActive(false);
        for (int i = 0; i < GEffPbull.childCount; i++)
            GEffPbull.GetChild(i).gameObject.SetActive(false);
        for (int i = 0; i < GEffPDie.childCount; i++)
            GEffPDie.GetChild(i).gameObject.SetActive(false);
        for (int i = 0; i < GEffWin.childCount; i++)
            GEffWin.GetChild(i).gameObject.SetActive(false);
        for (int i = 0; i < GEffBomb.childCount; i++)
            GEffBomb.GetChild(i).gameObject.SetActive(false);
    }

    /// <summary>
    /// tạo đám horde
    /// </summary>
    /// <param name="enemiesType">Enum enemy</param>
    /// <param name="pathIndex">path mà chúng sẽ bay</param>
    /// <param name="moveType">kiểu bay, hay 1 đường bay đi, hay lặp đi lặp lại</param>
    /// <param name="offset">vị trí tạo</param>
    public Enemy CreateEnemyHerd(EName enemiesType, int pathIndex, EndFlyStyle moveType, float duration, Vector3 offset, bool flipY = false, bool join = false)//pool
    {
        // Stays null when every child of the group is active, which sends control into the
        // instantiate branch below.
        Enemy Temp = null;
        // (int)enemiesType selects both the group here and the prefab below; an enum value past
        // the end of either list throws an out-of-range exception.
        for (int i = 0; i < GEnemy[(int)enemiesType].childCount; i++)
        {
            // The test uses activeSelf, so a child that was switched off on its own counts as
            // free.
            if (GEnemy[(int)enemiesType].GetChild(i).gameObject.activeSelf == false)
            {
                Temp = GEnemy[(int)enemiesType].GetChild(i).gameObject.GetComponent<Enemy>();
                // SetActive(true) runs the enemy's OnEnable at once, which is before its position
                // and path are set below.
                Temp.gameObject.SetActive(true);
                break;
            }
        }
        if (Temp == null)
        {
            // The pool grows by one. Parenting the new instance under the group lets later calls
            // find it once it is deactivated, and renaming it to the enum name drops the "(Clone)"
            // suffix.
            Temp = Instantiate(EnemiesPrefab[(int)enemiesType]);
            Temp.transform.SetParent(GEnemy[(int)enemiesType]);
            Temp.name = enemiesType.ToString();
        }

        // Builds a new array of the shared path points shifted by offset, so the flip and flight
        // never change PathController's stored points; for example, point (1, 2, 0) with offset
        // (0, 3, 0) becomes (1, 5, 0).
        Vector3[] path = (PathController.Instance.Paths[pathIndex].Points.Select(s => s + offset)).ToArray();
        // The flip mirrors the already shifted path across y = 0, so the offset is mirrored too:
        // (1, 5, 0) becomes (1, -5, 0).
        if (flipY)
        {
            for (int i = 0; i < path.Length; i++)
            {
                path[i].y = -path[i].y;
            }
        }
        // Places the enemy on the first path point before the fly call starts; a path with no
        // points throws here.
        Temp.transform.position = path[0];
        // A moveType outside these five cases leaves the enemy placed at path[0] with no fly call.
        switch (moveType)
        {
            case EndFlyStyle.Off:
                Temp.FlyOff(path, duration, join);
                break;
            case EndFlyStyle.Unmoved:
                Temp.FlyUnmoved(path, duration, join);
                break;
            case EndFlyStyle.Repeat:
                Temp.FlyRepeat(path, duration, join);
                break;
            case EndFlyStyle.Around:
                Temp.FlyAround(path, duration, join);
                break;
            case EndFlyStyle.Pingpong:
                Temp.FlyPingpong(path, duration, join);
                break;
        }
        return Temp;
    }
    /// <summary>
    /// Runs the same pooling, offset, flip and fly steps as CreateEnemyHerd and returns the enemy
    /// in the same way.
    /// </summary>
    public Enemy CreateEnemySingle(EName enemiesType, int pathIndex, EndFlyStyle moveType, float duration, Vector3 offset, bool flipY = false, bool join = false)//pool
    {
        Enemy Temp = null;
        for (int i = 0; i < GEnemy[(int)enemiesType].childCount; i++)
        {
            if (GEnemy[(int)enemiesType].GetChild(i).gameObject.activeSelf == false)
            {
                Temp = GEnemy[(int)enemiesType].GetChild(i).gameObject.GetComponent<Enemy>();
                Temp.gameObject.SetActive(true);
                break;
            }
        }
        if (Temp == null)
        {
            Temp = Instantiate(EnemiesPrefab[(int)enemiesType]);
            Temp.transform.SetParent(GEnemy[(int)enemiesType]);
            Temp.name = enemiesType.ToString();
        }

        Vector3[] path = (PathController.Instance.Paths[pathIndex].Points.Select(s => s + offset)).ToArray();
        if (flipY)
        {
            for (int i = 0; i < path.Length; i++)
            {
                path[i].y = -path[i].y;
            }
        }
        Temp.transform.position = path[0];
        switch (moveType)
        {
            case EndFlyStyle.Off:
                Temp.FlyOff(path, duration, join);
                break;
            case EndFlyStyle.Unmoved:
                Temp.FlyUnmoved(path, duration, join);
                break;
            case EndFlyStyle.Repeat:
                Temp.FlyRepeat(path, duration, join);
                break;
            case EndFlyStyle.Around:
                Temp.FlyAround(path, duration, join);
                break;
            case EndFlyStyle.Pingpong:
                Temp.FlyPingpong(path, duration, join);
                break;
        }
        return Temp;
    }

    /// <summary>
    /// Tạo chi horde. GIúp cho chúng bay ngay tại vị trí mong muốn, không cần phải đơi
    /// Vì 4 con chi tạo ra tại 1 vị trí, nên k thể dùng tiếp hàm tạo horde được, nếu ko chỉ 1 con bay
    /// Yêu cầu Pos ở tuần 1 là pos con đầu tiên
    /// </summary>
    public Enemy CreateEnemyChild(EName enemiesType, int pathIndex, EndFlyStyle moveType, float duration, Vector3 pos, bool flipX = false, bool join = false)//pool
    {
        Enemy Temp = null;
        for (int i = 0; i < GEnemy[(int)enemiesType].childCount; i++)
        {
            if (GEnemy[(int)enemiesType].GetChild(i).gameObject.activeSelf == false)
            {
                Temp = GEnemy[(int)enemiesType].GetChild(i).gameObject.GetComponent<Enemy>();
                Temp.gameObject.SetActive(true);
                break;
            }
        }
        if (Temp == null)
        {
            Temp = Instantiate(EnemiesPrefab[(int)enemiesType]);
            Temp.transform.SetParent(GEnemy[(int)enemiesType]);
            Temp.name = enemiesType.ToString();
        }
        // Biến loại cái path sẽ tạo, ko thay đổi cái path gốc
        var PathVars = PathController.Instance.Paths[pathIndex].Points.ToArray();
        // ToArray above gives this spawn its own copy, so flipping x changes only this path. The
        // mirror is applied before the translation, whereas the y flip in the other Create methods
        // is applied after it.
        if (flipX)
        {
            for (int i = 0; i < PathVars.Length; i++)
            {
                PathVars[i].x = -PathVars[i].x;
            }
        }
        // Shifts every point by (pos.x, pos.y minus the original first point's y), so the first
        // point's y equals pos.y while its x is its own x plus pos.x. Example: first point (2, 4,
        // 0) and pos (1, 1, 0) give a shift of (1, -3, 0), so the path starts at (3, 1, 0).
        Vector3[] path = (PathVars.Select(s => s + new Vector3(pos.x, -(PathController.Instance.Paths[pathIndex].Points[0].y - pos.y), 0))).ToArray();

        Temp.transform.position = path[0];
        switch (moveType)
        {
            case EndFlyStyle.Off:
                Temp.FlyOff(path, duration, join);
                break;
            case EndFlyStyle.Unmoved:
                Temp.FlyUnmoved(path, duration, join);
                break;
            case EndFlyStyle.Repeat:
                Temp.FlyRepeat(path, duration, join);
                break;
            case EndFlyStyle.Around:
                Temp.FlyAround(path, duration, join);
                break;
            case EndFlyStyle.Pingpong:
                Temp.FlyPingpong(path, duration, join);
                break;
        }
        return Temp;
    }
    /// <summary>
    /// Takes a pooled or new enemy of the given type and only places it at the first offset path
    /// point; it starts no fly call and returns nothing.
    /// </summary>
    public void CreateMeteorite(EName enemiesType, int pathIndex, Vector3 offset)
    {
        GameObject temp = null;
        for (int i = 0; i < GEnemy[(int)enemiesType].childCount; i++)
        {
            if (GEnemy[(int)enemiesType].GetChild(i).gameObject.activeSelf == false)
            {
                temp = GEnemy[(int)enemiesType].GetChild(i).gameObject;
                temp.gameObject.SetActive(true);
                break;
            }
        }
        if (temp == null)
        {
            // Instantiating the prefab's GameObject yields a GameObject rather than the Enemy
            // component, which matches temp's type.
            temp = Instantiate(EnemiesPrefab[(int)enemiesType].gameObject);
            temp.transform.SetParent(GEnemy[(int)enemiesType]);
            temp.name = enemiesType.ToString();
        }

        Vector3[] path = (PathController.Instance.Paths[pathIndex].Points.Select(s => s + offset)).ToArray();
        temp.transform.position = path[0];
        print(temp.transform.position);
    }

    /// <summary>
    /// rot holds Euler angles in degrees and defaults to zero, giving identity rotation; because
    /// pos is a Vector2, the bullet's z becomes 0.
    /// </summary>
    public void GetBullet(int id, Vector2 pos, Vector3 rot = new Vector3())
    {
        GameObject Temp = null;
        for (int i = 0; i < GPBullet[id].childCount; i++)
        {
            if (GPBullet[id].GetChild(i).gameObject.activeSelf == false)
            {
                Temp = GPBullet[id].GetChild(i).gameObject;
                GPBullet[id].GetChild(i).gameObject.SetActive(true);
                break;
            }
        }
        if (Temp == null)
        {
            Temp = Instantiate(PBullet[id]).gameObject;
            Temp.transform.SetParent(GPBullet[id]);
        }
        // Position and rotation are set after reactivation, so the bullet's OnEnable still sees
        // the transform values from its previous use.
        Temp.transform.position = pos;
        Temp.transform.rotation = Quaternion.Euler(rot);
    }

    /// <summary>
    /// Uses the same search-then-instantiate steps as GetBullet over the PBulletUlti prefabs and
    /// their GPBulletUlti groups.
    /// </summary>
    public void GetBulletUlti(int id, Vector2 pos, Vector3 rot = new Vector3())
    {
        GameObject Temp = null;
        for (int i = 0; i < GPBulletUlti[id].childCount; i++)
        {
            if (GPBulletUlti[id].GetChild(i).gameObject.activeSelf == false)
            {
                Temp = GPBulletUlti[id].GetChild(i).gameObject;
                GPBulletUlti[id].GetChild(i).gameObject.SetActive(true);
                break;
            }
        }
        if (Temp == null)
        {
            Temp = Instantiate(PBulletUlti[id]).gameObject;
            Temp.transform.SetParent(GPBulletUlti[id]);
        }
        Temp.transform.position = pos;
        Temp.transform.rotation = Quaternion.Euler(rot);
    }

    /// <summary>
    /// Draws from the same GPBullet pools as GetBullet but never sets rotation, so a reused bullet
    /// keeps its last rotation. tar and isTarget go to PBulletCs.DirectionMath, so the prefab must
    /// carry a PBulletCs.
    /// </summary>
    public void GetPBulletTar(int id, Vector2 pos, Vector3 tar, bool isTarget)
    {
        GameObject Temp = null;
        for (int i = 0; i < GPBullet[id].childCount; i++)
        {
            if (GPBullet[id].GetChild(i).gameObject.activeSelf == false)
            {
                Temp = GPBullet[id].GetChild(i).gameObject;
                GPBullet[id].GetChild(i).gameObject.SetActive(true);
                break;
            }
        }
        if (Temp == null)
        {
            Temp = Instantiate(PBullet[id]).gameObject;
            Temp.transform.SetParent(GPBullet[id]);
        }
        Temp.transform.position = pos;
        Temp.GetComponent<PBulletCs>().DirectionMath(tar, isTarget);
    }
    /// <summary>
    /// Pet version of GetBullet: the same pooling over GPetBullet and PetBullet, with rot given in
    /// Euler degrees.
    /// </summary>
    public void GetPetBullet(int id, Vector2 pos, Vector3 rot = new Vector3())
    {
        GameObject Temp = null;
        for (int i = 0; i < GPetBullet[id].childCount; i++)
        {
            if (GPetBullet[id].GetChild(i).gameObject.activeSelf == false)
            {
                Temp = GPetBullet[id].GetChild(i).gameObject;
                GPetBullet[id].GetChild(i).gameObject.SetActive(true);
                break;
            }
        }
        if (Temp == null)
        {
            Temp = Instantiate(PetBullet[id]).gameObject;
            Temp.transform.SetParent(GPetBullet[id]);
        }
        Temp.transform.position = pos;
        Temp.transform.rotation = Quaternion.Euler(rot);
    }

    /// <summary>
    /// Takes a full Quaternion instead of Euler angles, then passes isUp to
    /// PetBulletCs.SetParabolBull once position and rotation are in place.
    /// </summary>
    public void GetPetBulletUpDown(int id, Vector2 pos, Quaternion rotate, bool isUp = false)
    {
        GameObject Temp = null;
        for (int i = 0; i < GPetBullet[id].childCount; i++)
        {
            if (GPetBullet[id].GetChild(i).gameObject.activeSelf == false)
            {
                Temp = GPetBullet[id].GetChild(i).gameObject;
                GPetBullet[id].GetChild(i).gameObject.SetActive(true);
                break;
            }
        }
        if (Temp == null)
        {
            Temp = Instantiate(PetBullet[id]).gameObject;
            Temp.transform.SetParent(GPetBullet[id]);
        }
        Temp.transform.position = pos;
        Temp.transform.rotation = rotate;
        Temp.GetComponent<PetBulletCs>().SetParabolBull(isUp);
    }
    /// <summary>
    /// Rotation is not assigned here; DirectionMath receives tar and isTarget first, and SetInfo
    /// runs after it.
    /// </summary>
    public void GetEBullet(int id, Vector2 pos, Vector3 tar, bool isTarget)
    {
        GameObject temp = null;
        for (int i = 0; i < LstGEBullet[id].childCount; i++)
        {
            if (LstGEBullet[id].GetChild(i).gameObject.activeSelf == false)
            {
                temp = LstGEBullet[id].GetChild(i).gameObject;
                LstGEBullet[id].GetChild(i).gameObject.SetActive(true);
                break;
            }
        }
        if (temp == null)
        {
            temp = Instantiate(LstEBullet[id]).gameObject;
            temp.transform.SetParent(LstGEBullet[id]);
        }
        temp.transform.position = pos;
        temp.GetComponent<EBulletCs>().DirectionMath(tar, isTarget);
        temp.GetComponent<EBulletCs>().SetInfo();
    }
    /// <summary>
    /// Uses the given rotation instead of a target and calls SetInfo without DirectionMath.
    /// </summary>
    public void GetEBulletAngle(int id, Vector2 pos, Quaternion rotate)
    {
        GameObject temp = null;
        for (int i = 0; i < LstGEBullet[id].childCount; i++)
        {
            if (LstGEBullet[id].GetChild(i).gameObject.activeSelf == false)
            {
                temp = LstGEBullet[id].GetChild(i).gameObject;
                LstGEBullet[id].GetChild(i).gameObject.SetActive(true);
                break;
            }
        }
        if (temp == null)
        {
            temp = Instantiate(LstEBullet[id]).gameObject;
            temp.transform.SetParent(LstGEBullet[id]);
        }
        temp.transform.position = pos;
        temp.transform.rotation = rotate;
        temp.GetComponent<EBulletCs>().SetInfo();
    }
    /// <summary>
    /// Order is rotation, then SetInfo, then SetParabolBull(isUp), which is GetEBulletAngle's
    /// sequence with one more call at the end.
    /// </summary>
    public void GetEBulletUpDown(int id, Vector2 pos, Quaternion rotate, bool isUp = false)
    {
        GameObject temp = null;
        for (int i = 0; i < LstGEBullet[id].childCount; i++)
        {
            if (LstGEBullet[id].GetChild(i).gameObject.activeSelf == false)
            {
                temp = LstGEBullet[id].GetChild(i).gameObject;
                LstGEBullet[id].GetChild(i).gameObject.SetActive(true);
                break;
            }
        }
        if (temp == null)
        {
            temp = Instantiate(LstEBullet[id]).gameObject;
            temp.transform.SetParent(LstGEBullet[id]);
        }
        temp.transform.position = pos;
        temp.transform.rotation = rotate;
        temp.GetComponent<EBulletCs>().SetInfo();
        temp.GetComponent<EBulletCs>().SetParabolBull(isUp);
    }

    /// <summary>
    /// Lấy items, Id 0: Coin, Id 1:Hp, Id 2: coolDown
    /// </summary>
    /// <param name="id">Id 0:Coin, 1:Hp, 2:coolDown</param>
    public void GetItem(int id, Vector2 pos)
    {
        GameObject temp = null;
        for (int i = 0; i < LstGItem[id].childCount; i++)
        {
            if (LstGItem[id].GetChild(i).gameObject.activeSelf == false)
            {
                temp = LstGItem[id].GetChild(i).gameObject;
                LstGItem[id].GetChild(i).gameObject.SetActive(true);
                break;
            }
        }
        if (temp == null)
        {
            temp = Instantiate(LstItem[id]).gameObject;
            temp.transform.SetParent(LstGItem[id]);
        }
        temp.transform.position = pos;
        // Adds a sideways drift toward x = 0: at pos.x >= 0 the x part is between -0.2 and 0,
        // otherwise between 0 and 0.2. For example, an item dropped at x = 3 with a roll of -0.1
        // gets Direction (-0.1, -1, 0).
        if (pos.x >= 0)
        {
            temp.GetComponent<ItemCs>().Direction = Vector3.down + new Vector3(UnityEngine.Random.Range(-0.2f, 0f), 0);
        }
        else
        {
            temp.GetComponent<ItemCs>().Direction = Vector3.down + new Vector3(UnityEngine.Random.Range(0, 0.2f), 0);
        }
    }

    /// <summary>
    /// Shared pool for effects, where the caller passes the prefab and its group, e.g.
    /// GetEffect(EffBombPrefab, GEffBomb, pos). Nothing checks the pair, so a mismatched call puts
    /// that prefab's instance into the group, and later calls reuse it.
    /// </summary>
    public void GetEffect(GameObject prefab, Transform group, Vector2 pos)
    {
        GameObject temp = null;
        for (int i = 0; i < group.childCount; i++)
        {
            if (group.GetChild(i).gameObject.activeSelf == false)
            {
                temp = group.GetChild(i).gameObject;
                group.GetChild(i).gameObject.SetActive(true);
                break;
            }
        }
        if (temp == null)
        {
            temp = Instantiate(prefab).gameObject;
            temp.transform.SetParent(group);
        }
        // Only position is set; rotation and scale stay as the reused instance left them.
        temp.transform.position = pos;
    }

    /// <summary>
    /// Enemy bị bomb!
    /// </summary>
    public void EnemyHitBomb()
    {        
        // Enemy
        for (int i = 0; i < GEnemy.Count; i++)
            for (int j = 0; j < GEnemy[i].childCount; j++)
                if (GEnemy[i].GetChild(j).gameObject.activeInHierarchy)
                    GEnemy[i].GetChild(j).GetComponent<Enemy>().BombHit(20);

    }

    /// <summary>
    /// Bullet Enemy bị bomb
    /// </summary>
    public void BulletEnemyHitBomb()
    {
        // Bullet Enemy
        for (int i = 0; i < LstGEBullet.Count; i++)
            for (int j = 0; j < LstGEBullet[i].childCount; j++)
                LstGEBullet[i].GetChild(j).gameObject.SetActive(false);
    }
    private void OnDisable()
    {
    }
}
