using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the path table that the enemies fly; entry i sits at index i.
/// </summary>
public class PathController : MonoBehaviour
{
    public static PathController Instance;
    public List<PathInfor> Paths;

    private void Awake()
    {
        Instance = this;
        // Resources/Paths.json, in JsonHelper's {"Items":[...]} shape.
        Paths = JsonHelper.FromJson<PathInfor>(Resources.Load<TextAsset>("Paths").text);
    }
}
