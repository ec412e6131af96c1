/*
 * Acts as the one shared networking hub: OnAwake stores this instance in the static Global, builds
 * a hidden custom creature prefab under this object, resets the AFK disconnector and registers
 * every message instance below in dict_messages under its own ID. Other code then fetches a
 * message by ID through GetMessage and a connection purpose through GetClientIntention. Before a
 * client connects, SetPendingServerStruct records the target server, and NetworkClient later reads
 * it back through PendingServerStruct_Final. Both connection keys are a fixed prefix plus the
 * app's numeric version, so the key string changes whenever the version number does.
 */
using System.Collections.Generic;
using LiteNetLib.Utils;
using LiteNetLib;
using UnityEngine.Networking;
using UnityEngine;

namespace Tallowmere2
{
    public class Network : TallowBehaviour
    {
        //Constants
        public const int PasswordStringLength = 32;

        //Assigned @ Editor
        public static Network Global;
        
        [Header("AFK Disconnector")]
        public AfkDisconnector afkDisconnector;

        [Header("Custom Strings")]
        public CustomString customString_gameName;
        public CustomString customString_createGame_password;
        public CustomString customString_joinGame_password;
        public CustomString customString_playerName;
        public CustomString customString_address;
        public CustomString customString_port;

        [Header("Network Client Intentions")]
        public NetworkClientIntention_ConnectingToRelayServerAsClient clientIntention_connectingToRelayServerAsClient;
        public NetworkClientIntention_ConnectingToRelayServerAsHost clientIntention_connectingToRelayServerAsHost;

        [Header("Network Servers")]
        public NetworkServer_Personal personalServer;

        [Header("Network Messages")]
        public Dictionary<NetworkMessageID, NetworkMessage> dict_messages = new Dictionary<NetworkMessageID, NetworkMessage>();
        /// <summary>
        /// Each field holds the one instance that InitMessages registers; a new message type needs
        /// both a field here and an InitMessage call below, or GetMessage will return null for its
        /// ID.
        /// </summary>
        public NetworkMessage_SetPlayerName message_setPlayerName = new NetworkMessage_SetPlayerName();
        public NetworkMessage_CreateChatMessage message_createChatMessage = new NetworkMessage_CreateChatMessage();
        public NetworkMessage_MakeCreatureFaceDirection message_makeCreatureFaceDirection = new NetworkMessage_MakeCreatureFaceDirection();
        public NetworkMessage_MakeCreatureJump message_makeCreatureJump = new NetworkMessage_MakeCreatureJump();
        public NetworkMessage_SetCreatureAttackState message_setCreatureAttackState = new NetworkMessage_SetCreatureAttackState();
        public NetworkMessage_SetCreatureMovementState message_setCreatureMovementState = new NetworkMessage_SetCreatureMovementState();
        public NetworkMessage_SetShieldState message_setShieldState = new NetworkMessage_SetShieldState();
        public NetworkMessage_HandshakeWithRelayServer message_handshakeWithRelayServer = new NetworkMessage_HandshakeWithRelayServer();
        public NetworkMessage_PlayerJoinedGame message_playerJoinedGame = new NetworkMessage_PlayerJoinedGame();
        public NetworkMessage_PlayerWantsToLoadRoom message_playerWantsToLoadRoom = new NetworkMessage_PlayerWantsToLoadRoom();
        public NetworkMessage_DealDamageToCreature message_dealDamageToCreature = new NetworkMessage_DealDamageToCreature();
        public NetworkMessage_SlayCreature message_slayCreature = new NetworkMessage_SlayCreature();
        public NetworkMessage_SpawnGib message_spawnGib = new NetworkMessage_SpawnGib();
        public NetworkMessage_PickUpTemporaryItem message_pickUpTemporaryItem = new NetworkMessage_PickUpTemporaryItem();
        public NetworkMessage_ThrowTemporaryItem message_throwTemporaryItem = new NetworkMessage_ThrowTemporaryItem();
        public NetworkMessage_InteractWithDungeonRoomObject message_interactWithDungeonRoomObject = new NetworkMessage_InteractWithDungeonRoomObject();
        public NetworkMessage_SpawnCreature message_spawnCreature = new NetworkMessage_SpawnCreature();
        public NetworkMessage_EnterWaypoint message_enterWaypoint = new NetworkMessage_EnterWaypoint();
        public NetworkMessage_SetCreatureTellState message_setCreatureTellState = new NetworkMessage_SetCreatureTellState();
        public NetworkMessage_AffectCreatureWithCreatureState message_affectCreatureWithCreatureState = new NetworkMessage_AffectCreatureWithCreatureState();
        public NetworkMessage_SetGibPosition message_setGibPosition = new NetworkMessage_SetGibPosition();
        public NetworkMessage_MakeCreatureExclaim message_makeCreatureExclaim = new NetworkMessage_MakeCreatureExclaim();
        public NetworkMessage_StartRevivingCreature message_startRevivingCreature = new NetworkMessage_StartRevivingCreature();
        public NetworkMessage_HealCreature message_healCreature = new NetworkMessage_HealCreature();
        public NetworkMessage_MakeCreatureDrinkPotion message_makeCreatureDrinkPotion = new NetworkMessage_MakeCreatureDrinkPotion();
        public NetworkMessage_SetSimpleItemQuantity message_setSimpleItemQuantity = new NetworkMessage_SetSimpleItemQuantity();
        public NetworkMessage_RemoveItemFromInventory message_removeItemFromInventory = new NetworkMessage_RemoveItemFromInventory();
        public NetworkMessage_PlayerReconnected message_playerReconnected = new NetworkMessage_PlayerReconnected();
        public NetworkMessage_PlayerDisconnected message_playerDisconnected = new NetworkMessage_PlayerDisconnected();
        public NetworkMessage_PerformYouHaveDiedSequence message_performYouHaveDiedSequence = new NetworkMessage_PerformYouHaveDiedSequence();
        public NetworkMessage_RestartGame message_restartGame = new NetworkMessage_RestartGame();
        public NetworkMessage_StressTesting message_stressTesting = new NetworkMessage_StressTesting();
        public NetworkMessage_IncreaseSoulsForCreature message_increaseSoulsForCreature = new NetworkMessage_IncreaseSoulsForCreature();
        public NetworkMessage_SetGoldForCreature message_setGoldForCreature = new NetworkMessage_SetGoldForCreature();
        public NetworkMessage_PurchaseItemFromMerchant message_purchaseItemFromMerchant = new NetworkMessage_PurchaseItemFromMerchant();
        public NetworkMessage_SellItemToMerchant message_sellItemToMerchant = new NetworkMessage_SellItemToMerchant();
        public NetworkMessage_MakeCreatureEquipItem message_makeCreatureEquipItem = new NetworkMessage_MakeCreatureEquipItem();
        public NetworkMessage_SetCaptain message_setCaptain = new NetworkMessage_SetCaptain();
        public NetworkMessage_GiveItemToCreature message_giveItemToCreature = new NetworkMessage_GiveItemToCreature();
        public NetworkMessage_MakeCreatureDoKatanaTeleport message_makeCreatureDoKatanaTeleport = new NetworkMessage_MakeCreatureDoKatanaTeleport();
        public NetworkMessage_ReviveCreature message_reviveCreature = new NetworkMessage_ReviveCreature();
        public NetworkMessage_SetCreaturePosition message_setCreaturePosition = new NetworkMessage_SetCreaturePosition();
        public NetworkMessage_AddRewardSetToCreature message_addRewardSetToCreature = new NetworkMessage_AddRewardSetToCreature();
        public NetworkMessage_GrantDemonStatueRewardToCreature message_grantDemonStatueRewardToCreature = new NetworkMessage_GrantDemonStatueRewardToCreature();
        public NetworkMessage_SetDungeonRoomParams message_setDungeonRoomParams = new NetworkMessage_SetDungeonRoomParams();
        public NetworkMessage_SetCreatureRotationAndAngularVelocity message_setCreatureRotationAndAngularVelocity = new NetworkMessage_SetCreatureRotationAndAngularVelocity();
        public NetworkMessage_SetCreatureAIState message_setCreatureAIState = new NetworkMessage_SetCreatureAIState();
        public NetworkMessage_SetCreatureBody2 message_setCreatureBody2 = new NetworkMessage_SetCreatureBody2();
        public NetworkMessage_SetCharacterClass2 message_setCharacterClass2 = new NetworkMessage_SetCharacterClass2();
        public NetworkMessage_ManageCutscene message_manageCutscene = new NetworkMessage_ManageCutscene();
        public NetworkMessage_SetWorldEvent message_setWorldEvent = new NetworkMessage_SetWorldEvent();
        public NetworkMessage_GrantBlessing message_grantBlessing = new NetworkMessage_GrantBlessing();
        public NetworkMessage_MakeBoomerangAboutFace message_makeBoomerangAboutFace = new NetworkMessage_MakeBoomerangAboutFace();
        public NetworkMessage_ShowMiniWarning message_showMiniWarning = new NetworkMessage_ShowMiniWarning();
        public NetworkMessage_SpawnPedestal message_spawnPedestal = new NetworkMessage_SpawnPedestal();
        public NetworkMessage_LevelUpCreature message_levelUpCreature = new NetworkMessage_LevelUpCreature();
        public NetworkMessage_ApplyDebuff message_applyDebuff = new NetworkMessage_ApplyDebuff();
        public NetworkMessage_MerchantTransactionFailed message_merchantTransactionFailed = new NetworkMessage_MerchantTransactionFailed();

        //Assigned @ Runtime
        [Header("Assigned @ Runtime")]
        public CreaturePrefab customCreaturePrefab;
        public DungeonRoomStruct dungeonRoomStructToLoad;
        public bool attemptingToRejoinWithSessionID;
        public bool waitingToHurryDialogue;

        //Network Setup - Assigned @ Runtime
        [Header("Network Setup - Assigned @ Runtime")]
        RelayServerStruct pendingServerStruct_relayServer;
        GameHeartbeat pendingServerStruct_gameHeartbeat;
        IServerStruct pendingServerStruct_final;

        //Pools
        [Header("Pools")]
        public List<NetworkClientStruct> availableNetworkClientStructs = new List<NetworkClientStruct>();

        //Network - StoneOfDiashan Stuff
        [Header("Network - StoneOfDiashan Stuff")]
        public NetworkStruct_StoneOfDiashan_CutsceneData stoneOfDiashan_cutsceneData;
        public byte setup_playerLimit;
		public string lastPasswordSentToRelayServer;

        //Control Function
        void InitMessages()
        {
            dict_messages.Clear();

            InitMessage(message_setPlayerName);
            InitMessage(message_createChatMessage);
            InitMessage(message_makeCreatureFaceDirection);
            InitMessage(message_makeCreatureJump);
            InitMessage(message_setCreatureAttackState);
            InitMessage(message_setCreatureMovementState);
            InitMessage(message_setShieldState);
            InitMessage(message_handshakeWithRelayServer);
            InitMessage(message_playerJoinedGame);
            InitMessage(message_playerWantsToLoadRoom);
            InitMessage(message_dealDamageToCreature);
            InitMessage(message_slayCreature);
            InitMessage(message_spawnGib);
            InitMessage(message_pickUpTemporaryItem);
            InitMessage(message_throwTemporaryItem);
            InitMessage(message_interactWithDungeonRoomObject);
            InitMessage(message_spawnCreature);
            InitMessage(message_enterWaypoint);
            InitMessage(message_setCreatureTellState);
            InitMessage(message_affectCreatureWithCreatureState);
            InitMessage(message_setGibPosition);
            InitMessage(message_makeCreatureExclaim);
            InitMessage(message_startRevivingCreature);
            InitMessage(message_healCreature);
            InitMessage(message_makeCreatureDrinkPotion);
            InitMessage(message_setSimpleItemQuantity);
            InitMessage(message_removeItemFromInventory);
            InitMessage(message_playerReconnected);
            InitMessage(message_playerDisconnected);
            InitMessage(message_performYouHaveDiedSequence);
            InitMessage(message_restartGame);
            InitMessage(message_stressTesting);
            InitMessage(message_increaseSoulsForCreature);
            InitMessage(message_setGoldForCreature);
            InitMessage(message_purchaseItemFromMerchant);
            InitMessage(message_sellItemToMerchant);
            InitMessage(message_makeCreatureEquipItem);
            InitMessage(message_setCaptain);
            InitMessage(message_giveItemToCreature);
            InitMessage(message_makeCreatureDoKatanaTeleport);
            InitMessage(message_reviveCreature);
            InitMessage(message_setCreaturePosition);
            InitMessage(message_addRewardSetToCreature);
            InitMessage(message_grantDemonStatueRewardToCreature);
            InitMessage(message_setDungeonRoomParams);
            InitMessage(message_setCreatureRotationAndAngularVelocity);
            InitMessage(message_setCreatureAIState);
            InitMessage(message_setCreatureBody2);
            InitMessage(message_setCharacterClass2);
            InitMessage(message_manageCutscene);
            InitMessage(message_setWorldEvent);
            InitMessage(message_grantBlessing);
            InitMessage(message_makeBoomerangAboutFace);
            InitMessage(message_showMiniWarning);
            InitMessage(message_spawnPedestal);
            InitMessage(message_levelUpCreature);
            InitMessage(message_applyDebuff);
            InitMessage(message_merchantTransactionFailed);
        }
        /// <summary>
        /// Dictionary.Add throws an ArgumentException if the ID is already a key, so two message
        /// instances that report the same ID make initialisation fail part way through the list.
        /// </summary>
        void InitMessage(NetworkMessage message)
        {
            dict_messages.Add(message.ID, message);
        }

        /// <summary>
        /// Example: passing a RelayServerStruct updates the relay field and the final field; a
        /// later GameHeartbeat updates the heartbeat and final fields but leaves the relay field as
        /// it was, so PendingServerStruct_RelayServer and PendingServerStruct_Final can then
        /// describe different servers. Passing null matches neither type test and sets the final
        /// field to null.
        /// </summary>
        public void SetPendingServerStruct(IServerStruct newServerStruct)
        {
            if(newServerStruct is RelayServerStruct)
            {
                pendingServerStruct_relayServer = (RelayServerStruct)newServerStruct;
            }
            else if(newServerStruct is GameHeartbeat)
            {
                pendingServerStruct_gameHeartbeat = (GameHeartbeat)newServerStruct;
            }

            pendingServerStruct_final = newServerStruct;
        }
        public RelayServerStruct PendingServerStruct_RelayServer
        {
            get { return pendingServerStruct_relayServer; }
        }
        public IServerStruct PendingServerStruct_Final
        {
            get { return pendingServerStruct_final; }
        }
        /// <summary>
        /// The version text is appended with GetString_NumbersOnly(false), so builds with different
        /// version numbers produce different keys.
        /// </summary>
        public string GenericConnectionKey
        {
            get { return "Tallowmere2_GenericConnectionKey_" + app.version.versionStruct.GetString_NumbersOnly(false); }
        }
        public string RelayServerConnectionKey
        {
            get { return "Tallowmere2_RelayServerConnectionKey_" + app.version.versionStruct.GetString_NumbersOnly(false); }
        }
        /// <summary>
        /// Global is assigned before the other steps so that anything reached later in this method
        /// can already use Network.Global; messages are registered last.
        /// </summary>
        public void OnAwake()
        {
            Global = this;

            //spawn custom creature prefab
            customCreaturePrefab = Object.Instantiate(db.playerPrefab.customCreaturePrefab, transform);
			customCreaturePrefab.SetInactiveIfNeeded();

            afkDisconnector.HardReset();

            InitMessages();
        }
        /// <summary>
        /// An unknown or unregistered ID logs an error and returns null, so callers must handle a
        /// null message.
        /// </summary>
        public NetworkMessage GetMessage(NetworkMessageID messageID)
        {
            if (dict_messages.ContainsKey(messageID))
            {
                return dict_messages[messageID];
            }

            Debug.LogError("ERROR: Network.GetMessage >> dict_messages does not contain key for messageID " + messageID);
            return null;
        }
        /// <summary>
        /// Only the two relay intentions are mapped; any other ID logs an error and returns null.
        /// </summary>
        public NetworkClientIntention GetClientIntention(NetworkClientIntentionID id)
        {
            switch(id)
            {
                case NetworkClientIntentionID.ConnectingToRelayServerAsHost: return clientIntention_connectingToRelayServerAsHost;
                case NetworkClientIntentionID.ConnectingToRelayServerAsClient: return clientIntention_connectingToRelayServerAsClient;
            }

            Debug.LogError("ERROR: GetClientIntention does not have a case for id " + id);
            return null;
        }
    }
}
