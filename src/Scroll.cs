/*
 * Scrolls a renderer's texture by setting its offset from elapsed game time, either horizontally
 * or vertically, using the material in LstMaterials at index BgManager.Ins.IdBg.
 */
using System.Collections.Generic;
using UnityEngine;

public class Scroll : MonoBehaviour
{
    public float speed;
    public Renderer rend;
    public bool isRightLeft;
    public List<Material> LstMaterials;

    Vector2 offset;
    void Start()
    {
        rend = this.gameObject.GetComponent<Renderer>();
        rend.material = LstMaterials[BgManager.Ins.IdBg];
    }


    
    void Update()
    {
        if (isRightLeft)
        {
            // With speed 0.1 and Time.time at 5, the offset is 0.5; Time.time stops while
            // Time.timeScale is 0, so the scrolling stops too.
            offset = new Vector2(Time.time * speed, 0);
        }
        else
        {
            offset = new Vector2(0, Time.time * speed);   
        }

        rend.material.mainTextureOffset = offset;
    }
}
