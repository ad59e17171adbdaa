/// <summary>
/// Commands that start or end a guide step; None means no condition.
/// </summary>
public enum GuideCommand
{
    None = 0,
    StandUp = 1,
    Drag_Joystick = 2,
    ReleaseSkill = 3,
    COCK_FALL = 4,
}
