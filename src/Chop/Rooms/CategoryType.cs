namespace Chop.Rooms
{
    /// <summary>
    /// The type column of room_categories.
    /// </summary>
    public enum CategoryType
    {
        /// <summary>
        /// Categories of users' own rooms; 2 as OfficialRoom.TYPE_GUESTROOM.
        /// </summary>
        Flats = 2
    }
}
