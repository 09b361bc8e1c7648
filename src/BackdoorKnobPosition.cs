/// <summary>
/// Six knob spots: top or bottom row, each at right, middle or left.
/// </summary>
public enum BackdoorKnobPosition
{
    TopRight,
    TopMiddle,
    TopLeft,
    BottomRight,
    BottomMiddle,
    BottomLeft
}
