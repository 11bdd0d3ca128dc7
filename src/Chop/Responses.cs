/*
 * Names server message ids for ResponseBuilder, both as short constants and as a short-backed
 * enum.
 */
namespace Chop
{
    /// <summary>
    /// Ids of server messages that the code names by constant.
    /// </summary>
    public static class Responses
    {
        public const short ModelInfo = 69;
        public const short UserObject = 5;
        public const short HeightMap = 31;
        public const short RelativeMap = 470;
        public const short Users = 28;
        public const short MessengerBuddyRequest = 132;
        public const short MessengerWhisper = 134;
        public const short MessengerIvite = 135;
        public const short MessengerAddBuddy = 137;
        public const short BuddyRequests = 314;
        public const short HabboGroupBadges = 309;
        public const short LatencyPingResponse = 354;
        public const short openUICommand = 208;
        public const short RoomOpenInfo = 4001;
    }

    /// <summary>
    /// Enum values need an explicit cast to int before ResponseBuilder(int) or Init takes them.
    /// </summary>
    public enum ResponseOutgoing : short
    {
        ROOM_UNIT_CHAT = 24,
        ROOM_UNIT_WHISPER = 25,
        ROOM_UNIT_SHOUT = 26,
        /// <summary>
        /// Same id, 28, as Responses.Users.
        /// </summary>
        ROOM_UNITS = 28,
        ROOM_UNIT_LEAVE = 29,
        ROOM_UPDATE = 34,
        ROOM_FURNITURE_STATE_UPDATE = 71,
        ROOM_CANAMOVE = 4002
    }
}
