namespace EduUtils.Events
{
    // Names of one meaning share a value: down, up and click (up over the same object).
    public enum MouseEventType
    {
        Down = 0,
        MouseDown = Down,
        OnMouseDownObject = Down,
        up = 1,
        MOUSE0_UP = up,
        CLICK = 2,
        Click = CLICK
    }
}
