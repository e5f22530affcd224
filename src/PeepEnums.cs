/*
 * Serializable enumerations for a person's movement state, occupant kind and the pose they take at
 * a spot.
 */
using System;

[Serializable]
public enum MoveState
{
    Arrive,
    Left,
    Right,
    Up,
    Down,
    WaitLift,
    InLift,
    Nothing,
}

[Serializable]
public enum PeepType
{
    visitor,
    office,
    work,
    retail,
    hotel,
}

[Serializable]
public enum PositionType
{
    stand_front,
    sit_front,
    stand_back,
    sit_back,
    stand_left,
    sit_left,
    stand_right,
    sit_right,
    sleep,
    None,
}
