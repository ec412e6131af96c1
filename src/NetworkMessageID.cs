/*
 * Byte network message identifiers numbered by declaration order, with Null at 0 and each later
 * member one higher. The byte backing caps the set at 256 values.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum NetworkMessageID : byte
	{
		Null,

		SetPlayerName,

		CreateChatMessage,
		CreatePlayerCreature,
		MakeCreatureFaceDirection,
		MakeCreatureJump,
		SetCreatureAttackState,
		SetCreatureMovementState,

		SetShieldState,

		HandshakeWithRelayServer,
		PlayerJoinedGame,
		PlayerWantsToLoadRoom,
		ClientIsReadyToRevealRoom,

		/// <summary>
		/// Follows ClientIsReadyToRevealRoom at 12, so this is 13.
		/// </summary>
		DealDamageToCreature,
		SlayCreature,
		SpawnGib,
		PickUpTemporaryItem,
		ThrowTemporaryItem,
		InteractWithDungeonRoomObject,
		SpawnCreature,
		EnterWaypoint,
		SetCreatureTellState,
		AffectCreatureWithCreatureState,
		SetGibPosition,
		MakeCreatureExclaim,
		StartRevivingCreature,
		HealCreature,
		MakeCreatureDrinkPotion,
		SetSimpleItemQuantity,
		RemoveItemFromInventory,

		PlayerReconnected,
		PlayerDisconnected,
		PerformYouHaveDiedSequence,
		RestartGame,

		StressTesting,
		IncreaseSoulsForCreature,
		SetGoldForCreature,

		/// <summary>
		/// Follows SetGoldForCreature at 36, so this is 37.
		/// </summary>
		PurchaseItemFromMerchant,
		SellItemToMerchant,

		MakeCreatureEquipItem,
		SetCaptain,
		GiveItemToCreature,

		MakeCreatureDoKatanaTeleport,
		ReviveCreature,
		SetCreaturePosition,

		AddRewardSetToCreature,
		GrantDemonStatueRewardToCreature,

		SetDungeonRoomParams,

		SetCreatureRotationAndAngularVelocity,
		SetCreatureAIState,

		SetCreatureBody2,
		SetCharacterClass2,

		ManageCutscene,

		SetWorldEvent,
		GrantBlessing,

		SetRoomObjectNetIDToWarpTo,

		MakeBoomerangAboutFace,

		ShowMiniWarning,
		SpawnPedestal,

		LevelUpCreature,

		ApplyDebuff,
		RemoveDebuff,

		/// <summary>
		/// Last member, value 62; appending here keeps every earlier value unchanged.
		/// </summary>
		MerchantTransactionFailed,
	}
}
