/*
 * Runs a treasure chest's visuals and interaction as a state machine stored in
 * chestStruct.chestState, timed by chestStruct's timer. SetChestState handles every change of
 * state. It resets the shared visuals, applies the new state's sound, sparkles, interactable,
 * timer duration and enabled flag, and when TimerData is passed it imports that data and reruns
 * Update. Update animates the timed states and advances through Shaking → DelayBeforeOpening →
 * LidGoingUp → Open, and Closing → ClosedAndEmpty, as each timer finishes. Presses go through
 * OnCreaturePressedActionToInteract: online they become a server request, offline they open the
 * chest locally. A fake copy of the item rises out of the chest while the lid opens.
 */
using UnityEngine;
using LiteNetLib.Utils;
using System;

namespace Tallowmere2
{
    public class DungeonRoomObject_TreasureChest : DungeonRoomObject
    {
        [Header("Treasure Chest")]
        public Interactable interactable;
        public Transform fakeItemPointTop;
        public Transform fakeItemPointBottom;
        public Transform fakeObjectContainer;
        public Transform topContainer;
        public ParticleSystem idleSparkles;
        public Transform containerToShake;
        public SoundEffectProfile shakeSound;
        public SoundEffectProfile openingSound;
        public GameObject eliteParticleContainer;
        public Transform modifierUIPoint;
        public LocalPositionLerper_Updatable fakeObjectLevitator;

        [Header("Assigned @ Runtime")]
        public DungeonRoomObjectStruct_TreasureChest chestStruct;
        /// <summary>
        /// Null whenever no fake item is shown. The object is owned here and removed only through
        /// DestroyCurrentFakeObject.
        /// </summary>
        public TreasureChestFakeObject currentFakeObject;

        /// <summary>
        /// The lid's local y when fully open. SetChestState also uses the negated value as the
        /// resting local y of the shake container.
        /// </summary>
        const float TopYPosition = 1.0f;
        /// <summary>
        /// Durations in seconds for shaking, the pause before opening, and the lid's movement;
        /// Closing reuses OpeningDuration.
        /// </summary>
        public const float ShakingDuration = 0.45f;
        const float DelayDuration = 0.3f;
        public const float OpeningDuration = 1.2f;

        public override DungeonRoomObjectStruct CreateObjectStructFromReader(NetDataReader reader)
        {
            return new DungeonRoomObjectStruct_TreasureChest(reader);
        }
        
        public override DungeonRoomObject_TreasureChest ThisTreasureChest => this;

        public override void UpdatePopupUI(HUD_Singleplayer hud, Creature creature)
        {
            if (ShouldShowModifierUI)
            {
                hud.modifierUIForChest.PositionOntoWorldPoint(modifierUIPoint.position);
            }
        }

        public override Sprite InteractIconSprite => db.interactSprite_hand;
        /// <summary>
        /// The modifier UI is positioned only while the chest is Open; in every other state
        /// UpdatePopupUI does nothing.
        /// </summary>
        public bool ShouldShowModifierUI => chestStruct.chestState == TreasureChestState.Open;

        /// <summary>
        /// Flips the shaking container horizontally only when a collider under layer mask 256 sits
        /// two units toward negative x and none sits two units toward positive x. In every other
        /// case the scale is left as it is. Both point checks write into the game's shared collider
        /// buffer and compare only the hit counts.
        /// </summary>
        public override void FaceEastIfNeeded()
        {
            var contactFilter = new ContactFilter2D();
            contactFilter.layerMask = 256;
            contactFilter.useLayerMask = true;
            var centerPoint = (Vector2)(transform.position);
            var eastWall = centerPoint.Plus(-2f, 0f);
            var allocs = game.nonAllocColliders;
            if (Physics2D.OverlapPoint(eastWall, contactFilter, allocs) > 0)
            {
                var westWall = centerPoint.Plus(2f, 0f);
                if (Physics2D.OverlapPoint(westWall, contactFilter, allocs) == 0)
                {
                    containerToShake.localScale = new Vector3(-1, 1, 1);
                }
            }
        }

        /// <summary>
        /// Looked up from the parent net ID database on every access rather than cached, so it
        /// always reflects chestStruct.currentItemNetID as it is now.
        /// </summary>
        InventoryItemStruct ItemStruct => chestStruct.parentNetIDDatabase.GetInventoryItemStruct(chestStruct.currentItemNetID);

        /// <summary>
        /// Replaces any existing fake object. The prefab is made inactive before Instantiate, so
        /// the copy is created inactive and stays hidden until LidGoingUp or Open activates it. Its
        /// local position is zeroed so it sits at the container's origin, and the container is then
        /// moved to the bottom point.
        /// </summary>
        public void InstantiateFakeObject()
        {
            DestroyCurrentFakeObject();
            var prefab = ItemStruct.TreasureChestFakeObjectPrefab;
            prefab.SetInactiveIfNeeded();
            currentFakeObject = Instantiate(prefab, fakeItemPointBottom.position, Quaternion.identity, fakeObjectContainer);
            currentFakeObject.transform.localPosition = Vector3.zero;
            fakeObjectContainer.position = fakeItemPointBottom.position;
        }

        /// <summary>
        /// Online, a request to show sparkles becomes false unless at least one active human
        /// player's creature struct passes CanBeActivatedByCreatureStruct. Players with no creature
        /// or no creature struct are skipped. Offline, the argument is used as given, and a request
        /// to hide is never overridden.
        /// </summary>
        void EnableIdleSparkles(bool newEnabled)
        {
            if (device.IsOnline && newEnabled)
            {
                bool noPlayersCanOpenThis = true;
                foreach (var playerComponent in game.activeHumanPlayers)
                {
                    var creatureComponent = playerComponent.creature;
                    if (creatureComponent && creatureComponent.creatureStruct != null)
                    {
                        if (chestStruct.CanBeActivatedByCreatureStruct(creatureComponent.creatureStruct))
                        {
                            noPlayersCanOpenThis = false;
                            break;
                        }
                    }
                }
                if (noPlayersCanOpenThis)
                {
                    newEnabled = false;
                }
            }
            idleSparkles.SetActiveAsNeeded(newEnabled);
        }

        public override string Name
        {
            get
            {
                // Closed shows the generic chest name and Open shows the item's name; every other
                // state, such as Shaking or Closing, returns a placeholder string.
                switch (chestStruct.chestState)
                {
                    case TreasureChestState.Closed:
                        return GetString("Interactable_TreasureChest");
                    case TreasureChestState.Open:
                        return ItemStruct.Name;
                    default:
                        return "<TreasureChest.Name>";
                }
            }
        }

        public override string GetInteractableActionStringForCreature(Creature creature)
        {
            // In the Closed state an elite chest always shows the defeat-elite text, whatever the
            // reservation. Otherwise an item reserved for another player shows that player's name
            // in place of [player_name]. The transitional states fall through to the placeholder
            // below.
            switch (chestStruct.chestState)
            {
                case TreasureChestState.Closed:
                    if (chestStruct.belongsToElite)
                    {
                        return GetString("COMMON_DefeatEliteToOpen");
                    }
                    else
                    {
                        var itemStruct = chestStruct.ItemStruct;
                        if (itemStruct.IsReservedForSomeoneElse(creature.player.playerStruct))
                        {
                            var playerName = game.currentGameStruct.netIDDatabase.GetPlayerStruct(itemStruct.reservedForPlayerNetID).Name;
                            return GetString("DungeonRoomObject_ReservedForPlayerX").Replace("[player_name]", playerName);
                        }
                        return GetString("COMMON_Open");
                    }
                case TreasureChestState.Open:
                    {
                        var itemStruct = chestStruct.ItemStruct;
                        if (itemStruct.IsReservedForSomeoneElse(creature.player.playerStruct))
                        {
                            var playerName = game.currentGameStruct.netIDDatabase.GetPlayerStruct(itemStruct.reservedForPlayerNetID).Name;
                            return GetString("DungeonRoomObject_ReservedForPlayerX").Replace("[player_name]", playerName);
                        }
                        return GetString("COMMON_Take");
                    }
            }
            return "<TreasureChest.ActionString>";
        }

        public override void OnCreaturePressedActionToInteract(Creature creature)
        {
            // Pressing a closed elite chest does nothing and shows no warning. A reservation for
            // another player shows a warning and stops. Presses in the transitional states are
            // ignored.
            switch (chestStruct.chestState)
            {
                case TreasureChestState.Closed:
                    if (!chestStruct.belongsToElite)
                    {
                        if (chestStruct.ItemStruct.IsReservedForSomeoneElse(creature.player.playerStruct))
                        {
                            game.canvas_miniWarnings.ShowWarning(db.GetLanguageString("HUD_ChestReservedForSomeoneElse"));
                            return;
                        }
                        DoCreatureInteraction(creature);
                    }
                    break;
                case TreasureChestState.Open:
                    if (ItemStruct.IsReservedForSomeoneElse(creature.player.playerStruct))
                    {
                        game.canvas_miniWarnings.ShowWarning(db.GetLanguageString("HUD_ItemReservedForSomeoneElse"));
                        return;
                    }
                    DoCreatureInteraction(creature);
                    break;
            }
        }

        private void DoCreatureInteraction(Creature creature)
        {
            // Online, the chest's net ID goes into the device's waiting set before the request is
            // sent. A repeat press while the ID is still in the set returns early, so at most one
            // interaction request per chest is outstanding.
            if (device.IsOnline)
            {
                // We don't immediately go to a state. Just show the panel.
                var chestNetID = chestStruct.netID;
                var waiting = device.objectStructNetIDsWeAreWaitingFor;
                if (waiting.Contains(chestNetID))
                {
                    return;
                }
                waiting.Add(chestNetID);
                var ns = new NetworkStruct_NetID_NetID(creature.creatureStruct.netID, chestNetID);
                network.message_interactWithDungeonRoomObject.SendToServer(ns);
            }
            else
            {
                // The offline path opens the chest at once, with allowIMMFromBlessings set to
                // false.
                var allowIMMFromBlessings = false;
                chestStruct.DoOpeningSequence(creature.creatureStruct, allowIMMFromBlessings);
            }
        }

        public override bool MustBeGrounded => true;

        /// <summary>
        /// The timer lives on chestStruct, so durations set here and timer data imported in
        /// SetChestState act on the struct's own timer.
        /// </summary>
        private Timer timer => chestStruct.timer;
        /// <summary>
        /// Runs each frame only while the component is enabled. SetChestState turns it on for
        /// Shaking, DelayBeforeOpening, LidGoingUp and Closing, and turns it off for Closed, Open
        /// and ClosedAndEmpty.
        /// </summary>
        void Update()
        {
            switch (chestStruct.chestState)
            {
                case TreasureChestState.Shaking:
                    {
                        // pt is smoothed progress from 0 to 1. The horizontal range sx shrinks
                        // from 0.1 to 0, and the vertical bound sy moves from -0.9 to -1.0. At pt
                        // = 0.5, x is drawn from [-0.05, 0.05] and y from [-1, -0.95]. At pt = 1
                        // the container lands on (0, -1), the resting position SetChestState sets.
                        var pt = timer.PercentageDoneSmoothStep;
                        var sf = game.seedFactory_generic;
                        const float maxShake_x = 0.1f;
                        const float maxShake_y = 0.9f;
                        const float topShake_y = 1.0f;
                        var sx = Mathf.Lerp(maxShake_x, 0, pt);
                        var sy = Mathf.Lerp(-maxShake_y, -topShake_y, pt);
                        var rx = sf.GetRandomFloat(-sx, sx);
                        var ry = sf.GetRandomFloat(-topShake_y, sy);
                        containerToShake.localPosition = new Vector3(rx, ry, 0);
                        if (timer.IsDone)
                        {
                            SetChestState(TreasureChestState.DelayBeforeOpening, null);
                        }
                    }
                    break;
                case TreasureChestState.DelayBeforeOpening:
                    if (timer.IsDone)
                    {
                        SetChestState(TreasureChestState.LidGoingUp, null);
                    }
                    break;
                case TreasureChestState.LidGoingUp:
                    {
                        var pt = timer.PercentageDoneSmoothStep;
                        // The lid rises from 0 to TopYPosition while the fake item moves from the
                        // bottom point's local y to the top point's local y and scales from 0 to
                        // 1, all driven by the same pt.
                        topContainer.localPosition = Vector3.Lerp(Vector3.zero, new Vector3(0, TopYPosition, 0), pt);
                        if (currentFakeObject)
                        {
                            var newY = Mathf.Lerp(fakeItemPointBottom.localPosition.y, fakeItemPointTop.localPosition.y, pt);
                            fakeObjectContainer.localPosition = new Vector3(0f, newY, 0f);
                            currentFakeObject.UpdateScale(pt);
                        }
                        if (timer.IsDone)
                        {
                            SetChestState(TreasureChestState.Open, null);
                        }
                    }
                    break;
                case TreasureChestState.Closing:
                    {
                        // Closing uses the double smoothstep curve and brings the lid back down to
                        // zero over OpeningDuration.
                        var pt = timer.PercentageDoneSmoothStepDouble;
                        topContainer.localPosition = Vector3.Lerp(new Vector3(0, TopYPosition, 0), Vector3.zero, pt);
                        if (timer.IsDone)
                        {
                            SetChestState(TreasureChestState.ClosedAndEmpty, null);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Every call first stops the levitator, puts the shake container back at (0,
        /// -TopYPosition) and hides the elite particles; each state then turns on only what it
        /// needs. A Null state is treated as Closed.
        /// </summary>
        public void SetChestState(TreasureChestState newChestState, TimerData newTimerData)
        {
            fakeObjectLevitator.DisableBehaviourIfNeeded();
            containerToShake.localPosition = new Vector3(0, -TopYPosition, 0);
            chestStruct.chestState = newChestState;
            if (chestStruct.chestState == TreasureChestState.Null)
            {
                chestStruct.chestState = TreasureChestState.Closed;
            }
            eliteParticleContainer.SetInactiveIfNeeded();
            switch (chestStruct.chestState)
            {
                case TreasureChestState.Closed:
                    {
                        EnableIdleSparkles(true);
                        interactable.SetActiveIfNeeded();
                        topContainer.localPosition = Vector3.zero;
                        this.enabled = false;
                        if (currentFakeObject)
                        {
                            fakeObjectContainer.position = fakeItemPointBottom.position;
                            currentFakeObject.UpdateScale(0f);
                        }
                        if (chestStruct.belongsToElite)
                        {
                            eliteParticleContainer.SetActive(true);
                        }
                    }
                    break;
                case TreasureChestState.Shaking:
                    this.EnableIdleSparkles(true);
                    interactable.SetInactiveIfNeeded();
                    // The timed states set their duration and then call Update, so the first
                    // animation frame is applied at once instead of one frame later.
                    timer.SetNewDuration(ShakingDuration);
                    // The shake and opening sounds play only when no timer data is passed, that
                    // is, only when the transition starts here rather than from imported timer
                    // state.
                    if (newTimerData == null)
                    {
                        shakeSound.PlaySoundEffect();
                    }
                    if (currentFakeObject)
                    {
                        currentFakeObject.UpdateScale(0);
                    }
                    this.enabled = true;
                    Update();
                    break;
                case TreasureChestState.DelayBeforeOpening:
                    if (currentFakeObject)
                    {
                        currentFakeObject.UpdateScale(0);
                    }
                    timer.SetNewDuration(DelayDuration);
                    this.enabled = true;
                    Update();
                    break;
                case TreasureChestState.LidGoingUp:
                    if (newTimerData == null)
                    {
                        openingSound.PlaySoundEffect();
                    }
                    EnableIdleSparkles(true);
                    interactable.SetInactiveIfNeeded();
                    timer.SetNewDuration(OpeningDuration);
                    foreach (var playerComponent in game.activeHumanPlayers)
                    {
                        // Each active human player gets a gradual vibration that lasts as long as
                        // the lid's movement.
                        playerComponent.AddVibration_DoorOpeningGradual(OpeningDuration);
                    }
                    this.enabled = true;
                    Update();
                    if (currentFakeObject)
                    {
                        currentFakeObject.SetActiveIfNeeded();
                    }
                    break;
                case TreasureChestState.Open:
                    EnableIdleSparkles(true);
                    topContainer.localPosition = new Vector3(0, TopYPosition, 0);
                    // Without a fake item there is nothing to take, so the open chest stays
                    // non-interactable.
                    if (currentFakeObject)
                    {
                        fakeObjectContainer.position = fakeItemPointTop.position;
                        currentFakeObject.UpdateScale(1);
                        currentFakeObject.SetActiveIfNeeded();
                        interactable.SetActiveIfNeeded();
                        fakeObjectLevitator.RestartLevitator();
                    }
                    else
                    {
                        interactable.SetInactiveIfNeeded();
                    }
                    this.enabled = false;
                    break;
                case TreasureChestState.Closing:
                    this.EnableIdleSparkles(false);
                    interactable.SetInactiveIfNeeded();
                    DestroyCurrentFakeObject();
                    timer.SetNewDuration(OpeningDuration);
                    Update();
                    this.enabled = true;
                    break;
                case TreasureChestState.ClosedAndEmpty:
                    this.EnableIdleSparkles(false);
                    interactable.SetInactiveIfNeeded();
                    topContainer.localPosition = Vector3.zero;
                    this.enabled = false;
                    break;
            }
            // After imported timer data, Update runs again so the animation jumps to the imported
            // progress. If that timer is already done, Update moves on through SetChestState to
            // the next state.
            if (newTimerData != null)
            {
                timer.ImportTimerData(newTimerData);
                Update();
            }
        }

        /// <summary>
        /// Clears the reference after destroying the object so later checks see no fake item.
        /// Calling it when there is no fake object does nothing.
        /// </summary>
        private void DestroyCurrentFakeObject()
        {
            if (currentFakeObject)
            {
                Destroy(currentFakeObject.gameObject);
                currentFakeObject = null;
            }
        }
    }
}
