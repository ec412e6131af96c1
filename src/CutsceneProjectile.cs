/*
 * Moves a cutscene projectile in one of two modes, chosen by which Begin method is called.
 * BeginMoving scales the object up from half size while it travels in a straight line at a fixed
 * speed toward a point, then switches to sticking to a followed transform. If a kitten spinner was
 * given, arrival also triggers the kitten's curse reaction. BeginMovingAsOfferingCurseProjectile
 * instead interpolates over a timed duration toward a moving transform, adding a curved vertical
 * and depth offset. Both Begin methods set all state and then call LateUpdate once, so the first
 * step is applied immediately.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

namespace Tallowmere2 {
public class CutsceneProjectile : TallowBehaviour {

    [Header("Cutscene Projectile")]
    public SpriteRenderer glow;
    [SerializeField] ParticleSystem[] particleSystems;
    public Transform innerContainer;
    public Transform particleContainer;
    [Header("Cutscene Projectile - Assigned @ Runtime")]
    public Vector2 fromPosition;
    public Vector2 toPosition;
    public float speed;
    public Transform transformToFollow;

    private enum State : byte
    {
        Null,
        Lerping,
        Following,
        MovingAsOfferingCurseProjectile,
    }
    /// <summary>
    /// In Null, LateUpdate does nothing; each Begin method sets a moving state, and the Following
    /// branch returns to Null when its target disappears.
    /// </summary>
    private State state = State.Null;
    private bool needToScaleUp = false;
    private Timer scaleUpTimer = new Timer();
    private HomeRoomKittenSpinner kittenSpinner;
    /// <summary>
    /// Created fresh on each BeginMovingAsOfferingCurseProjectile call and only read in that
    /// state's branch.
    /// </summary>
    private Timer movementTimer;
    private AnimationCurve curve_y;
    public bool isForConchShell;
    /// <summary>
    /// A random factor between 0.8 and 1.2 that scales the arc height, so repeated curse
    /// projectiles rise to different heights.
    /// </summary>
    private float curveYMultiplier;

    private const string SortingLayer_One = "FireballGlow";
    private const string SortingLayer_Two = "Elemental Spinner Trap Base";
    
    public void BeginMoving(Vector2 newFromPosition, Vector2 newToPosition, float newSpeed, Transform newTransformToFollow, HomeRoomKittenSpinner newKittenSpinner)
    {
        SetSortingLayer(SortingLayer_One);
        glow.SetActiveIfNeeded();
        needToScaleUp = true;
        // The scale-up lasts 0.65 seconds and is interpolated from 0.5 to 1 in LateUpdate.
        scaleUpTimer.SetNewDuration(0.65f);
        state = State.Lerping;
        fromPosition = newFromPosition;
        toPosition = newToPosition;
        speed = newSpeed;
        transformToFollow = newTransformToFollow;
        kittenSpinner = newKittenSpinner;
        this.EnableBehaviourIfNeeded();
        LateUpdate();
    }

    public void BeginMovingAsOfferingCurseProjectile(Vector2 newFromPosition, Transform newTransformToFollow, float newDuration, AnimationCurve newCurveY, float rotationOffset)
    {
        state = State.MovingAsOfferingCurseProjectile;
        fromPosition = newFromPosition;
        transformToFollow = newTransformToFollow;
        curveYMultiplier = game.seedFactory_generic.GetRandomFloat(0.8f, 1.2f);
        // The particle container is detached while the projectile rotates and re-attached
        // afterwards, so it keeps its previous world rotation and the offset is not applied to it.
        particleContainer.transform.parent = null;
        transform.Rotate(0, rotationOffset, 0);
        particleContainer.transform.parent = transform;
        curve_y = newCurveY;
        movementTimer = new Timer();
        movementTimer.SetNewDuration(newDuration);
        SetActiveIfNeeded();
        this.EnableBehaviourIfNeeded();
        LateUpdate();
    }

    private void SetSortingLayer(string layerName)
    {
               glow.sortingLayerName    = layerName;
        foreach (ParticleSystem system in particleSystems) {
            system.GetComponent<Renderer>().sortingLayerName = layerName;
        }
    }

    public bool HasFinishedLerping
    {
        get {
            // True in every state other than Lerping, including Null before any Begin call.
            return state != State.Lerping;
        }
    }

    private void LateUpdate()
    {
        switch (state)
        {
            default: break;

            case State.Lerping:
                if (needToScaleUp) {
                    // The scale runs from 0.5 to 1 by timer progress; for example, a progress
                    // value of 0.5 gives a scale of 0.75.
                    float scaleToSet = Mathf.Lerp(0.5f, 1, scaleUpTimer.PercentageDoneSmoothStep);
                    transform.localScale = new Vector3(scaleToSet, scaleToSet, scaleToSet);
                    if (scaleUpTimer.IsDone) {
                        needToScaleUp = false;
                    }
                }
                
                // Movement starts from the transform's current position; fromPosition is stored
                // but not read here. MoveTowards does not overshoot, and the state switches once
                // the projectile is within 0.1 units of toPosition.
                Vector2 movementStep = Vector2.MoveTowards(transform.position, toPosition, speed * time.deltaTime);
                transform.position = movementStep;
                if (Vector2.Distance(movementStep, toPosition) <= 0.1f)
                {
                    state = State.Following;
                    // Without a kitten spinner the projectile only switches to following. With
                    // one, the glow is hidden, the particles move to the second sorting layer, and
                    // the kitten reacts with glowing eyes, a hop, a red flash, particles and a
                    // sound.
                    if (kittenSpinner) {
                        glow.SetInactiveIfNeeded();
                        SetSortingLayer(SortingLayer_Two);
                        Kitten kitten = kittenSpinner.Kitten;
                        kitten.ShowGlowyEyes(true);
                        var cb = kittenSpinner.creatureBody;
                        cb.hopper.Hop();
                        cb.spriteHitFlasher.FlashSprites_RedHit();
                        // The dictionary entry is cast directly, so it must be a
                        // ScriptedSequence_HomeRoomIntro_v2 or the cast throws.
                        var scriptedSequence = (ScriptedSequence_HomeRoomIntro_v2)db.dict_scriptedSequences[ScriptedSequenceID.HomeRoomIntro_v2];
                        scriptedSequence.EmitEvilParticles(kitten.regularEyeContainer.transform.position);
                        scriptedSequence.PlayRandomKittenReceivedCurseSound();
                    }
                }
                break;

            case State.Following:
                // A destroyed or deactivated target ends the effect. The projectile resets to
                // Null, disables itself and hides its GameObject.
                if (!transformToFollow || !transformToFollow.gameObject.activeInHierarchy) {
                    transformToFollow = null;
                    state             = State.Null;
                    enabled           = false;
                    gameObject.SetActive(false);
                } else {
                    transform.position = transformToFollow.position;
                }
                break;

            case State.MovingAsOfferingCurseProjectile:
                // In this mode a missing target destroys the GameObject rather than hiding it.
                if (!transformToFollow) {
                    Destroy(gameObject);
                    return;
                }
                // Timer progress is both the lerp factor toward the target's current position and
                // the curve input, so the path tracks a moving target.
                float curveX = movementTimer.PercentageDone;
                Vector2 positionToSet = Vector2.Lerp(fromPosition, transformToFollow.position, curveX);
                float curveYFactor = curve_y.Evaluate(curveX);
                // Vertical lift is 2 × curve value × multiplier; for example, a curve value of 0.5
                // with a multiplier of 1.1 raises the point by 1.1 units. The depth offset below
                // is 3 × curve value and ignores the multiplier.
                positionToSet.y += 2 * curveYFactor * curveYMultiplier;
                transform.position = positionToSet;
                float curveZ = 3 * curveYFactor;
                innerContainer.localPosition = new Vector3(0, 0, curveZ);
                // The particles are moved to the inner container's world position, so they follow
                // the same depth offset.
                particleContainer.position = innerContainer.position;
                // When the timer ends, conch-shell projectiles keep updating at the target. Others
                // hide the glow, stop particle emission and disable the component, staying where
                // they are.
                if (movementTimer.IsDone && !isForConchShell) {
                    glow.SetInactiveIfNeeded();
                    particleSystems.EnableEmissions(false);
                    enabled = false;
                }
                break;
        }
    }
}

}
