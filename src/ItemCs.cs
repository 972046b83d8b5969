/*
 * Runs a pickup item that gets a random launch force on each enable and falls under gravity,
 * disabling itself after 5 s or once it leaves the play bounds. While IsMagnet is true, it moves
 * toward the player with gravity off.
 */
using UnityEngine;

public class ItemCs : MonoBehaviour
{
    public int IdItem;
    public int LvItem;
    public Vector3 Direction;

    public bool IsMagnet;
    public Transform Trns;

   
    public float TimeNew;
    public float TimeNormal;
    public Vector3 VectorNew;

    private void Awake()
    {
        Trns = transform;
    }

    private void OnEnable()
    {
        TimeNew = 0.6f;
        TimeNormal = 0;

        IsMagnet = false;

        // Checks bounds every 0.5 s; CancelInvoke in OnDisable stops this repeat, so a reused item
        // never has two running.
        InvokeRepeating(nameof(CheckOff), 0, 0.5f);
        VectorNew = new Vector3(Random.Range(-1f, 1f), Random.Range(0.5f, 1f));
        // Integer ranges push the item left by 0 to 300 and up by 0 to 300.
        GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-300, 0), Random.Range(0, 300)));
        CancelInvoke(nameof(Off));
        Invoke(nameof(Off), 5);
    }
    public void Off()
    {
        gameObject.SetActive(false);
    }

    public void CheckOff()
    {
        if (Trns.position.y > 6 || Trns.position.y < -6 || Trns.position.x < -12)
        {
            gameObject.SetActive(false);
        }
    }
    
    void Update()
    {
        if (IsMagnet)
        {
           // Moves 10 units per second toward the player, only while PlayerControl.Ins exists.
           if(PlayerControl.Ins)
            transform.position =Vector3.MoveTowards(transform.position, PlayerControl.Ins.transform.position, 10 * Time.deltaTime);

            GetComponent<Rigidbody2D>().gravityScale = 0;
        }else
        {
            GetComponent<Rigidbody2D>().gravityScale = 1;
        }
    }

    void OnDisable()
    {
        CancelInvoke();
    }
}
