/*
 * Keeps the server's connected game clients in a lock-synchronized table keyed by a numeric client
 * id, and keeps a fixed array of incoming-message handlers indexed by integer code. Init must run
 * before anything else: it creates the table, a shared buffer pool and the handler array, fills
 * the array through RegisterGlobal, and then starts a thread running Pong. Sockets enter through
 * AddClient, which can refuse them for capacity or for a repeated-IP check switched by
 * configuration. They leave through RemoveClient, which Destroy, Pong and outside callers all use.
 * Pong repeatedly sends to every client and drops any client whose Ponged flag was not set again
 * since the previous pass. Lookups, broadcasts and sweeps enumerate a clone of the table, so
 * concurrent adds and removes never change a collection while it is being enumerated.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Collections;
using System.ServiceModel.Channels;

using Chop.Game.Messages;

//All incomings

using Chop.Game.Messages.Incoming.catalog;
using Chop.Game.Messages.Incoming.moderator;

//Handshake

using Chop.Game.Messages.Incoming.handshake;
using Chop.Game.Messages.Incoming.Handshake;
using Chop.Game.Messages.Incoming.notifications;
using Game.Messages.Incoming.Handshake;



//Room

using Chop.Game.Messages.Incoming.room.engine;
using Chop.Game.Messages.Incoming.room.furniture;
using Chop.Game.Messages.Incoming.room.session;
using Chop.Game.Messages.Incoming.room.action;
using Chop.Game.Messages.Incoming.room.avatar;
using Chop.Game.Messages.Incoming.room.publicroom;
using Chop.Game.Messages.Incoming.room.pets;
using Chop.Game.Messages.Incoming.room.chat;


using Chop.Game.Messages.Incoming.users;

//Inventory

using Chop.Game.Messages.Incoming.inventory.furni;
using Game.Messages.Incoming.Inventory.Purse;
using Chop.Game.Messages.Incoming.inventory.avatareffect;
using Chop.Game.Messages.Incoming.inventory.badges;
using Chop.Game.Messages.Incoming.inventory.achievements;
using Chop.Game.Messages.Incoming.inventory.pets;


using Chop.Game.Messages.Incoming.inventory.trading;


//Register

using Chop.Game.Messages.Incoming.register;


using Chop.Game.Messages.Incoming.sound;



using Chop.Game.Messages.Incoming.Friendlist;

using Chop.Game.Messages.Incoming.friendlist;

//Tracking

using Chop.Game.Messages.Incoming.tracking;



//Poll

using Chop.Game.Messages.Incoming.poll;


//Navigator

using Chop.Game.Messages.Incoming.navigator;
using Chop.Game.Messages.Incoming.Users;
using Chop.Game.Messages.Incoming.roomsettings;
using Chop.Game.Messages.Incoming.marketplace;
using Chop.Game.Messages.Incoming.advertisement;
using Chop.Game.Messages.Incoming.recycler;


//Users

using Chop.Game.Messages.Incoming.userdefinedroomevents;


using Chop.Game.Messages.Incoming.avatar;
using Chop.Game.Messages.Incoming.quest;
using Chop.Game.Messages.Incoming.help;
using Chop.Game.Messages.Incoming.facebook;


namespace Chop
{
    /// <summary>
    /// Every member except Init relies on state that Init creates, so calling any of them first
    /// fails with a NullReferenceException on the table or the handler array.
    /// </summary>
    public class ClientManager
    {
        /// <summary>
        /// Upper bound on the table's size, checked only in AddClient; clients already connected
        /// are never dropped when it is reached.
        /// </summary>
        private int _maxClients;
        /// <summary>
        /// Keys are client ids as produced by GenerateClientID and values are the GameClient
        /// objects. AddClient writes the table, RemoveClient removes from it, and everything else
        /// reads a clone.
        /// </summary>
        private Hashtable _clients;
        /// <summary>
        /// Holds the thread that runs Pong; nothing stops it, because Pong loops forever.
        /// </summary>
        private Thread _pingPong;
        internal BufferManager BufferManager;
        /// <summary>
        /// Remote IP of the last accepted connection, used by the repeated-IP check in AddClient.
        /// It is only written while "socket.ddos.block" is on, so it can keep an old value from
        /// before the flag was turned off.
        /// </summary>
        private string _lastConnectionIp;

        /// <summary>
        /// Indexed directly by the integer code that selects a handler; slots RegisterGlobal never
        /// fills stay null.
        /// </summary>
        internal Chop.Game.Messages.IMessageHandler[] RequestHandlers;
 

        internal delegate void requestHandler();
 

        /// <summary>
        /// The order of steps matters: the table must exist before the Pong thread starts cloning
        /// it, and the handler array must be allocated before RegisterGlobal writes into it.
        /// </summary>
        public void Init(int maxClients)
        {
            // Synchronized: adds, removes and clones from the socket, ping and handler threads
            // take the table's lock.
            _clients = Hashtable.Synchronized(new Hashtable());
            _maxClients = maxClients;
            // Passes maxClients + 10 as the pool size and 1024 as the largest single buffer; for
            // example, maxClients 500 gives a pool size argument of 510.
            this.BufferManager = BufferManager.CreateBufferManager((long) (_maxClients + 10), 1024);
            // 4001 slots allow indexes 0 through 4000, which covers the highest index
            // RegisterGlobal uses.
            RequestHandlers = new Chop.Game.Messages.IMessageHandler[4001];
            RegisterGlobal();
            // A Thread created this way is a foreground thread by default, so its endless loop
            // keeps the process running after the main thread ends.
            _pingPong = new Thread(Pong);
            _pingPong.Start();
        }

        /// <summary>
        /// Each line puts one handler instance into a fixed slot of RequestHandlers. A later line
        /// that reuses an index silently replaces the earlier handler. Because the instances are
        /// created once here, every client that sends the same code shares one handler object.
        /// </summary>
        internal void RegisterGlobal()
        {
            // 4000 is the last valid slot of the 4001-long array; an index of 4001 or more
            // anywhere in this method would throw IndexOutOfRangeException and abort Init before
            // the Pong thread starts.
            this.RequestHandlers[4000] = new SayHelloMessageHandler();
            this.RequestHandlers[206] = new InitCryptoMessageHandler();
            this.RequestHandlers[2002] = new GenerateSecretKeyEvent();
            this.RequestHandlers[1170] = new VersionCheckMessageComposer();
            this.RequestHandlers[813] = new UniqueIDMessageComposer();
            this.RequestHandlers[1817] = new GetSessionParametersMessageComposer();
            this.RequestHandlers[415] = new SSOTicketMessageHandler();
            this.RequestHandlers[756] = new TryLoginMessageComposer();
            this.RequestHandlers[196] = new PongMessageComposer();
            this.RequestHandlers[7] = new InfoRetrieveMessageHandler();
            this.RequestHandlers[512] = new DisconnectMessageComposer();
            this.RequestHandlers[12] = new MessengerInitEvent();
            this.RequestHandlers[15] = new FriendListUpdateEvent();
            this.RequestHandlers[33] = new SendMsgEvent();
            this.RequestHandlers[37] = new AcceptBuddyEvent();
            this.RequestHandlers[38] = new DeclineBuddyEvent();
            this.RequestHandlers[39] = new RequestBuddyEvent();
            this.RequestHandlers[40] = new RemoveBuddyEvent();
            this.RequestHandlers[41] = new HabboSearchEvent();
            this.RequestHandlers[233] = new GetBuddyRequestsEvent();
            this.RequestHandlers[262] = new FollowFriendEvent();
            this.RequestHandlers[34] = new SendRoomInviteEvent();
            this.RequestHandlers[490] = new FindNewFriendsMessageComposer();
            this.RequestHandlers[500] = new GetEventStreamComposer();
            this.RequestHandlers[501] = new SetEventStreamingAllowedComposer();
            this.RequestHandlers[502] = new LikeStreamEventMessageComposer();
            this.RequestHandlers[8] = new GetCreditsInfoEvent();
            this.RequestHandlers[66] = new RequestRoomPropertySet();
            this.RequestHandlers[404] = new RequestFurniInventoryComposer();
            this.RequestHandlers[372] = new AvatarEffectSelectedComposer();
            this.RequestHandlers[373] = new AvatarEffectActivatedComposer();
            this.RequestHandlers[157] = new GetBadgesComposer();
            this.RequestHandlers[158] = new SetActivatedBadgesComposer();
            this.RequestHandlers[3032] = new GetBadgePointLimitsComposer();
            this.RequestHandlers[370] = new GetAchievementsComposer();
            this.RequestHandlers[68] = new UnacceptTradingComposer();
            this.RequestHandlers[69] = new AcceptTradingComposer();
            this.RequestHandlers[70] = new CloseTradingComposer();
            this.RequestHandlers[71] = new OpenTradingComposer();
            this.RequestHandlers[72] = new AddItemToTradeComposer();
            this.RequestHandlers[402] = new ConfirmAcceptTradingComposer();
            this.RequestHandlers[403] = new ConfirmDeclineTradingComposer();
            this.RequestHandlers[405] = new RemoveItemFromTradeComposer();
            this.RequestHandlers[3000] = new GetPetInventoryComposer();
            this.RequestHandlers[3010] = new MakeOfferMessageComposer();
            this.RequestHandlers[3011] = new GetMarketplaceConfigurationMessageComposer();
            this.RequestHandlers[3012] = new GetMarketplaceCanMakeOfferComposer();
            this.RequestHandlers[3013] = new BuyMarketplaceTokensMessageComposer();
            this.RequestHandlers[3014] = new BuyOfferMessageComposer();
            this.RequestHandlers[3015] = new CancelOfferMessageComposer();
            this.RequestHandlers[3016] = new RedeemOfferCreditsMessageComposer();
            this.RequestHandlers[3018] = new GetOffersMessageComposer();
            this.RequestHandlers[3019] = new GetOwnOffersMessageComposer();
            this.RequestHandlers[3020] = new GetMarketplaceItemStatsComposer();
            this.RequestHandlers[20] = new DeleteFavouriteRoomMessageComposer();
            this.RequestHandlers[19] = new AddFavouriteRoomMessageComposer();
            this.RequestHandlers[151] = new GetUserFlatCatsMessageComposer();
            this.RequestHandlers[345] = new CanCreateEventMessageComposer();
            this.RequestHandlers[346] = new CreateEventMessageComposer();
            this.RequestHandlers[347] = new CancelEventMessageComposer();
            this.RequestHandlers[348] = new EditEventMessageComposer();
            this.RequestHandlers[400] = new GetRoomSettingsMessageComposer();
            this.RequestHandlers[401] = new SaveRoomSettingsMessageComposer();
            this.RequestHandlers[23] = new DeleteRoomMessageComposer();
            this.RequestHandlers[380] = new GetOfficialRoomsMessageComposer();
            this.RequestHandlers[382] = new GetPopularRoomTagsMessageComposer();
            this.RequestHandlers[384] = new UpdateNavigatorSettingsMessageComposer();
            this.RequestHandlers[385] = new GetGuestRoomMessageComposer();
            this.RequestHandlers[386] = new UpdateRoomThumbnailMessageComposer();
            this.RequestHandlers[387] = new CanCreateRoomMessageComposer();
            this.RequestHandlers[29] = new CreateFlatMessageComposer();
            this.RequestHandlers[261] = new RateFlatMessageComposer();
            this.RequestHandlers[388] = new GetPublicSpaceCastLibsMessageComposer();
            this.RequestHandlers[430] = new PopularRoomsSearchMessageComposer();
            this.RequestHandlers[431] = new RoomsWithHighestScoreSearchMessageComposer();
            this.RequestHandlers[432] = new MyFriendsRoomsSearchMessageComposer();
            this.RequestHandlers[433] = new RoomsWhereMyFriendsAreSearchMessageComposer();
            this.RequestHandlers[434] = new MyRoomsSearchMessageComposer();
            this.RequestHandlers[435] = new MyFavouriteRoomsSearchMessageComposer();
            this.RequestHandlers[436] = new MyRoomHistorySearchMessageComposer();
            this.RequestHandlers[437] = new RoomTextSearchMessageComposer();
            this.RequestHandlers[438] = new RoomTagSearchMessageComposer();
            this.RequestHandlers[439] = new LatestEventsSearchMessageComposer();
            this.RequestHandlers[483] = new ToggleStaffPickMessageComposer();
            this.RequestHandlers[3004] = new GetPetCommandsMessageComposer();
            this.RequestHandlers[2] = new OpenConnectionMessageComposer();
            this.RequestHandlers[391] = new OpenFlatConnectionMessageComposer();
            this.RequestHandlers[52] = new ChatMessageComposer();
            this.RequestHandlers[55] = new ShoutMessageComposer();
            this.RequestHandlers[56] = new WhisperMessageComposer();
            this.RequestHandlers[317] = new StartTypingMessageComposer();
            this.RequestHandlers[318] = new CancelTypingMessageComposer();
            this.RequestHandlers[104] = new SignMessageComposer();
            this.RequestHandlers[484] = new ChangeMottoMessageComposer();
            this.RequestHandlers[59] = new GoToFlatMessageComposer();
            this.RequestHandlers[390] = new GetRoomEntryDataMessageComposer();
            this.RequestHandlers[392] = new UseFurnitureMessageComposer();
            this.RequestHandlers[67] = new PickupObjectMessageComposer();
            this.RequestHandlers[73] = new MoveObjectMessageComposer();
            this.RequestHandlers[74] = new SetObjectDataMessageComposer();
            this.RequestHandlers[75] = new MoveAvatarMessageComposer();
            this.RequestHandlers[90] = new PlaceObjectMessageComposer();
            this.RequestHandlers[91] = new MoveWallItemMessageComposer();
            this.RequestHandlers[3002] = new PlacePetMessageComposer();
            this.RequestHandlers[3003] = new RemovePetFromFlatMessageComposer();
            this.RequestHandlers[3103] = new ViralTeaserFoundMessageComposer();
            this.RequestHandlers[3110] = new GetMOTDEvent();
            this.RequestHandlers[3105] = new GetUserNotificationsMessageComposer();
            this.RequestHandlers[211] = new ChangeQueueMessageComposer();
            this.RequestHandlers[341] = new RoomDimmerGetPresetsMessageComposer();
            this.RequestHandlers[342] = new RoomDimmerSavePresetMessageComposer();
            this.RequestHandlers[343] = new RoomDimmerChangeStateMessageComposer();
            this.RequestHandlers[393] = new UseWallItemMessageComposer();
            this.RequestHandlers[83] = new GetItemDataMessageComposer();
            this.RequestHandlers[84] = new SetItemDataMessageComposer();
            this.RequestHandlers[85] = new RemoveItemMessageComposer();
            this.RequestHandlers[3104] = new ViralFurniStatusMessageComposer();
            this.RequestHandlers[3001] = new GetPetInfoMessageComposer();
            this.RequestHandlers[215] = new GetFurnitureAliasesMessageComposer();
            this.RequestHandlers[53] = new QuitMessageComposer();
            this.RequestHandlers[3254] = new PlacePostItMessageComposer();
            this.RequestHandlers[3255] = new AddSpamWallPostItMessageComposer();
            this.RequestHandlers[93] = new DanceMessageComposer();
            this.RequestHandlers[94] = new WaveMessageComposer();
            this.RequestHandlers[79] = new LookToMessageComposer();
            this.RequestHandlers[76] = new ThrowDiceMessageComposer();
            this.RequestHandlers[77] = new DiceOffMessageComposer();
            this.RequestHandlers[78] = new PresentOpenMessageComposer();
            this.RequestHandlers[183] = new CreditFurniRedeemMessageComposer();
            this.RequestHandlers[232] = new EnterOneWayDoorMessageComposer();
            this.RequestHandlers[247] = new SpinWheelOfFortuneMessageComposer();
            this.RequestHandlers[314] = new SetRandomStateMessageComposer();
            this.RequestHandlers[480] = new SetClothingChangeDataMessageComposer();
            this.RequestHandlers[3100] = new QuestVendingWallItemMessageComposer();
            this.RequestHandlers[3006] = new OpenPetPackageMessageComposer();
            this.RequestHandlers[3252] = new OpenWelcomeGiftComposer();
            this.RequestHandlers[95] = new KickUserMessageComposer();
            this.RequestHandlers[96] = new AssignRightsMessageComposer();
            this.RequestHandlers[97] = new RemoveRightsMessageComposer();
            this.RequestHandlers[98] = new LetUserInMessageComposer();
            this.RequestHandlers[155] = new RemoveAllRightsMessageComposer();
            this.RequestHandlers[320] = new BanUserMessageComposer();
            this.RequestHandlers[440] = new CallGuideBotMessageComposer();
            this.RequestHandlers[441] = new KickBotMessageComposer();
            this.RequestHandlers[263] = new GetUserTagsMessageComposer();
            this.RequestHandlers[159] = new GetSelectedBadgesMessageComposer();
            this.RequestHandlers[230] = new GetHabboGroupBadgesMessageComposer();
            this.RequestHandlers[231] = new GetHabboGroupDetailsMessageComposer();
            this.RequestHandlers[3257] = new JoinHabboGroupMessageComposer();
            this.RequestHandlers[3258] = new SelectFavouriteHabboGroupMessageComposer();
            this.RequestHandlers[3259] = new DeselectFavouriteHabboGroupMessageComposer();
            this.RequestHandlers[3260] = new GetHabboGroupsWhereMemberMessageComposer();
            this.RequestHandlers[319] = new IgnoreUserMessageComposer();
            this.RequestHandlers[321] = new GetIgnoredUsersMessageComposer();
            this.RequestHandlers[322] = new UnignoreUserMessageComposer();
            this.RequestHandlers[371] = new RespectUserMessageComposer();
            this.RequestHandlers[3005] = new RespectPetMessageComposer();
            this.RequestHandlers[450] = new PickIssuesMessageComposer();
            this.RequestHandlers[451] = new ReleaseIssuesMessageComposer();
            this.RequestHandlers[452] = new CloseIssuesMessageComposer();
            this.RequestHandlers[454] = new GetModeratorUserInfoMessageComposer();
            this.RequestHandlers[455] = new GetUserChatlogMessageComposer();
            this.RequestHandlers[456] = new GetRoomChatlogMessageComposer();
            this.RequestHandlers[457] = new GetCfhChatlogMessageComposer();
            this.RequestHandlers[458] = new GetRoomVisitsMessageComposer();
            this.RequestHandlers[459] = new GetModeratorRoomInfoMessageComposer();
            this.RequestHandlers[460] = new ModerateRoomMessageComposer();
            this.RequestHandlers[461] = new ModAlertMessageComposer();
            this.RequestHandlers[462] = new ModMessageMessageComposer();
            this.RequestHandlers[463] = new ModKickMessageComposer();
            this.RequestHandlers[464] = new ModBanMessageComposer();
            this.RequestHandlers[200] = new ModeratorActionMessageComposer();
            this.RequestHandlers[453] = new CallForHelpMessageComposer();
            this.RequestHandlers[237] = new GetPendingCallsForHelpMessageComposer();
            this.RequestHandlers[238] = new DeletePendingCallsForHelpMessageComposer();
            this.RequestHandlers[416] = new GetClientFaqsMessageComposer();
            this.RequestHandlers[417] = new GetFaqCategoriesMessageComposer();
            this.RequestHandlers[418] = new GetFaqTextMessageComposer();
            this.RequestHandlers[419] = new SearchFaqsMessageComposer();
            this.RequestHandlers[420] = new GetFaqCategoryMessageComposer();
            this.RequestHandlers[3253] = new ChangeEmailComposer();
            this.RequestHandlers[26] = new ScrGetUserInfoEvent();
            this.RequestHandlers[481] = new GetAchievementShareIdComposer();
            this.RequestHandlers[3111] = new ResetUnseenItemsComposer();
            this.RequestHandlers[100] = new PurchaseFromCatalogComposer();
            this.RequestHandlers[472] = new PurchaseFromCatalogAsGiftComposer();
            this.RequestHandlers[473] = new GetGiftWrappingConfigurationEvent();
            this.RequestHandlers[474] = new GetClubGiftInfoEvent();
            this.RequestHandlers[475] = new SelectClubGiftComposer();
            this.RequestHandlers[101] = new GetCatalogIndexEvent();
            this.RequestHandlers[102] = new GetCatalogPageEvent();
            this.RequestHandlers[129] = new RedeemVoucherMessageComposer();
            this.RequestHandlers[3030] = new GetIsOfferGiftableEvent();
            this.RequestHandlers[3031] = new GetClubOffersMessageComposer();
            this.RequestHandlers[3007] = new GetSellablePetBreedsComposer();
            this.RequestHandlers[3034] = new MarkCatalogNewAdditionsPageOpenedComposer();
            this.RequestHandlers[3035] = new GetHabboClubExtendOfferMessageComposer();
            this.RequestHandlers[3036] = new PurchaseVipMembershipExtensionComposer();
            this.RequestHandlers[3037] = new PurchaseBasicMembershipExtensionComposer();
            this.RequestHandlers[3038] = new GetHabboBasicMembershipExtendOfferComposer();
            this.RequestHandlers[412] = new GetRecyclerPrizesMessageComposer();
            this.RequestHandlers[413] = new GetRecyclerStatusMessageComposer();
            this.RequestHandlers[414] = new RecycleItemsMessageComposer();
            this.RequestHandlers[126] = new GetRoomAdMessageComposer();
            this.RequestHandlers[182] = new GetInterstitialMessageComposer();
            this.RequestHandlers[315] = new LatencyPingRequestMessageComposer();
            this.RequestHandlers[316] = new LatencyPingReportMessageComposer();
            this.RequestHandlers[421] = new PerformanceLogMessageComposer();
            this.RequestHandlers[422] = new LagWarningReportMessageComposer();
            this.RequestHandlers[482] = new EventLogMessageComposer();
            this.RequestHandlers[112] = new VoteAnswerMessageComposer();
            this.RequestHandlers[235] = new PollRejectComposer();
            this.RequestHandlers[234] = new PollStartComposer();
            this.RequestHandlers[236] = new PollAnswerComposer();
            this.RequestHandlers[108] = new ExitLockerRoomMessageComposer();
            this.RequestHandlers[111] = new ChangeRoomMessageComposer();
            this.RequestHandlers[113] = new TryBusMessageComposer();
            this.RequestHandlers[42] = new ApproveNameMessageComposer();
            this.RequestHandlers[245] = new GetSoundMachinePlayListMessageComposer();
            this.RequestHandlers[249] = new GetNowPlayingMessageComposer();
            this.RequestHandlers[221] = new GetSongInfoMessageComposer();
            this.RequestHandlers[228] = new GetSoundSettingsComposer();
            this.RequestHandlers[229] = new SetSoundSettingsComposer();
            this.RequestHandlers[255] = new AddJukeboxDiskComposer();
            this.RequestHandlers[256] = new RemoveJukeboxDiskComposer();
            this.RequestHandlers[258] = new GetJukeboxPlayListMessageComposer();
            this.RequestHandlers[259] = new GetUserSongDisksMessageComposer();
            this.RequestHandlers[375] = new GetWardrobeMessageComposer();
            this.RequestHandlers[376] = new SaveWardrobeOutfitMessageComposer();
            this.RequestHandlers[470] = new ChangeUserNameMessageComposer();
            this.RequestHandlers[471] = new CheckUserNameMessageComposer();
            this.RequestHandlers[44] = new UpdateFigureDataMessageComposer();
            this.RequestHandlers[3050] = new UpdateTriggerMessageComposer();
            this.RequestHandlers[3051] = new UpdateActionMessageComposer();
            this.RequestHandlers[3052] = new UpdateConditionMessageComposer();
            this.RequestHandlers[3053] = new OpenMessageComposer();
            this.RequestHandlers[3054] = new ApplySnapshotMessageComposer();
            this.RequestHandlers[3101] = new GetQuestsMessageComposer();
            this.RequestHandlers[3102] = new AcceptQuestMessageComposer();
            this.RequestHandlers[3106] = new RejectQuestMessageComposer();
            this.RequestHandlers[3107] = new OpenQuestTrackerMessageComposer();
            this.RequestHandlers[3108] = new StartCampaignMessageComposer();
            this.RequestHandlers[3210] = new FriendRequestQuestCompleteMessageComposer();
            this.RequestHandlers[3300] = new FaceBookIsLoggedOnMessageComposer();
            this.RequestHandlers[3301] = new FaceBookIsLoggedOffMessageComposer();
            this.RequestHandlers[3311] = new FaceBookInitiateAddFriendsMessageComposer();
        }

        /// <summary>
        /// RemoveClient deletes entries from _clients, and a Hashtable throws
        /// InvalidOperationException if it is changed while being enumerated. Iterating a clone
        /// lets every client be stopped and removed in one pass.
        /// </summary>
        public void Destroy()
        {
            Hashtable clients = (Hashtable)_clients.Clone();
            foreach (GameClient client in clients.Values)
                RemoveClient(client);
        }

        /// <summary>
        /// Compares against the address text GetIP produces, with an exact string match. If several
        /// clients share an IP, which one is returned depends on the unspecified order of the
        /// Hashtable; null is returned when none match.
        /// </summary>
        public GameClient GetClient(string IP)
        {
            return ((Hashtable)_clients.Clone()).Values.Cast<GameClient>().FirstOrDefault((client) =>
                client.IP == IP);
        }

        /// <summary>
        /// Counts clients whose IP matches; returns 0 when there are none, for example 3 when three
        /// connections came from one address.
        /// </summary>
        public int GetClientAmount(string IP)
        {
            return ((Hashtable)_clients.Clone()).Values.Cast<GameClient>().Count((client) =>
                client.IP == IP);
        }
        /// <summary>
        /// Scans the cloned values and compares client.ID instead of looking up the key, so the
        /// result does not depend on how the key was boxed; returns null when no client has that
        /// id.
        /// </summary>
        public GameClient GetClient(uint ID)
        {
            return ((Hashtable)_clients.Clone()).Values.Cast<GameClient>().FirstOrDefault((client) =>
               client.ID == ID);
        }
        /// <summary>
        /// The &amp;&amp; short-circuits, so mHabbo is only read for clients with IsLoggedIn true.
        /// </summary>
        public GameClient GetClientByHabbo(int ID)
        {
            return ((Hashtable)_clients.Clone()).Values.Cast<GameClient>().FirstOrDefault((client) =>
                client.IsLoggedIn && client.mHabbo.mID == ID);
        }

        /// <summary>
        /// Name comparison uses == on strings, so it is ordinal and case-sensitive; returns the
        /// first logged-in match or null.
        /// </summary>
        public GameClient GetClientByHabbo(string pName)
        {
            return ((Hashtable)_clients.Clone()).Values.Cast<GameClient>().FirstOrDefault((client) =>
                client.IsLoggedIn && client.mHabbo.mName == pName);
        }

        /// <summary>
        /// Returns the lowest unsigned id that is not already a key, counting up from 0. For
        /// example, with keys 0, 1 and 3 present it returns 2. This means the ids of removed
        /// clients are reused. Each call scans from 0, so the work grows with the number of
        /// connected clients.
        /// </summary>
        private uint GenerateClientID()
        {
            uint id = 0;
            while (_clients.Contains(id))
                id++;
            return id;
        }

        /// <summary>
        /// Either closes the socket straight away or wraps it in a new GameClient stored under a
        /// fresh id.
        /// </summary>
        public void AddClient(Socket socket)
        {
            // && binds tighter than ||, so the connection is refused when the table is full, or
            // when the flag is on and this IP equals the IP of the last accepted connection. For
            // example, with a maximum of 100 and 100 clients stored, the connection is refused
            // whatever the flag says. Only one previous IP is remembered, so connections that
            // alternate between two addresses both pass.
            if (_clients.Count >= _maxClients || _lastConnectionIp == GetIP(socket) &&
                Core.Config.GetBoolean("socket.ddos.block"))
            {
                // A refused socket is shut down in both directions and closed before it is ever
                // stored, so no GameClient exists for it.
                socket.Shutdown(SocketShutdown.Both);
                socket.Close();
                socket.Dispose();
            }
            else
            {
                // The IP is recorded only for accepted connections, so a refused repeat does not
                // reset or extend the check.
                if (Core.Config.GetBoolean("socket.ddos.block"))
                    _lastConnectionIp = GetIP(socket);
                // The id is generated and added in one step, under the table's lock:
                // GenerateClientID only checks keys already present, so two calls before an Add
                // would return the same id.
                GameClient client;
                lock (_clients.SyncRoot)
                {
                    client = new GameClient(GenerateClientID(), socket);
                    _clients.Add(client.ID, client);
                }

                // client.IP is read from the GameClient, while the refusal check above used GetIP
                // on the raw socket; GetClient(string) and GetClientAmount compare against
                // client.IP.
                Console.WriteLine("Accepted new client [" + client.ID + "] from " + client.IP);
            }
        }

        /// <summary>
        /// Removes client from server
        /// </summary>
        /// <param name="Client">Remove client</param>
        public void RemoveClient(GameClient Client) 
        {
            // Any exception from Stop or Remove is swallowed. If Stop throws, Remove is skipped
            // and the client stays in the table until a later call removes it.
            try
            {
                // A null argument is ignored, which lets callers pass a lookup result straight in
                // without checking it first.
                if (Client != null)
                {
                    Console.WriteLine("Disconnected client [" + Client.ID + "] from " + Client.IP);
                    // The client is stopped before its entry is removed, so a concurrent lookup
                    // can still find it while it shuts down.
                    Client.Stop();
                    // Removing a key that is already gone does nothing in a Hashtable, so removing
                    // the same client twice (for example from Pong and from Destroy) is harmless.
                    _clients.Remove(Client.ID);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Takes the endpoint text and keeps everything before the first colon. For an IPv4
        /// endpoint this drops the port. An IPv6 endpoint's text contains colons of its own, so
        /// only its part before the first colon is returned.
        /// </summary>
        public string GetIP(Socket socket)
        {
            return socket.RemoteEndPoint.ToString().Split(':')[0];
        }

        /// <summary>
        /// Runs forever on the thread started by Init. Each pass walks a snapshot of the clients: a
        /// client whose Ponged flag is set has the flag cleared and receives a new response, and a
        /// client whose flag is still clear is removed. A client therefore has to set Ponged again
        /// within one interval after being sent to, or the next pass disconnects it.
        /// </summary>
        private void Pong()
        {
            // Read once before the loop, so later changes to the setting take effect only after a
            // restart; Thread.Sleep treats the value as milliseconds.
            int pingInterval = Core.Config.GetInt("managers.client.pong.interval");
            while (true)
            {
                #region Remove offline Clients
                    // A clone is enumerated because RemoveClient, called below, changes _clients.
                    foreach (GameClient client in ((Hashtable)_clients.Clone()).Values)
                        if (client.Ponged)
                        {
                            // The flag is cleared before sending, so only a Ponged set after this
                            // point keeps the client alive through the next pass.
                            client.Ponged = false;
                            // A new ResponseBuilder is built for each client rather than shared
                            // across them.
                            ResponseBuilder pRequest = new ResponseBuilder(50);
                            client.SendMessage(pRequest);
                        }
                        else
                        {
                            // Goes through RemoveClient, so the client is stopped and logged as
                            // well as dropped from the table.
                            RemoveClient(client);
                        }
                #endregion
                // For example, an interval of 30000 removes an unresponsive client between 30 and
                // 60 seconds after its last ping was sent, depending on when its flag was cleared
                // within the cycle.
                Thread.Sleep(pingInterval);
            }
        }



        /// <summary>
        /// The same ResponseBuilder instance is handed to every client in turn. Clients are visited
        /// in Hashtable order, and a client removed mid-broadcast still receives the message
        /// because it is in the clone.
        /// </summary>
        public void SendMessage(ResponseBuilder pResponse)
        {
            // Enumerates a clone, so a client added or removed mid-broadcast changes nothing.
            foreach (GameClient client in ((Hashtable)_clients.Clone()).Values)
                client.SendMessage(pResponse);
        }

        public void SendMessage(ResponseBuilder pResponse, string pRightName)
        {
        }
    }
}
