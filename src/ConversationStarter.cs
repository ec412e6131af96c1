/*
 * Turns a creature's interact press into a spoken conversation. The interacting creature is
 * flipped to face the speaker. A Conversation is then filled with localized string IDs, chosen
 * first by the speaker's conversation ID and, when that is Null, by its body ID together with save
 * progress: the home-room ritual event, kittens rescued and highest room reached. Some branches
 * also attach an action to run at the end. Input is then blocked, and either a restrictive
 * conversation game state is pushed or this component is enabled so that Update can fade the
 * bubble once the tracked creature leaves the collider's radius.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Tallowmere2
{
public class ConversationStarter : InteractableObject
{
    [Header("Conversation Starter")]
	public CreatureBody creatureBody;
    /// <summary>
    /// Its radius, scaled by the transform's x scale, sets how far the tracked creature may move
    /// before Update closes the bubble.
    /// </summary>
    public CircleCollider2D circleCollider;

    /// <summary>
    /// Update compares each overlapping creature against this field and sets it to null once that
    /// creature is no longer among them.
    /// </summary>
    [Header("Assigned @ Runtime")]
    public Creature creatureThatStartedConversation;

    /// <summary>
    /// Fills the [name] placeholder of the localized talk prompt with the speaker body's Name; the
    /// creature argument is not used.
    /// </summary>
    public override string GetInteractableActionStringForCreature(Creature creature)
    {
        return GetString("COMMON_TalkToName").Replace("[name]", creatureBody.Name);
    }
    public override Sprite InteractIconSprite
    {
        get
        {
            return db.interactSprite_talk;
        }
    }
    /// <summary>
    /// Read from the current game struct on every access, so each branch sees progress as it stands
    /// at the moment of interaction.
    /// </summary>
    bool HomeRoomRitualHasHappened
    {
        get
        {
            return game.currentGameStruct.GetWorldEvent(WorldEventID.HomeRoomRitual).hasHappened;
        }
    }
    /// <summary>
    /// A byte, so the LadyTallowmere switch below can match exact counts 0 through 8 and send every
    /// count from 9 to 255 to its default.
    /// </summary>
    byte TotalKittensRescued
    {
        get
        {
            return game.currentGameStruct.TotalKittensRescued;
        }
    }
    /// <summary>
    /// Zero selects the first dialogue set in both the LadyTallowmere and Merchant branches.
    /// </summary>
    ushort HighestRoomNumberReached
    {
        get
        {
            return game.currentGameStruct.HighestRoomNumberReached;
        }
    }
    /// <summary>
    /// Returns before any sound, flip or input change when the speaker already has a speech bubble,
    /// so a second press cannot stack conversations.
    /// </summary>
    public override void OnCreaturePressedActionToInteract(Creature creatureThatStartedInteraction)
    {
        VoiceBox voiceBox = creatureBody.voiceBox;
        if (voiceBox.speechBubble)
        {
            // There's already a speech bubble, abort
            return;
        }

        // Play MrBigguns meow sound
        // We do it here and not in the voicebox or conversation because it will get spammed on screens with 4 players or a lot of performing conversations
        if (creatureBody.id == CreatureBodyID.MrBigguns)
        {
            db.mrBiggunsSounds_meow.PlayRandomSoundEffect();
        }

        // Flip
        creatureThatStartedInteraction.body.FlipTowardsPositionX(creatureBody.centerPoint.position.x);

        // Create
        Conversation conversation = new Conversation();
        // No branch below changes this flag, and after the switch it decides whether a restrictive
        // game state is pushed or Update starts tracking range.
        conversation.restrictInput = true;
        // Declared once outside the switch because all switch sections share one scope in C#, and
        // three DemoEnd cases assign it.
        int totalKittens;
        // A non-Null conversation ID selects scripted dialogue; Null falls back to dialogue chosen
        // by body below.
        switch (creatureBody.creature.creatureStruct.conversationID)
        {
            case ConversationID.Null:
                switch (creatureBody.id)
                {
                    // These bodies add no sentences, so the bubble is still created, with an empty
                    // conversation and no end action.
                    case CreatureBodyID.Boss_Raven:
                    case CreatureBodyID.Guard:
                        break;
                    case CreatureBodyID.MrBigguns:
                        // One sentence either way: A1 after the ritual event, B1 before it.
                        if (HomeRoomRitualHasHappened == true)
                        {
                            conversation.AddStringID("Convo_MrBigguns_A1");
                        }
                        else
                        {
                            conversation.AddStringID("Convo_MrBigguns_B1");
                        }
                        break;
                    case CreatureBodyID.OldManMazaar:
                        conversation.AddStringID("Convo_OldMan_A1");
                        conversation.AddStringID("Convo_OldMan_A2");
                        conversation.AddStringID("Convo_OldMan_A3");
                        break;
                    case CreatureBodyID.LadyTallowmere:
                        bool foundPlayerWithMissingStats = false;
                        // Checks every player struct in the initiator's net ID database and stops
                        // at the first whose creature is missing health.
                        foreach (KeyValuePair<NetID,PlayerStruct> keyValuePair in creatureThatStartedInteraction.creatureStruct.parentNetIDDatabase.playerStructs)
                        {
                            if (keyValuePair.Value.CreatureStruct.IsMissingHealth)
                            {
                                foundPlayerWithMissingStats = true;
                                break;
                            }
                        }
                        // Any hurt player selects the healing branch whatever the ritual or kitten
                        // state: A lines if HighestRoomNumberReached is 0, B lines otherwise,
                        // followed by a heal-all end action.
                        if (foundPlayerWithMissingStats)
                        {
                            if (HighestRoomNumberReached == 0)
                            {
                                conversation.AddStringID("Convo_LadyT_A1");
                                conversation.AddStringID("Convo_LadyT_A2");
                                conversation.AddStringID("Convo_LadyT_A3");
                            }
                            else
                            {
                                conversation.AddStringID("Convo_LadyT_B1");
                                conversation.AddStringID("Convo_LadyT_B2");
                            }
                            bool showFancyHealingEffects = true;
                            // Stored as the conversation's end action rather than run now, with
                            // the fancy effects flag set to true.
                            conversation.actionOnEnd = new Action_HealAllPlayerCreatures (creatureThatStartedInteraction, showFancyHealingEffects);
                        }
                        else
                        {
                            // When nobody is hurt and the highest room is 0, C lines are used
                            // after the ritual event and D lines before it.
                            if (HighestRoomNumberReached == 0)
                            {
                                if (HomeRoomRitualHasHappened)
                                {
                                    conversation.AddStringID("Convo_LadyT_C1");
                                    conversation.AddStringID("Convo_LadyT_C2");
                                }
                                else
                                {
                                    conversation.AddStringID("Convo_LadyT_D1");
                                    conversation.AddStringID("Convo_LadyT_D2");
                                    conversation.AddStringID("Convo_LadyT_D3");
                                    conversation.AddStringID("Convo_LadyT_D4");
                                }
                            }
                            else
                            {
                                // Each exact kitten count has its own set: 3 kittens gives H1 and
                                // H2, while 0 gives E1 to E3.
                                switch (TotalKittensRescued)
                                {
                                    case 0:
                                        conversation.AddStringID("Convo_LadyT_E1");
                                        conversation.AddStringID("Convo_LadyT_E2");
                                        conversation.AddStringID("Convo_LadyT_E3");
                                        break;
                                    case 1:
                                        conversation.AddStringID("Convo_LadyT_F1");
                                        conversation.AddStringID("Convo_LadyT_F2");
                                        conversation.AddStringID("Convo_LadyT_F3");
                                        break;
                                    case 2:
                                        conversation.AddStringID("Convo_LadyT_G1");
                                        conversation.AddStringID("Convo_LadyT_G2");
                                        conversation.AddStringID("Convo_LadyT_G3");
                                        break;
                                    case 3:
                                        conversation.AddStringID("Convo_LadyT_H1");
                                        conversation.AddStringID("Convo_LadyT_H2");
                                        break;
                                    case 4:
                                        conversation.AddStringID("Convo_LadyT_I1");
                                        conversation.AddStringID("Convo_LadyT_I2");
                                        conversation.AddStringID("Convo_LadyT_I3");
                                        break;
                                    case 5:
                                        conversation.AddStringID("Convo_LadyT_J1");
                                        conversation.AddStringID("Convo_LadyT_J2");
                                        break;
                                    case 6:
                                        conversation.AddStringID("Convo_LadyT_K1");
                                        conversation.AddStringID("Convo_LadyT_K2");
                                        conversation.AddStringID("Convo_LadyT_K3");
                                        break;
                                    case 7:
                                        conversation.AddStringID("Convo_LadyT_L1");
                                        conversation.AddStringID("Convo_LadyT_L2");
                                        conversation.AddStringID("Convo_LadyT_L3");
                                        break;
                                    case 8:
                                        conversation.AddStringID("Convo_LadyT_M1");
                                        conversation.AddStringID("Convo_LadyT_M2");
                                        conversation.AddStringID("Convo_LadyT_M3");
                                        break;
                                    // Nine or more kittens, up to the byte maximum of 255, all
                                    // share the N set.
                                    default:
                                        conversation.AddStringID("Convo_LadyT_N1");
                                        conversation.AddStringID("Convo_LadyT_N2");
                                        conversation.AddStringID("Convo_LadyT_N3");
                                        conversation.AddStringID("Convo_LadyT_N4");
                                        break;
                                }
                            }
                        }
                        break;
                    case CreatureBodyID.Merchant:
                        // Both ritual branches end with the same merchant menu action, built for
                        // the initiator and this speaker's creature.
                        if (HomeRoomRitualHasHappened == true)
                        {
                            // Copied to a local so the property is read once for the whole
                            // threshold chain.
                            ushort highestRoomNumberReached = HighestRoomNumberReached;
                            // Bands are five rooms wide and include their upper bound. Room 5
                            // gives B. Room 12 fails the 5 and 10 checks and gives D1 alone. Any
                            // room above 60 gives N1 to N3.
                            if (highestRoomNumberReached == 0)
                            {
                                conversation.AddStringID("Convo_Merchant_A1");
                                conversation.AddStringID("Convo_Merchant_A2");
                            }
                            else if (highestRoomNumberReached <= 5)
                            {
                                conversation.AddStringID("Convo_Merchant_B1");
                                conversation.AddStringID("Convo_Merchant_B2");
                            }
                            else if (highestRoomNumberReached <= 10)
                            {
                                conversation.AddStringID("Convo_Merchant_C1");
                                conversation.AddStringID("Convo_Merchant_C2");
                            }
                            else if (highestRoomNumberReached <= 15)
                            {
                                conversation.AddStringID("Convo_Merchant_D1");
                            }
                            else if (highestRoomNumberReached <= 20)
                            {
                                conversation.AddStringID("Convo_Merchant_E1");
                                conversation.AddStringID("Convo_Merchant_E2");
                            }
                            else if (highestRoomNumberReached <= 25)
                            {
                                conversation.AddStringID("Convo_Merchant_F1");
                                conversation.AddStringID("Convo_Merchant_F2");
                            }
                            else if (highestRoomNumberReached <= 30)
                            {
                                conversation.AddStringID("Convo_Merchant_G1");
                                conversation.AddStringID("Convo_Merchant_G2");
                            }
                            else if (highestRoomNumberReached <= 35)
                            {
                                conversation.AddStringID("Convo_Merchant_H1");
                                conversation.AddStringID("Convo_Merchant_H2");
                            }
                            else if (highestRoomNumberReached <= 40)
                            {
                                conversation.AddStringID("Convo_Merchant_I1");
                            }
                            else if (highestRoomNumberReached <= 45)
                            {
                                conversation.AddStringID("Convo_Merchant_J1");
                                conversation.AddStringID("Convo_Merchant_J2");
                                conversation.AddStringID("Convo_Merchant_J3");
                            }
                            else if (highestRoomNumberReached <= 50)
                            {
                                conversation.AddStringID("Convo_Merchant_K1");
                                conversation.AddStringID("Convo_Merchant_K2");
                            }
                            else if (highestRoomNumberReached <= 55)
                            {
                                conversation.AddStringID("Convo_Merchant_L1");
                                conversation.AddStringID("Convo_Merchant_L2");
                            }
                            else if (highestRoomNumberReached <= 60)
                            {
                                conversation.AddStringID("Convo_Merchant_M1");
                                conversation.AddStringID("Convo_Merchant_M2");
                            }
                            else
                            {
                                conversation.AddStringID("Convo_Merchant_N1");
                                conversation.AddStringID("Convo_Merchant_N2");
                                conversation.AddStringID("Convo_Merchant_N3");
                            }
                        }
                        else
                        {
                            conversation.AddStringID("Convo_Merchant_O1");
                            conversation.AddStringID("Convo_Merchant_O2");
                            conversation.AddStringID("Convo_Merchant_O3");
                            conversation.AddStringID("Convo_Merchant_O4");
                        }
                        // Add action
                        conversation.actionOnEnd = new Action_ShowMerchantMenu(creatureThatStartedInteraction, creatureBody.creature);
                        break;
                    case CreatureBodyID.Punisher:
                        // Dialogue only, with no end action: A when no kittens are rescued, B when
                        // at least one is, and C before the ritual event.
                        if (HomeRoomRitualHasHappened)
                        {
                            if (TotalKittensRescued == 0)
                            {
                                conversation.AddStringID("Convo_Punisher_A1");
                                conversation.AddStringID("Convo_Punisher_A2");
                                conversation.AddStringID("Convo_Punisher_A3");
                            }
                            else
                            {
                                conversation.AddStringID("Convo_Punisher_B1");
                                conversation.AddStringID("Convo_Punisher_B2");
                                conversation.AddStringID("Convo_Punisher_B3");
                            }
                        }
                        else
                        {
                            conversation.AddStringID("Convo_Punisher_C1");
                            conversation.AddStringID("Convo_Punisher_C2");
                            conversation.AddStringID("Convo_Punisher_C3");
                            conversation.AddStringID("Convo_Punisher_C4");
                        }
                        break;
                    case CreatureBodyID.Blacksmith_Matthias:
                        // Same ritual and kitten split as the Punisher case, but both branches are
                        // followed by the blacksmith menu for the initiator's player.
                        if (HomeRoomRitualHasHappened)
                        {
                            if (TotalKittensRescued == 0)
                            {
                                conversation.AddStringID("Convo_BlacksmithMatthias_A1");
                                conversation.AddStringID("Convo_BlacksmithMatthias_A2");
                                conversation.AddStringID("Convo_BlacksmithMatthias_A3");
                            }
                            else
                            {
                                conversation.AddStringID("Convo_BlacksmithMatthias_B1");
                                conversation.AddStringID("Convo_BlacksmithMatthias_B2");
                                conversation.AddStringID("Convo_BlacksmithMatthias_B3");
                                conversation.AddStringID("Convo_BlacksmithMatthias_B4");
                            }
                        }
                        else
                        {
                            conversation.AddStringID("Convo_BlacksmithMatthias_C1");
                            conversation.AddStringID("Convo_BlacksmithMatthias_C2");
                            conversation.AddStringID("Convo_BlacksmithMatthias_C3");
                        }
                        // Add action
                        conversation.actionOnEnd = new Action_ShowBlacksmithMenu(creatureThatStartedInteraction.player);
                        break;
                    // An unhandled body ID is logged with this GameObject as context, and the
                    // empty conversation is still shown.
                    default:
                        Debug.LogError("ERROR: ConversationStarter does not have a case for creatureBody.id " + creatureBody.id, gameObject);
                        break;
                }
                break;
            // A fixed four-sentence script that does not depend on body or progress.
            case ConversationID.HomeGuard_HowToUseShield:
                conversation.AddStringID("Convo_Guard_A1");
                conversation.AddStringID("Convo_Guard_A2");
                conversation.AddStringID("Convo_Guard_A3");
                conversation.AddStringID("Convo_Guard_A4");
                break;
            case ConversationID.DemoEnd_LadyTallowmere:
                // FindGameObjectsWithTag returns only active objects, so this counts active tagged
                // kittens in the scene: 7 or more gives A, 1 to 6 gives B, and 0 gives C.
                totalKittens = GameObject.FindGameObjectsWithTag("Kitten_DemoEnd").Length;
                if (totalKittens >= 7)
                {
                    conversation.AddStringID("Convo_DemoEnd_LadyT_A1");
                    conversation.AddStringID("Convo_DemoEnd_LadyT_A2");
                    conversation.AddStringID("Convo_DemoEnd_LadyT_A3");
                    conversation.AddStringID("Convo_DemoEnd_LadyT_A4");
                    conversation.AddStringID("Convo_DemoEnd_LadyT_A5");
                }
                else if (totalKittens > 0)
                {
                    conversation.AddStringID("Convo_DemoEnd_LadyT_B1");
                    conversation.AddStringID("Convo_DemoEnd_LadyT_B2");
                    conversation.AddStringID("Convo_DemoEnd_LadyT_B3");
                    conversation.AddStringID("Convo_DemoEnd_LadyT_B4");
                    conversation.AddStringID("Convo_DemoEnd_LadyT_B5");
                }
                else
                {
                    conversation.AddStringID("Convo_DemoEnd_LadyT_C1");
                    conversation.AddStringID("Convo_DemoEnd_LadyT_C2");
                    conversation.AddStringID("Convo_DemoEnd_LadyT_C3");
                    conversation.AddStringID("Convo_DemoEnd_LadyT_C4");
                    conversation.AddStringID("Convo_DemoEnd_LadyT_C5");
                }
                // Set after every kitten branch, so each variant ends with the departure action.
                conversation.actionOnEnd = new Action_DemoEnd_MakeLadyTDepart();
                break;
            case ConversationID.DemoEnd_Cultist01:
                // Once the LadyTHasDeparted world event has happened, D lines are used and break
                // leaves the switch early, skipping the kitten count; this case never sets an end
                // action.
                if (game.currentGameStruct.GetWorldEvent(WorldEventID.DemoEnd_LadyTHasDeparted).hasHappened == true)
                {
                    // Lady T already left
                    conversation.AddStringID("Convo_DemoEnd_Cultist01_D1");
                    conversation.AddStringID("Convo_DemoEnd_Cultist01_D2");
                    break;
                }
                // Thresholds differ from the other DemoEnd cases: 7 or more gives A1 and A2, 4 to
                // 6 gives B1, and 0 to 3 gives C1.
                totalKittens = GameObject.FindGameObjectsWithTag("Kitten_DemoEnd").Length;
                if (totalKittens >= 7)
                {
                    conversation.AddStringID("Convo_DemoEnd_Cultist01_A1");
                    conversation.AddStringID("Convo_DemoEnd_Cultist01_A2");
                }
                else if (totalKittens >= 4)
                {
                    conversation.AddStringID("Convo_DemoEnd_Cultist01_B1");
                }
                else if (totalKittens >= 0)
                {
                    conversation.AddStringID("Convo_DemoEnd_Cultist01_C1");
                }
                break;
            case ConversationID.DemoEnd_Cultist02:
                totalKittens = GameObject.FindGameObjectsWithTag("Kitten_DemoEnd").Length;
                // 7 or more kittens gives A1, 1 to 6 gives B1 and B2, and none gives C1 and C2.
                if (totalKittens >= 7)
                {
                    conversation.AddStringID("Convo_DemoEnd_Cultist02_A1");
                }
                else if (totalKittens >= 1)
                {
                    conversation.AddStringID("Convo_DemoEnd_Cultist02_B1");
                    conversation.AddStringID("Convo_DemoEnd_Cultist02_B2");
                }
                else
                {
                    conversation.AddStringID("Convo_DemoEnd_Cultist02_C1");
                    conversation.AddStringID("Convo_DemoEnd_Cultist02_C2");
                }
                break;
            case ConversationID.DemoEnd_Guard01:
                conversation.AddStringID("Convo_DemoEnd_Guard01_A1");
                conversation.AddStringID("Convo_DemoEnd_Guard01_A2");
                conversation.AddStringID("Convo_DemoEnd_Guard01_A3");
                conversation.AddStringID("Convo_DemoEnd_Guard01_A4");
                conversation.AddStringID("Convo_DemoEnd_Guard01_A5");
                break;
            // No need to add lines here
            case ConversationID.Sewers_Cultist_RoomSegment1:
            case ConversationID.HydraIsInRoom10:
            case ConversationID.Wisp:
                break;
            // Unknown conversation IDs are logged, and the conversation continues with no
            // sentences.
            default:
                Debug.LogError("ERROR: ConversationStarter does not have a case for ConversationID " + creatureBody.creature.creatureStruct.conversationID, gameObject);
                break;
        }

        // Input is blocked on both paths below, before the bubble is created.
        game.inputPreventer.PreventInput();

        if (conversation.restrictInput == true)
        {
            // Add game state
            GameState_PerformingConversation_Restrictive gameState = db2.gameState_performingConversation_restrictive;
            // Pushes the restrictive conversation state held by db2 onto the state stack, then
            // records the initiator on it.
            gameState.AddToStack();

            // Set
            gameState.creatureThatStartedConversation = creatureThatStartedInteraction;
        }
        else
        {
            // Enabling the component lets Unity call Update each frame, which watches for the
            // tracked creature leaving range.
            enabled = true;
        }

        // Show speech bubble
        voiceBox.CreateSpeechBubble(conversation, voiceBox.colorProfile);
    }
    /// <summary>
    /// Each frame while enabled, looks for the tracked creature among overlapping creature
    /// colliders and ends the conversation once it is absent.
    /// </summary>
    void Update()
    {
    	// World radius is the collider's local radius times the x of lossyScale, so a radius of 2
    	// under a scale of 1.5 checks 3 units.
    	float radius = circleCollider.radius * transform.lossyScale.x;
    	Collider2D[] colliders = game.nonAllocColliders;
    	// Overlaps go into a shared buffer; only the first totalColliders entries belong to this
    	// call.
    	int totalColliders = Physics2D.OverlapCircleNonAlloc(circleCollider.transform.position, radius, colliders, (int)LayerMaskIndex.Creature);

    	bool foundMatch = false;
    	for (int i = 0; i < totalColliders; i++)
    	{
    		// Each hit is mapped through its CreatureCollider to its owning creature; the first
    		// match ends the scan.
    		if (colliders[i].GetComponent<CreatureCollider>().creatureBody.creature == creatureThatStartedConversation)
    		{
    			foundMatch = true;
    			break;
    		}
    	}

    	// With no match, the bubble fades if there is one, the reference is cleared, and the
    	// component disables itself, stopping these checks until it is enabled again.
    	if (foundMatch == false)
    	{
    		creatureBody.voiceBox.speechBubble?.FadeOut();
    		creatureThatStartedConversation = null;
    		enabled = false;
    	}
    }
}
}
