/*
 * Plays the cutscene that runs when a pedestal offering is activated. OnStart stores the pedestal
 * and its offering, pushes the cutscene game state and enables the component, so Unity starts
 * calling Update. Update steps through numbered phases: camera zoom, flavour dialogue, the
 * offering's special sequence, shaking, particles flying to every player, the received dialogue, a
 * hop or a conch-shell whisk, and the offering exploding. Two curse phases follow.
 * FinishAndDisable starts the fade to black, and _OnCutsceneFinishedFadingToBlack then destroys
 * projectiles, restores music and, when the scene was skipped, posts notifications with what was
 * granted.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
  public class ScriptedSequence_ActivatePedestalOffering : ScriptedSequence
  {
    /// <summary>
    /// Sub-steps of the conch-shell branch of phase 6, which needs two timed lerps inside one
    /// phase.
    /// </summary>
    private enum MiniPhase : byte
    {
      Null = 0,

      ConchWhisking_SmallLerpWest = 1,
      ConchWhisking_LerpingEast   = 2,
    }


    /// <summary>
    /// Phase values follow playback order: 0 is shared, 1–7 belong to the offering, and 8–9 are the
    /// curse. Phase 4 can jump straight to 8 with SkipToPhase when the offering has no
    /// post-received strings.
    /// </summary>
    private const ushort Phase_CameraZoomingIn = 0;

    private const ushort Phase_Offering_ShowingFlavourDialogue   = 1;
    private const ushort Phase_Offering_DoingSpecialSequence     = 2;
    private const ushort Phase_Offering_ShakingBeforeSlerping    = 3;
    private const ushort Phase_Offering_SlerpingParticlesToPlayer                = 4;
    private const ushort Phase_Offering_ShowingOfferingReceivedDialogue          = 5;
    private const ushort Phase_Offering_HoppingJoyfully__OR__WhiskingPlayersEast = 6;
    private const ushort Phase_Offering_ShakingBeforeExploding                   = 7;

    private const ushort Phase_Curse_SlerpingCurseParticlesToPlayer             = 8;
    private const ushort Phase_Curse_ShowingCurseAppliedDialogue                = 9;


    /// <summary>
    /// Vertical profile handed to every cutscene projectile, shaping the arc of its flight toward a
    /// player.
    /// </summary>
    [Header("Animation Curves")]
    public AnimationCurve curve_y;


    [Header("Sounds")]
    public SoundEffectProfile[] sounds_01_zoomInAura;
    public SoundEffectProfile   sound_06_offeringAppliedDialogueShortNoise;
    public SoundEffectProfile   sound_07_curseExplosion;
    public SoundEffectProfile   sound_08_curseParticlesCollideWithPlayer_eerie;
    public SoundEffectProfile   sound_08_curseParticlesCollideWithPlayer_bang;
    public SoundEffectProfile[] sounds_09_curseAuraDialogueBackground;
    public SoundEffectProfile sound_10_curseAppliedSigh;


    /// <summary>
    /// Held so they can be stopped early or returned to the pool on cleanup; either may already be
    /// null or released.
    /// </summary>
    [Header("Sounds - Assigned @ Runtime")]
    public SoundEffectInstance soundInstance_01_zoomInAura;
    public SoundEffectInstance soundInstance_02_offeringShaking;


    [Header("Assigned @ Runtime")]
    private int sentenceIndex;

    /// <summary>
    /// Dialogue currently being shown, indexed by sentenceIndex; it is replaced whenever
    /// BeginShowingSentences starts a new batch.
    /// </summary>
    private Sentence[] sentences;
    private PedestalStruct pedestalStruct;
    private Offering offering;
    /// <summary>
    /// Passed to every ShowDialogue call. It starts as the default profile, is set to null before
    /// the received dialogue and to the purple curse profile for the curse lines.
    /// </summary>
    private DialogueBoxColorProfile dialogueBoxColorProfile;

    /// <summary>
    /// The phase timer, used for camera, shake, lerp and hop durations and for how long a
    /// projectile volley lasts overall.
    /// </summary>
    public Timer timer = new Timer();
    /// <summary>
    /// Set to the projectile flight time by CreateCutsceneProjectiles. It marks the moment the
    /// volley reaches the players, which is when the arrival effects fire.
    /// </summary>
    public Timer timer2 = new Timer();

    /// <summary>
    /// Every projectile spawned in any volley collects here and stays alive until the fade-to-black
    /// handler destroys them all.
    /// </summary>
    private List<CutsceneProjectile> cutsceneProjectiles = new List<CutsceneProjectile>();
    /// <summary>
    /// Only used when there is no curse, to hold the last phase briefly before the fade begins.
    /// </summary>
    private Timer curseIsNullTimer = new Timer();
    private byte hopsDone;

    private MiniPhase miniPhase;
    /// <summary>
    /// One lerp start and end per player, filled in the enumeration order of playerStructs and read
    /// back in that same order on later frames.
    /// </summary>
    private Position[] positions;

    /// <summary>
    /// Releases whichever looping sound instances are still held; either field may be unset if its
    /// phase never started.
    /// </summary>
    private void StopSoundInstances()
    {
      if (!!soundInstance_01_zoomInAura) soundInstance_01_zoomInAura.ReturnToPool();
      if (!!soundInstance_02_offeringShaking) soundInstance_02_offeringShaking.ReturnToPool();
    }

    public override void OnStart(Vector2 triggerWorldPoint, BlessingID newBlessingID, PedestalStruct newPedestalStruct)
    {
      // Resets to the default colour so a previous run's null or purple profile does not carry
      // over.
      dialogueBoxColorProfile = game.cutscene.dialogueBox.colorProfile_default;

      ///

      pedestalStruct = newPedestalStruct;
      offering       = pedestalStruct.Offering;

      // Pushed onto the game-state stack here; the stack is expected to be popped when the
      // cutscene ends.
      db.gameState_showingCutscene.AddToStack();
      game.cutscene.ShowBlackBars();

      // A fresh step object restarts the state machine at Phase_CameraZoomingIn, and enabling the
      // component is what makes Update run.
      step         = new ScriptedSequenceStep();
      this.enabled = true;
    }

    public override void OnPrefabReceivedMessageToStart(NetID dungeonRoomObjectNetID)
    {
      // Resolves the networked room object by its id. A missing object only logs a warning and
      // starts nothing.
      DungeonRoomObjectStruct dungeonRoomObjectStruct = game.currentGameStruct.netIDDatabase.GetDungeonRoomObjectStruct(dungeonRoomObjectNetID);
      if (dungeonRoomObjectStruct != null)
      {
        // No sender creature is passed to DoOpeningSequence.
        Creature senderCreature = null;

        dungeonRoomObjectStruct.roomObject.DoOpeningSequence(senderCreature);
      }
      else
      {
        Debug.LogWarning("WARNING: Failed to carry out ScriptedSequence_ActivatePedestalOffering.OnPrefabReceivedMessageToStart");
      }
    }

    private void Update()
    {
      Cutscene cutscene = game.cutscene;

      // Each case follows one pattern: on the first frame, when ShouldStartNow is true, it sets up
      // timers and effects, and on later frames it polls until it can call step.Finish.
      switch (step.phase)
      {
        default:
          break;
        case Phase_CameraZoomingIn:
        {
          if (step.ShouldStartNow)
          {
            // The camera pan, the zoom and the rise of the pedestal to its raised point all share
            // this 2-second duration, so they finish together.
            float currentCameraLerpDurationForOffering = 2;

            timer.SetNewDuration(currentCameraLerpDurationForOffering);

            cutscene.LerpCamera(pedestalStruct.roomObject.transform.position, currentCameraLerpDurationForOffering, SmoothStepType.Double);
            ///
            game.gameCamera.ZoomInCameraForCutscene_Closer(currentCameraLerpDurationForOffering);
            ///
            {
              Pedestal pedestal = pedestalStruct.pedestal;

              WorldPositionLerper worldPositionerLerper = pedestal.worldPositionerLerper;
              {
                worldPositionerLerper.BeginLerping(worldPositionerLerper.transform.position, pedestal.raisedPoint, currentCameraLerpDurationForOffering);
              }
            }
            timer.SetNewDuration(currentCameraLerpDurationForOffering);
            ///
            soundInstance_01_zoomInAura = ExtensionMethods.PlayRandomSoundEffect(sounds_01_zoomInAura);
            ///
            offering.BeginResonating();
            ///
            game.musicPlayer.audioSourceFader.FadeOut(2.0f);
            ///
            foreach (var playerStructEntry in game.currentGameStruct.netIDDatabase.playerStructs)
            {
              // Every player turns to face the pedestal on the x axis before any dialogue appears.
              playerStructEntry.Value.CreatureStruct.creature.body.FlipTowardsPositionX(pedestalStruct.roomObject.transform.position.x);
            }
          }
          else if (timer.PercentageDone >= 0.45f)
          {
            step.Finish();
          }
          break;
        }
        case Phase_Offering_ShowingFlavourDialogue:
        {
          if (step.ShouldStartNow)
          {
            // Shows the first flavour sentence. Later frames advance one sentence each time the
            // user proceeds.
            BeginShowingSentences(offering.FlavourSentences);
          }
          else if (cutscene.dialogueBox.IsDoneAndUserWantsToProceed)
          {
            // True once the last sentence is on screen. With three sentences, proceeding on index
            // 2 fades the box out, while proceeding on 0 or 1 shows the next one.
            if (SentencesHaveFinished)
            {
              cutscene.dialogueBox.FadeOutDialogueBox();

              step.Finish();
            }
            else
            {
              ShowNextSentence();
            }
          }
          break;
        }
        case Phase_Offering_DoingSpecialSequence:
        {
          if (step.ShouldStartNow)
          {
            // The offering itself decides how long this phase lasts; the cutscene just polls
            // HasFinishedDoingSpecialSequence every frame.
            offering.BeginSpecialSequence();
          }
          else if (offering.HasFinishedDoingSpecialSequence)
          {
            step.Finish();
          }
          break;
        }
        case Phase_Offering_ShakingBeforeSlerping:
        {
          if (step.ShouldStartNow)
          {
            soundInstance_02_offeringShaking = offering.profile.shakingSound.PlaySoundEffect();
            offering.GetComponent<Shaker>().Shake(1f);
            // Lasts 2.05 s, just over the offering's 1-second Shake call, so the following burst
            // starts once the shaking has settled.
            timer.SetNewDuration(2.05f);
          }
          else if (timer.IsDone)
          {
            step.Finish();
          }
          break;
        }
        case Phase_Offering_SlerpingParticlesToPlayer:
        {
          if (step.ShouldStartNow)
          {
            // The shaking sound is stopped before the explosion sound so the two do not overlap.
            if (!!soundInstance_02_offeringShaking)
            {
              soundInstance_02_offeringShaking.StopAndReturnToPool();
              soundInstance_02_offeringShaking = null;
            }
            ///
            offering.profile.explosionSound.PlaySoundEffect();
            ///
            if (offering.profile.ContainsPostReceivedStrings)
            {
              ///
              CreateCutsceneProjectiles(db.cutsceneProjectile_offeringGoodReceive);
              ///
              Vector2 position = offering.transform.position;
              ///
              game.offeringParticles_coffeeStains01.EmitAtPosition(5, position);
              game.offeringParticles_whiteAndBlue_stretched.EmitAtPosition(15, position);
              game.offeringParticles_whiteAndBlue_forBursting.EmitAtPosition(15, position);
              game.yellowHitSparks.EmitAtPosition(25, position);
              ///
              offering.HideForGenericScriptedSequence();
              ///
              var pedestal = pedestalStruct.pedestal;
              {
                pedestal.PresentingRays_SoftHalt();
                pedestal.presentingRayScaler.BeginScaling();
              }
              ///
              Offering.ShakeCamera();
            }
            else
            {
              // Spawns the curse smoke here because this path skips phase 7, where it would
              // otherwise be created.
              if (HasCurse)
              {
                pedestalStruct.pedestal.InstantiateWorldCurseSmokeParticles();
              }
              offering.Shatter();
              ///
              step.SkipToPhase(Phase_Curse_SlerpingCurseParticlesToPlayer);
            }
          }
          else if (timer2.IsDone && timer2.HasDuration)
          {
            offering.profile.collideWithPlayerSound.PlaySoundEffect();
            ///
            foreach (var playerStructEntry in game.currentGameStruct.netIDDatabase.playerStructs)
            {
              CreatureBody playerBody                = playerStructEntry.Value.CreatureStruct.creature.body;
              Vector2      ccenterPointOfPlayerBody= playerBody.centerPoint.position;
              ///
              offering.PerformSmokeExplosion(ccenterPointOfPlayerBody, false);
              ///
              game.screenHitFlasher.FlashBlueForOfferingReceived();
              ///
              var position = ccenterPointOfPlayerBody;
              game.offeringParticles_coffeeStains01.EmitAtPosition(5, position);
              game.offeringParticles_whiteAndBlue_stretched.EmitAtPosition(15, position);
              game.offeringParticles_whiteAndBlue_forBursting.EmitAtPosition(15, position);
              game.offeringParticles_blueStretchedOnReceived.EmitAtPosition(25, position);
              ///
              playerBody.spriteHitFlasher.FlashSprites_BlueHit();
            }
            ///
            timer2.Reset();
            ///
            game.EnableOfferingPostReceiveParticlesOnPlayerCreatures();
            ///
            offering.OnOfferingParticlesFinishedLerpingToPlayerCreatures();
            ///
            BuffProfile buff = offering.profile.buffProfileToGrant;
            if (!!buff)
            {
              foreach (var entry in game.currentGameStruct.netIDDatabase.playerStructs)
              {
                CreatureStruct crStruct = entry.Value.CreatureStruct;
                ///
                var debuff = new DamageProfile_Debuff(buff.debuffID, -1);
                ///
                crStruct.ApplyDebuff(debuff, true, InventoryItemID.Null, true);
              }
            }
          }

          // Runs on every frame of this phase, including the first. The phase ends 0.65 s after
          // the volley lands (1.95 s after launch).
          if (timer.IsDone)
          {
            step.Finish();
          }
          break;
        }
        case Phase_Offering_ShowingOfferingReceivedDialogue:
        {
          if (step.ShouldStartNow)
          {
            offering.profile.happyAuraBackgroundSound.PlaySoundEffect();
            // Set to null so the received lines are not drawn with the default profile that was
            // used for the flavour text.
            dialogueBoxColorProfile = null;
            ///
            var sent = offering.PostReceivedSentences;
            // Has no received sentences, so the phase ends at once with no dialogue.
            if (Has.Length(sent))
            {
              BeginShowingSentences(sent);
            }
            else
            {
              step.Finish();
            }
          }
          else if (cutscene.dialogueBox.IsActive)
          {
            if (cutscene.dialogueBox.IsDoneAndUserWantsToProceed)
            {
              if (SentencesHaveFinished)
              {
                step.Finish();
              }
              else
              {
                ShowNextSentence();
              }
            }
            else if (cutscene.dialogueBox.HasFinishedFadingSentence)
            {
              ShowNextSentence();
            }
          }
          else // !dialogueBoxIsActive
          {
            step.Finish();
          }
          break;
        }
        case Phase_Offering_HoppingJoyfully__OR__WhiskingPlayersEast:
        {
          // A conch shell moves the players instead of making them hop: first a short drift west
          // and down, then a long sweep east and upward.
          if (OfferingWhisksPlayerEast)
          {
            if (step.ShouldStartNow)
            {
              miniPhase = MiniPhase.ConchWhisking_SmallLerpWest;
              ///
              var playerStructs = game.currentGameStruct.netIDDatabase.playerStructs;
              positions = new Position[playerStructs.Count];
              ///
              int count = 0;
              foreach (var kvp in playerStructs)
              {
                Vector2 positionA = kvp.Value.CreatureStruct.creature.body.transform.position;
                // The first leg target is 1.5 units west and 0.75 below the start. A player at (4,
                // 2) drifts to (2.5, 1.25) over 0.75 s with smoothstep easing.
                Vector2 positionB = positionA.Plus(-1.5f, -0.75f);
                ///
                positions[count] = new Position(positionA, positionB);
                count++;
              }
              ///
              timer.SetNewDuration(0.75f);
            }
            else
            {
              switch (miniPhase)
              {
                case MiniPhase.ConchWhisking_SmallLerpWest:
                {
                  int count = 0;
                  ///
                  var percent   = timer.PercentageDoneSmoothStep;
                  var playerStructs = game.currentGameStruct.netIDDatabase.playerStructs;
                  foreach (var kvp in playerStructs)
                  {
                    var playerStruct = kvp.Value;
                    var position     = positions[count];
                    // The count index assumes playerStructs still holds the same entries in the
                    // same order as when positions was filled.
                    playerStruct.CreatureStruct.creature.body.transform.position = Vector2.Lerp(position.positionA, position.positionB, percent);
                    count++;
                  }
                  ///
                  if (timer.IsDone)
                  {
                    miniPhase = MiniPhase.ConchWhisking_LerpingEast;
                    
                    count    = 0;
                    foreach (var kvp in playerStructs)
                    {
                      var playerStruct = kvp.Value;
                      Vector2 positionA = positions[count].positionB;
                      // Converts the screen's top-right pixel to world space to find the camera's
                      // right edge in world x.
                      Vector2 positionB = new Vector2(Screen.width, Screen.height);
                      positionB = game.MainUnityCamera.ScreenToWorldPoint(positionB);
                      positionB.y = positionA.y + 3.5f;
                      float distanceXBetweenPlayersAndPositionB = Mathf.Abs(positionB.x - positionA.x);
                      // Goes twice the distance to the right edge. From x = 2.5 with the edge at
                      // 10.5, the distance is 8 and the target x is 18.5, well off screen. y is
                      // 3.5 above the leg's start.
                      positionB.x = positionA.x + (distanceXBetweenPlayersAndPositionB * 2f);
                      ///
                      positions[count] = new Position(positionA, positionB);
                      ///
                      count++;
                    }
                    ///
                    timer.SetNewDuration(1.25f);
                  }
                  break;
                }
                case MiniPhase.ConchWhisking_LerpingEast:
                {
                  var playerStructs = game.currentGameStruct.netIDDatabase.playerStructs;
                  ///
                  int count = 0;
                  var percent   = timer.PercentageDoneSmoothStep;
                  foreach (var kvp in playerStructs)
                  {
                    var playerStruct = kvp.Value;
                    var position  = positions[count];
                    playerStruct.CreatureStruct.creature.body.transform.position = Vector2.Lerp(position.positionA, position.positionB, percent);
                    count++;
                  }
                  ///
                  if (timer.IsDone)
                  {
                    step.Finish();
                  }
                  break;
                }
              }
            }
          }
          else // Hopping
          {
            if (step.ShouldStartNow)
            {
              // Hop timing: 0.28 s wait, hop one, 0.28 s, hop two, then a 0.75 s pause before the
              // box fades and the phase ends.
              hopsDone = 0;
              timer.SetNewDuration(0.28f);
            }
            else if (hopsDone < 2)
            {
              if (timer.IsDone)
              {
                foreach (var playerStructEntry in game.currentGameStruct.netIDDatabase.playerStructs)
                {
                  CreatureBody playerBody = playerStructEntry.Value.CreatureStruct.creature.body;

                  playerBody.hopper.Hop();
                  playerBody.PlayJumpSound();
                }

                hopsDone++;
                // After the second hop the timer is set to the longer 0.75 s pause rather than
                // another hop gap.
                timer.SetNewDuration(hopsDone == 2 ? 0.75f : 0.28f);
              }
            }
            else if (timer.IsDone)
            {
              cutscene.dialogueBox.FadeOutDialogueBox();
              step.Finish();
            }
          }
          break;
        }
        case Phase_Offering_ShakingBeforeExploding:
        {
          if (step.ShouldStartNow)
          {
            // The offering runs its own shake and explosion; this phase only waits for
            // HasFinishedShakingAndExploding.
            offering.BeginShakingAndExploding();
          }
          else if (offering.HasFinishedShakingAndExploding)
          {
            ///
            if (HasCurse)
            {
              // Curse smoke appears at the pedestal only after the explosion, and only when a
              // curse id is set.
              pedestalStruct.pedestal.InstantiateWorldCurseSmokeParticles();
            }
            ///
            step.Finish();
          }
          break;
        }
        // Curse Code
        case Phase_Curse_SlerpingCurseParticlesToPlayer:
        {
          if (step.ShouldStartNow)
          {
            // Without a curse, both curse phases are passed over, and phase 9 ends the scene after
            // a short wait.
            if (HasCurse)
            {
              sound_07_curseExplosion.PlaySoundEffect();
              //
              CreateCutsceneProjectiles(db.cutsceneProjectile_offeringCurse);
              //
              game.HaltOfferingPostReceiveParticles();
            }
            else
            {
              step.Finish();
            }
          }
          else if (timer2.IsDone && timer2.HasDuration)
          {
            // The aura sound started during the zoom is released here when the curse lands,
            // instead of running until cleanup.
            if (!!soundInstance_01_zoomInAura)
            {
              soundInstance_01_zoomInAura.StopAndReturnToPool();
              soundInstance_01_zoomInAura = null;
            }
            //
            sound_08_curseParticlesCollideWithPlayer_eerie.PlaySoundEffect();
            sound_08_curseParticlesCollideWithPlayer_bang.PlaySoundEffect();
            ///
            foreach (var playerStructEntry in game.currentGameStruct.netIDDatabase.playerStructs)
            {
              CreatureBody playerBody = playerStructEntry.Value.CreatureStruct.creature.body;

              // The true argument selects the curse variant of the smoke burst, unlike the false
              // used in phase 4.
              offering.PerformSmokeExplosion(playerBody.centerPoint.position, true);
              playerBody.spriteHitFlasher.FlashSprites_PurpleHit();
            }
            ///
            game.screenHitFlasher.FlashPurpleForCurse();
            ///
            timer2.Reset();
          }
          ///
          if (timer.IsDone)
          {
            step.Finish();
          }
          break;
        }
        case Phase_Curse_ShowingCurseAppliedDialogue:
        {
          if (step.ShouldStartNow)
          {
            if (HasCurse)
            {
              dialogueBoxColorProfile = cutscene.dialogueBox.colorProfile_purpleCurse;
              ///
              Sentence[] SENTENCEs = new Sentence[]
              {
                new Sentence(GetString("Curse_ACurseHasAlsoBeenCast")),
                new Sentence(ExtensionMethods.CursePrefab(pedestalStruct.offeringStruct.curseID).Sentence_PostReceive, SentenceSound.Evil),
              };
              BeginShowingSentences(SENTENCEs);
              ///
              sounds_09_curseAuraDialogueBackground.PlayRandomSoundEffect();
            }
            else // is null
            {
              // The Stone of Diashan holds 1.6 s before the fade, and other offerings hold 0.65 s.
              float curseNullDurationToSwitchPhase = pedestalStruct.offeringStruct.offeringID == OfferingID.StoneOfDiashan ? 1.6f : 0.65f;
              curseIsNullTimer.SetNewDuration(curseNullDurationToSwitchPhase);
            }
          }
          else if (HasCurse)
          {
            if (cutscene.dialogueBox.IsDoneAndUserWantsToProceed)
            {
              if (SentencesHaveFinished)
              {
                // The last curse line ends the scene, as does the no-curse timer below.
                FinishAndDisable();
              }
              else
              {
                // Here proceeding fades the current sentence out first. The next one appears from
                // the HasFinishedFadingSentence branch on a later frame.
                cutscene.dialogueBox.FadeOutSentence();
              }
            }
            else if (cutscene.dialogueBox.HasFinishedFadingSentence)
            {
              ShowNextSentence();
            }
          }
          else if (curseIsNullTimer.IsDone)
          {
            FinishAndDisable();
          }
          break;
        }
      }
    }

    /// <summary>
    /// Ends the scene naturally. Disabling the component stops Update, and the rest of the cleanup
    /// waits for the fade-to-black callback.
    /// </summary>
    private void FinishAndDisable()
    {
      pedestalStruct.pedestal.OnScriptedSequenceFinished();
      game.cutscene.BeginFadingToBlack(CutsceneFinishType.Natural);
      this.enabled = false;
    }

    /// <summary>
    /// Any curse id whose numeric value is above zero counts as a curse; zero means none.
    /// </summary>
    private bool HasCurse => (ushort)pedestalStruct.offeringStruct.curseID > 0;

    /// <summary>
    /// Only the conch-shell offering type makes phase 6 whisk the players instead of hopping, and
    /// it also tags its projectiles.
    /// </summary>
    private bool OfferingWhisksPlayerEast => offering is Offering_ConchShell;

    /// <summary>
    /// Spawns five projectiles per player from the offering's position, all heading to that
    /// player's centre. With two players that makes ten.
    /// </summary>
    private void CreateCutsceneProjectiles(CutsceneProjectile prefab)
    {
      float overallDuration = 1.30f;
      ///
      prefab.SetInactiveIfNeeded();
      Vector2 startWorldPosition  = offering.transform.position;
      const byte numberOfProjectilesToCreatePerPlayer = 5;
      // With 5 projectiles the spacing is 72°, giving launch angles 0, 72, 144, 216 and 288.
      float angleBetweenEachProjectileInDegrees = 360f / numberOfProjectilesToCreatePerPlayer;
      ///
      bool offeringWhisksPlayerEast = OfferingWhisksPlayerEast;
      foreach (var entry in game.currentGameStruct.netIDDatabase.playerStructs)
      {
        CreatureStruct crStruct = entry.Value.CreatureStruct;
        ///
        Transform     playerCenterPoint = crStruct.creature.body.centerPoint;
        ///
        for (int i = 0; i < numberOfProjectilesToCreatePerPlayer; i++)
        {
          CutsceneProjectile cutsceneProjectile = Instantiate(prefab, startWorldPosition, Quaternion.identity);
          cutsceneProjectiles.Add(cutsceneProjectile);
          ///
          float angleInDegrees = angleBetweenEachProjectileInDegrees * i;
          cutsceneProjectile.BeginMovingAsOfferingCurseProjectile(startWorldPosition, playerCenterPoint, overallDuration, curve_y, angleInDegrees);
          ///
          if (offeringWhisksPlayerEast)
          {
            cutsceneProjectile.isForConchShell = true;
          }
        }
      }
      ///
      timer.SetNewDuration(overallDuration + 0.65f);
      timer2.SetNewDuration(overallDuration);
    }

    private struct Position
    {
      public Vector2 positionA;
      public Vector2 positionB;

      public Position(Vector2 newPositionA, Vector2 newPositionB)
      {
        positionA = newPositionA;
        positionB = newPositionB;
      }
    }

    /// <summary>
    /// Compares against the last index, so this is true while the final sentence is shown, not
    /// after it.
    /// </summary>
    private bool SentencesHaveFinished => sentenceIndex == sentences.Length - 1;

    private void ShowNextSentence()
    {
      sentenceIndex++;
      ShowDialogue();
    }

    /// <summary>
    /// Starts a new batch at index 0 and shows it at once. It reads element 0, so callers pass
    /// non-empty arrays.
    /// </summary>
    private void BeginShowingSentences(Sentence[] newSentences)
    {
      sentenceIndex = 0;
      sentences     = newSentences;
      ShowDialogue();
    }

    /// <summary>
    /// Shows the current sentence with the current colour profile. Happy and Evil sentences also
    /// play a short matching sound.
    /// </summary>
    private void ShowDialogue()
    {
      Sentence sentence = sentences[sentenceIndex];
      game.cutscene.dialogueBox.ShowDialogue(sentence.theString, dialogueBoxColorProfile);
      ///
      if (sentence.sound == SentenceSound.Happy)
      {
        sound_06_offeringAppliedDialogueShortNoise.PlaySoundEffect();
      }
      else if (sentence.sound == SentenceSound.Evil)
      {
        sound_10_curseAppliedSigh.PlaySoundEffect();
      }
    }

    /// <summary>
    /// Runs after the fade to black for a natural finish or a skip. It stops sounds, destroys all
    /// projectiles, clears player particles and reactivates player bodies.
    /// </summary>
    protected override void _OnCutsceneFinishedFadingToBlack(CutsceneFinishType finishType)
    {
      StopSoundInstances();
      ///
      foreach (CutsceneProjectile cutsceneProjectile in cutsceneProjectiles)
      {
        Destroy(cutsceneProjectile.gameObject);
      }
      cutsceneProjectiles.Clear();
      ///
      game.ClearOfferingPostReceiveParticles();
      ///
      foreach (var entry in game.currentGameStruct.netIDDatabase.playerStructs)
      {
        entry.Value.CreatureStruct.creature.body.SetActiveIfNeeded();
      }
      ///
      if (offering.profile.healPlayersUponAcceptance)
      {
        // The heal is issued with the first active human player's creature as its source.
        Action_HealAllPlayerCreatures.ExecuteAction_Global(game.activeHumanPlayers[0].creature, false, true);
      }
      ///
      pedestalStruct.pedestal.OnScriptedSequenceFinished();
      offering.OnCutsceneFinishedFadingToBlack();
      ///
      game.musicPlayer.audioSourceFader.FadeIn(2.0f);
      game.curseDialogueRenderTextureContainer.SetInactiveIfNeeded();
      ///
      if (finishType == CutsceneFinishType.Skip)
      {
        NotificationSystem notificationSystem = game.notificationSystem;
        OfferingStruct     offeringStruct     = pedestalStruct.offeringStruct;
        Curse              cursePrefab        = offeringStruct.curseID.CursePrefab();
        if (cursePrefab != null)
        {
          NotificationSystem.CreateNotification(notificationSystem.icon_curse, GetString("Curse_CurseApplied"), cursePrefab.Sentence_PostReceive, notificationSystem.colorProfile_purpleCurse, 9f);
        }
        ///
        OfferingEffect offeringEffect = offeringStruct.offeringID.OfferingEffect();
        if (offeringEffect != null)
        {
          // The text key depends on player count: more than one human player reads as the party
          // gaining the effect.
          string YouHaveGainedText = game.TotalHumanPlayers > 1 ? "Reward_YourPartyHasGained" : "Reward_YouHaveGained";
          //
          StringBuilder show = New.StringBuilder(GetString(YouHaveGainedText)).NewLine().Add(offeringEffect.DescriptionForNotification);
          ///
          NotificationSystem.CreateNotification(notificationSystem.icon_bonusRewardStar, GetString("Offerings_OfferingAccepted"), show.ToString(), notificationSystem.colorProfile_default, 9f);
        }
      }
    }
  }
}
