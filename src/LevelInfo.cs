using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enemy kinds. The value indexes PoolManager's GEnemy and EnemiesPrefab, so both lists follow this
/// order: E1 to E20 the plain enemies, MB1 to MB10 the minibosses, then Boss2.
/// </summary>
public enum EName
{
    E1, E2, E3, E4, E5, E6, E7, E8, E9, E10,
    E11, E12, E13, E14, E15, E16, E17, E18, E19, E20,
    MB1, MB2, MB3, MB4, MB5, MB6, MB7, MB8, MB9, MB10,
    Boss2
}

/// <summary>
/// How a flight ends: Off leaves the field, Unmoved stays where the path ends, Repeat starts the path
/// again, Around loops it closed, Pingpong flies it there and back.
/// </summary>
public enum EndFlyStyle
{
    Off,
    Unmoved,
    Repeat,
    Around,
    Pingpong
}

/// <summary>
/// Herd: the turn's enemies follow one another from PathPosVector3. Single: each starts from its own
/// StartPos.
/// </summary>
public enum FlyStyle
{
    Herd,
    Single
}

public enum TurnType
{
    NteNormal
}

/// <summary>
/// One level, read from Resources/Levels/LevelN.json.
/// </summary>
[System.Serializable]
public class LevelInfo
{
    public List<TurnInfor> Turns;
}

[System.Serializable]
public class TurnInfor
{
    public int TurnId;
    public TurnType TurnType;
    // Seconds after the previous turn began.
    public float TimeCreatTurn;
    public FlyStyle FlyStyle;
    public List<EnemyProperties> EProperties;
    // Seconds between two enemies of the turn.
    public float Frequency;
    public int IdPath;
    public EndFlyStyle EndFlyStyle;
    // Seconds for one pass of the path.
    public float TurnDuration;
    public Vector3 PathPosVector3;
    // Mirrors the path across y = 0.
    public bool Overturned;
    // Closes the path back to its first point.
    public bool Join;
}

[System.Serializable]
public class EnemyProperties
{
    public EName Name;
    public bool IsAtk;
    public Vector2 StartPos;
}
