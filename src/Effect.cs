/*
 * Deactivates its object TimeOff seconds after each enable, so pooled effects hide themselves.
 */
using UnityEngine;

public class Effect : MonoBehaviour
{
    public float TimeOff;
    private void OnEnable()
    {
        Invoke("Off", TimeOff);
    }
    public void Off()
    {
        gameObject.SetActive(false);
    }
}
