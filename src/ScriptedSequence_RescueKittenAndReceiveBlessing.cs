/*
 * Runs the cutscene that plays when the locked-area kitten is rescued, as a phase machine driven
 * from Update. OnStart looks up the blessing, enters cutscene state with black bars, finds the
 * kitten by tag, resets the step and enables the component so Update begins. In each phase, setup
 * runs once on the frame step.ShouldStartNow is true, and later frames wait for the player to
 * dismiss the dialogue or for a timer before calling step.Finish(). The camera first frames the
 * kitten and the nearest player. Dialogue then runs through the pre-receive lines, the blessing
 * grant and the post-receive lines, after which the kitten floats, shakes and warps away.
 * GrantBlessing is called both in the activation phase and again in
 * _OnCutsceneFinishedFadingToBlack.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

namespace Tallowmere2
{
    public class ScriptedSequence_RescueKittenAndReceiveBlessing : ScriptedSequence
    {
        [Header("Rescue Kitten And Receive Blessing")]
        private                 Blessing                                blessing;
        /// <summary>
        /// Holds the sentence list for the current dialogue phase; it is replaced when each pre- or
        /// post-receive phase starts, and sentenceIndex points into it.
        /// </summary>
        private   List<string>                                          localisedStrings                    = new List<string>();

        [Header("Sounds")]
        public                  SoundEffectProfile                      sound_01_cameraZoomIn;
        public                  SoundEffectProfile                      sound_02_blessingReceived;
        public                  SoundEffectProfile                      sound_02_blessingReceived_aura;
        public                  SoundEffectProfile                      sound_03_kittenRising;
        public                  SoundEffectProfile                      sound_05_kittenWarping;

        [Header("Assigned @ Runtime")]
        public                 Creature                                kittenCreature;
        /// <summary>
        /// Filled only by SetKittenSpinnerReference, which adds one disabled spinner per call.
        /// </summary>
        public  List<HomeRoomKittenSpinner>                             kittenSpinners                      = new List<HomeRoomKittenSpinner>();
        /// <summary>
        /// Shared by the floating, shaking and porting phases; each phase sets a new duration when
        /// it starts, so only one of them uses it at a time.
        /// </summary>
        public                 Timer                                   timer                               = new Timer();
        public                 Timer                                   timer2                              = new Timer();
        private               Vector2                                  spawnPosition;
        private                int                                     sentenceIndex;

        /// <summary>
        /// Values compared against step.phase in Update's switch; a phase with no matching case
        /// does nothing.
        /// </summary>
        private const          ushort Phase_SayingYouRescuedAKitten         = 0;
        private const          ushort Phase_SayingPreReceivedMessages       = 1;
        private const          ushort Phase_SayingBlessingActivated         = 2;
        private const          ushort Phase_SayingPostReceivedMessages      = 3;
        private const          ushort Phase_KittenFloatingUp                = 4;
        private const          ushort Phase_KittenShaking                   = 5;
        private const          ushort Phase_KittenPortingHome               = 6;
        /// <summary>
        /// A is the kitten body's position when floating starts, and B is 0.5 units above it; the
        /// shaking phase holds the body at B, and the porting phase measures the flare height from
        /// B.
        /// </summary>
        private                Vector2 kittenBodyPositionA;
        private                Vector2 kittenBodyPositionB;
        public   override string NameForInteractable { get { return GetString("Blessing_RescueKitten"); } }

        
        /// <summary>
        /// Finds the object with the given tag, adds a disabled HomeRoomKittenSpinner to its
        /// creature body and stores it. Throws if no object has the tag or if that object lacks a
        /// Creature.
        /// </summary>
        private void SetKittenSpinnerReference(string tag)
        {
            var body = GameObject.FindWithTag(tag).GetComponent<Creature>().body;
            var spinner = body.gameObject.AddComponent<HomeRoomKittenSpinner>();
            spinner.creatureBody = body;
            spinner.enabled = false;
            kittenSpinners.Add(spinner);
        }

        public override void OnStart(Vector2 triggerWorldPoint, BlessingID newBlessingID, PedestalStruct pedestalStruct)
        {
            // Basic setup
            blessing = db.GetBlessing(newBlessingID);
            // Cutscene state and black bars are set up before the kitten lookup below.
            db.gameState_showingCutscene.AddToStack();
            game.cutscene.ShowBlackBars();

            // Find kitten.
            kittenCreature = GameObject.FindWithTag("LockedAreaKitten").GetComponent<Creature>();

            // Paramsetup
            step = new ScriptedSequenceStep();
            // Enabling the component starts Update, which dereferences kittenCreature every frame,
            // so the tag lookup above must have found the kitten.
            enabled = true;
        }
        /// <summary>
        /// Walks tag, then Creature, then body, stopping at the first missing link, and starts the
        /// sequence through the kitten's own interactable. If any link is missing, it only logs a
        /// warning.
        /// </summary>
        public override void OnPrefabReceivedMessageToStart(NetID dungeonRoomObjectNetID)
        {
            var blobThing = GameObject.FindWithTag("LockedAreaKitten");
            if (blobThing)
            {
                var blobThing_2 = blobThing.GetComponent<Creature>();
                if (blobThing_2)
                {
                    var blobThing_3 = blobThing_2.body;
                    if (blobThing_3)
                    {
                        blobThing_3.kittenBlessingInteractable.interactableObject.ExecuteInteraction();
                        return;
                    }
                }
            }
            Debug.LogWarning("WARNING: Failed to carry out ScriptedSequence_RescueKittenAndReceiveBlessing.OnPrefabReceivedMessageToStart");
        }
        private void Update()
        {
            Cutscene        cutscene                    = game.cutscene;
            DialogueBox     dialogueBox                 = cutscene.dialogueBox;
            CreatureBody    kittenCreatureBody          = kittenCreature.body;

            switch (step.phase)
            {
                case Phase_SayingYouRescuedAKitten:
                    {
                        if (step.ShouldStartNow)
                        {
                            float zoomDuration = 1.8f;

                            // Find Nearest Player To Kitten.
                            float nearestPlayerDistance = 90_000.0f;
                            // 90,000 acts as the starting best distance, so a player farther away
                            // than that is never picked. If no player has a live creature, the
                            // position stays at zero and the camera aims halfway between the world
                            // origin and the kitten.
                            Vector2 nearestPlayerPosition = Vector2.zero;
                            Vector2 kittenBodyPosition = kittenCreatureBody.centerPoint.position;
                            foreach (var kvp in game.currentGameStruct.netIDDatabase.playerStructs)
                            {
                                var playerStruct = kvp.Value;
                                var currentCreatureStruct = playerStruct.CreatureStruct;
                                // Players without a creature struct or a live creature are
                                // skipped.
                                if (currentCreatureStruct != null && currentCreatureStruct.creature)
                                {
                                    var playerPosition = currentCreatureStruct.creature.body.centerPoint.position;
                                    var distanceFromKitten = Vector2.Distance(playerPosition, kittenBodyPosition);
                                    if (distanceFromKitten < nearestPlayerDistance)
                                    {
                                        nearestPlayerDistance = distanceFromKitten;
                                        nearestPlayerPosition = playerPosition;
                                    }
                                }
                            }

                            // Reveal Kitten To Camera.
                            var middleOfTheTwoPoints = Vector2.Lerp(nearestPlayerPosition, kittenBodyPosition, 0.5f);
                            // A lerp at 0.5 gives the midpoint; for example, a player at (0,0) and
                            // the kitten at (4,2) put the camera target at (2,1).
                            cutscene.LerpCamera(middleOfTheTwoPoints, zoomDuration, SmoothStepType.Single);
                            dialogueBox.ShowDialogue(GetString("Cutscene_YouRescuedAKitten"));
                            sound_01_cameraZoomIn.PlaySoundEffect();
                            // Music fades out over 2 seconds here and fades back in over 2 seconds
                            // in _OnCutsceneFinishedFadingToBlack.
                            game.musicPlayer.audioSourceFader.FadeOut(2.0f);
                        }
                        else if (dialogueBox.IsDoneAndUserWantsToProceed)
                        {
                            step.Finish();
                        }
                    }
                    break;
                case Phase_SayingPreReceivedMessages:
                    {
                        if (step.ShouldStartNow)
                        {
                            // Index 0 is shown with no count check, so the pre-receive list needs
                            // at least one sentence.
                            localisedStrings = blessing.LocalisedStringsForBlessingReceivedCutsceneSentences_PreReceive;
                            sentenceIndex = 0;
                            dialogueBox.ShowDialogue(localisedStrings[sentenceIndex]);
                        }
                        else if (dialogueBox.IsDoneAndUserWantsToProceed)
                        {
                            // Each confirmed line shows the next one; after the last one is
                            // confirmed, the phase ends. For example, with three sentences the
                            // phase finishes on the third confirmation.
                            if (sentenceIndex == localisedStrings.Count - 1)
                            {
                                step.Finish();
                            }
                            else
                            {
                                ++sentenceIndex;
                                dialogueBox.ShowDialogue(localisedStrings[sentenceIndex]);
                            } 
                        }
                    }
                    break;
                case Phase_SayingBlessingActivated:
                    {
                        // The blessing is granted on the same frame its title first appears,
                        // before the dialogue is shown.
                        if (step.ShouldStartNow)
                        {
                            // Grant Blessing.
                            GrantBlessing();

                            // Show Blessing Cutscene.
                            string title = New.StringBuilder(GetString("Blessing_BlessingActivated")).Add(game.CurrentLanguage.colon).AddNewLine().Add(blessing.Name).ToString();
                            // The title is the localised "blessing activated" text, the current
                            // language's colon, a line break, and then the blessing's name.
                            dialogueBox.ShowDialogue(title);
                            sound_02_blessingReceived.PlaySoundEffect();
                            sound_02_blessingReceived_aura.PlaySoundEffect();
                        }
                        else if (dialogueBox.IsDoneAndUserWantsToProceed)
                        {
                            step.Finish();
                        }
                    }
                    break;
                case Phase_SayingPostReceivedMessages:
                    {
                        if (step.ShouldStartNow)
                        {
                            // The same sentence stepping as the pre-receive phase, using the
                            // post-receive list, which also needs at least one entry.
                            localisedStrings = blessing.LocalisedStringsForBlessingReceivedCutsceneSentences_PostReceive;
                            sentenceIndex = 0;
                            dialogueBox.ShowDialogue(localisedStrings[sentenceIndex]);
                        }
                        else if (dialogueBox.IsDoneAndUserWantsToProceed)
                        {
                            if (sentenceIndex == localisedStrings.Count - 1)
                            {
                                step.Finish();
                            }
                            else
                            {
                                ++sentenceIndex;
                                dialogueBox.ShowDialogue(localisedStrings[sentenceIndex]);
                            } 
                        }
                    }
                    break;
                case Phase_KittenFloatingUp:
                    {
                        if (step.ShouldStartNow)
                        {
                            kittenCreatureBody.throat.ApplyMode(ThroatMode.None);
                            dialogueBox.FadeOutDialogueBox();
                            // Captures the start position and the target 0.5 units higher; the
                            // float takes 1.2 seconds.
                            kittenBodyPositionA = kittenCreatureBody.transform.position;
                            kittenBodyPositionB = kittenBodyPositionA.Plus(0.0f, 0.5f);
                            timer.SetNewDuration(1.2f);
                        }
                        else
                        {
                            // Moves along the smoothstepped timer fraction, so the body eases out
                            // and in and ends at B when the timer completes.
                            kittenCreatureBody.transform.position = Vector2.Lerp(kittenBodyPositionA, kittenBodyPositionB, timer.PercentageDoneSmoothStep);
                            if (timer.IsDone)
                            {
                                step.Finish();
                            }
                        }
                    }
                    break;
                case Phase_KittenShaking:
                    {
                        // Runs every frame of this phase, including the setup frame, so the body's
                        // transform stays at B while it shakes.
                        kittenCreatureBody.transform.position = kittenBodyPositionB;
                        if (step.ShouldStartNow)
                        {
                            float kittenShakeDuration = 1.2f;
                            timer.SetNewDuration(kittenShakeDuration);

                            // Kitten Shaking.
                            kittenCreatureBody.shaker.Shake(3.0f);
                            // The loud chirping lasts the same 1.2 seconds as the phase timer.
                            kittenCreatureBody.throat.chirper.BeginChirping(db.kittenSounds_loud, kittenShakeDuration);
                        }
                        else if (timer.IsDone)
                        {
                            step.Finish();
                        }
                    }
                    break;
                case Phase_KittenPortingHome:
                    {
                        if (step.ShouldStartNow)
                        {
                            // Kitten Departing from current scene.
                            float height            = Vector2.Distance(kittenBodyPositionB, (Vector2)kittenCreatureBody.centerPoint.position);
                            // The height is the unsigned distance from B to the body's centre
                            // point, so the flare is always placed that far above B. For example,
                            // a centre point 0.3 units from B puts the flare at B plus (0, 0.3).
                            sound_05_kittenWarping.PlaySoundEffect();
                            Vector2 waypointPos     = kittenBodyPositionB.Plus(0.0f, height);
                            game.CreateWaypointFlare(waypointPos);
                            // The kitten is hidden on the same frame the flare appears, and 1.4
                            // seconds then pass before the fade begins.
                            kittenCreatureBody.SetInactiveIfNeeded();

                            // Start Port-Away timer.
                            timer.SetNewDuration(1.4f);
                        }
                        else if (timer.IsDone)
                        {
                            dialogueBox.FadeOutDialogueBox();
                            cutscene.BeginFadingToBlack(CutsceneFinishType.Natural);
                            // Disabling the component stops Update; the remaining grant, hiding
                            // and music restore happen in _OnCutsceneFinishedFadingToBlack.
                            enabled = false;
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// When online, only the host or captain sends the grant, and only while the game state
        /// reports that players have not yet received this blessing. When offline, each call
        /// applies the blessing directly and discards the returned shelf struct.
        /// </summary>
        private void GrantBlessing()
        {
            if (device.IsOnline)
            {
                bool shouldSend = device.IsHostOrCaptain && !game.currentGameStruct.PlayersHaveReceivedBlessing(blessing.ID);
                if (shouldSend)
                {
                    network.message_grantBlessing.SendToServer(kittenCreature.creatureStruct.netID);
                }
            }
            else
            {
                game.currentGameStruct.ReceiveBlessing(blessing, out KittenShelfStruct newKittenShelfStruct_VOID_unused);
            }
        }
        /// <summary>
        /// Grants again, hides the kitten if it is still active, and brings back the music that was
        /// faded out in the first phase.
        /// </summary>
        protected override void _OnCutsceneFinishedFadingToBlack(CutsceneFinishType finishType)
        {
            GrantBlessing();
            kittenCreature.body.SetInactiveIfNeeded();
            game.musicPlayer.audioSourceFader.FadeIn(2.0f);
        }
    }
}
