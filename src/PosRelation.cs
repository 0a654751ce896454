public enum FlipType
{
    None,
    Horizontal,
    Vertical,
    Both,
}

/// <summary>
/// Numbers follow declaration order, so add new members at the end to keep stored values
/// meaningful.
/// </summary>
public enum PosRelation
{
    Single,
    UpDown,
    LeftRight,
    /// <summary>
    /// Relation of pieces in inner/outer
    /// </summary>
    Out_In,
    /// <summary>
    /// Relation of pieces in outer
    /// </summary>
    Out_UpRight,
    Out_UpLeft,
    Out_DownRight,
    Out_DownLeft,
    Double,
    Triple,
    Quad,
    VerticalDouble,
    LRFlip,
    UDFlip,
    Rotate,
    OverLap,
    Shrink,
    Exponent,
    Out_Up,
    Out_Down,
    Out_Left,
    Out_Right,
    Solid,
    None
}
