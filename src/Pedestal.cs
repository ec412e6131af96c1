/*
 * Offering pedestal that shows an offering and accepts it when a creature interacts. Online, a
 * press sends a cutscene request for ActivatePedestalOffering with the pedestal's net ID. Offline,
 * DoOpeningSequence accepts the offering into the game struct, marks it accepted, hides the
 * interactable and starts that sequence. When the sequence ends, OnScriptedSequenceFinished stops
 * the smoke and hides the item and effects. RollNewPedestalStruct uses a seed factory to pick the
 * offering, curse and transform flag, and OnInstantiatedAfterReceivingStructValues builds the
 * visuals from the struct's state.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
    public class Pedestal : DungeonRoomObject
    {
        [Header("Pedestal")]
        public Interactable interactable;
        public Transform fakeObjectContainer;
        public Transform popupPoint;
        public WorldPositionLerper worldPositionerLerper;
        public Transform raisedPoint;

        [Header("Presenting")]
        public GameObject presentingContainer;
        public Scaler presentingRayScaler;
        public ParticleSystem presentingSparkles;
        public SpriteRenderer presentingGlow;
        public PedestalPresentingProfile[] presentingProfiles;

        [Header("Pedestal - Assigned @ Runtime")]
        public PedestalStruct pedestalStruct;
        public TreasureChestFakeObject currentFakeObject;
        ParticleSystem currentSmokeParticles;

        public void InstantiateWorldCurseSmokeParticles()
        {
            // The smoke is parented to the pedestal and kept in currentSmokeParticles so
            // OnScriptedSequenceFinished can stop its emission later.
            currentSmokeParticles = Instantiate<ParticleSystem>(db.offeringCurseSmokeParticles_black, transform.position, Quaternion.identity, transform);
        }

        /// <summary>
        /// Stops emission instead of deactivating, so particles already emitted can finish. Only
        /// presenting profiles whose ray object is active are touched, while the glow is hidden at
        /// once.
        /// </summary>
        public void PresentingRays_SoftHalt()
        {
            presentingSparkles.EnableEmission(false);
            presentingGlow.SetInactiveIfNeeded();
            foreach (var p in presentingProfiles)
            {
                var rays = p.rays;
                if (rays.gameObject.activeSelf)
                {
                    rays.EnableEmission(false);
                }
            }
        }

        public override void OnCreaturePressedActionToInteract(Creature creature)
        {
            if (device.IsOnline)
            {
                var player = creature.player;
                var playerStruct = player.playerStruct;
                var playerStructNetID = playerStruct.netID;
                var gameplayCutsceneID = ScriptedSequenceID.ActivatePedestalOffering;
                // The sequence byte is 0, and the cutscene ID is sent as a ushort together with
                // the pedestal struct's net ID.
                var sequenceID = (byte)0;
                var ns = new NetworkStruct_NetID_Byte_UShort_NetID(playerStructNetID, sequenceID, (ushort)gameplayCutsceneID, objectStruct.netID);
                network.message_manageCutscene.SendToServer(ns);
            }
            else
            {
                DoOpeningSequence(creature);
            }
        }

        public void OnScriptedSequenceFinished()
        {
            currentSmokeParticles.EnableEmission(false);
            DisableFakeObjectAndInteractable();
            DisablePresentingGlowsImmediately();
        }

        /// <summary>
        /// For display only
        /// </summary>
        public override void UpdatePopupUI(HUD_Singleplayer hud, Creature creature)
        {
            game.offeringPopup.SetForPedestal(this, creature);
        }

        public override Pedestal ThisPedestal => this;

        public override void DoOpeningSequence(Creature creature)
        {
            var gameStruct = game.currentGameStruct;
            // The offering is accepted and flagged on the struct before the sequence starts, so
            // OnInstantiatedAfterReceivingStructValues sees the accepted state from then on.
            gameStruct.AcceptOffering(pedestalStruct.offeringStruct);
            pedestalStruct.offeringHasBeenAccepted = true;
            interactable.SetInactiveIfNeeded();
            ScriptedSequence.StartScriptedSequence(ScriptedSequenceID.ActivatePedestalOffering, BlessingID.Null, pedestalStruct);
        }

        public override string GetInteractableActionStringForCreature(Creature creature) => GetString("Offerings_AcceptOffering");
        public override DungeonRoomObjectStruct CreateObjectStructFromReader(NetDataReader reader) => new PedestalStruct(reader);

        public void DisableFakeObjectAndInteractable()
        {
            fakeObjectContainer.SetInactiveIfNeeded();
            interactable.SetInactiveIfNeeded();
        }

        /// <summary>
        /// The offering group and profile are rerolled until the profile is either not unique or
        /// not yet accepted in this game. luckChance is capped at 10, so a value of 25 becomes 10
        /// for both luck rolls. A successful luck roll gives no curse; otherwise the game struct
        /// rolls one, and a null result also means no curse.
        /// </summary>
        public static PedestalStruct RollNewPedestalStruct(Vector2 spawnVector, DungeonRoomStruct roomStruct, SeedFactory sf, byte luckChance, GameStruct gameStruct)
        {
            var db = Database.Global;
            OfferingID offeringID;
            OfferingProfile offeringProfile;
            do
            {
                var rollableGroup = db.GetRandomOfferingGroup(sf);
                offeringProfile = rollableGroup.GetRandomOfferingProfile(sf);
                offeringID = offeringProfile.offeringID;
            }
            // Make sure we don't get any dupes.
            while (offeringProfile.isUnique && gameStruct.OfferingHasBeenAccepted(offeringID));

            if (luckChance > 10)
            {
                luckChance = 10;
            }

            CurseID curseID;
            if (sf.LuckyRoll(luckChance))
            {
                curseID = CurseID.Null;
            }
            else
            {
                var curse = gameStruct.RollRandomCurseForPedestal(sf);
                curseID = curse == null ? CurseID.Null : curse.ID;
            }

            // A transform curse needs an actual curse, at least one curse already added to the
            // game, and a successful LuckyRoll(10). A second luck roll can then cancel it.
            var isTransformCurse = curseID != CurseID.Null && gameStruct.TotalCursesAdded > 0 && sf.LuckyRoll(10);
            if (isTransformCurse && sf.LuckyRoll(luckChance))
            {
                isTransformCurse = false;
            }

            var offeringStruct = new OfferingStruct(offeringID, curseID);
            // New pedestals are reserved for no player.
            var reservedForPlayerNetID = NetID.zero;
            return new PedestalStruct(spawnVector, roomStruct, offeringStruct, reservedForPlayerNetID, isTransformCurse);
        }

        void DisablePresentingGlowsImmediately()
        {
            presentingContainer.SetInactiveIfNeeded();
        }

        /// <summary>
        /// An accepted offering only hides its item, interactable and presenting effects. Otherwise
        /// a fake object is built from the offering's profile. The prefab is made inactive first,
        /// so the copy starts inactive and is activated only after its Offering component points
        /// back to this pedestal.
        /// </summary>
        public override void OnInstantiatedAfterReceivingStructValues()
        {
            if (pedestalStruct.offeringHasBeenAccepted)
            {
                DisableFakeObjectAndInteractable();
                DisablePresentingGlowsImmediately();
            }
            else
            {
                var offeringID = pedestalStruct.offeringStruct.offeringID;
                var offeringProfile = offeringID.OfferingProfile();
                var prefab = offeringProfile.fakeObject;
                prefab.SetInactiveIfNeeded();
                currentFakeObject = Instantiate(prefab, fakeObjectContainer.position, Quaternion.identity, fakeObjectContainer);
                currentFakeObject.transform.localPosition = Vector3.zero;
                // The offering's fake object prefab must carry an Offering component.
                currentFakeObject.GetComponent<Offering>().pedestal = this;
                currentFakeObject.SetActiveIfNeeded();
                var desiredPresentingStyle = offeringProfile.pedestalPresentingStyle;
                if (desiredPresentingStyle == PedestalPresentingStyle.None)
                {
                    DisablePresentingGlowsImmediately();
                }
                else
                {
                    // Rays are shown only for profiles that match the desired style. The glow
                    // takes the matching profile's color, and if several profiles match, the last
                    // one's color is kept.
                    foreach (var p in presentingProfiles)
                    {
                        if (p.style == desiredPresentingStyle)
                        {
                            p.rays.SetActiveIfNeeded();
                            presentingGlow.color = p.glowColor;
                        }
                        else
                        {
                            p.rays.SetInactiveIfNeeded();
                        }
                    }
                }
            }
        }
    }
}
