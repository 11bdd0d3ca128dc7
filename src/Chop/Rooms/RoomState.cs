namespace Chop.Rooms
{
    /// <summary>
    /// The state column of rooms; room creation stores 0.
    /// </summary>
    public enum RoomState
    {
        Open = 0
    }
}
