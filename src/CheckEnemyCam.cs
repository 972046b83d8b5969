/*
 * Each frame, sets HaveEnemy to whether any enemy-layer collider overlaps a box around this
 * object; other code reads it through the static Instance.
 */
using UnityEngine;

public class CheckEnemyCam : MonoBehaviour
{
    public static CheckEnemyCam Instance;
    public LayerMask LayerEnemy;
    public bool HaveEnemy;

    private void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        CheckEnemy();
    }

    public void CheckEnemy()
    {
        // The 20-by-10 size is the box's full width and height, and the zero direction leaves only
        // the starting box to test.
        if (Physics2D.BoxCast(transform.position, new Vector2(20, 10), 0, Vector2.zero, 1, LayerEnemy).collider != null)
        {
            HaveEnemy = true;
        }
        else
        {
            HaveEnemy = false;
        }
    }
}
