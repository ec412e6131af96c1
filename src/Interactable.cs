/*
 * Wraps a scene interactable so callers can reach its name, action text, icon and interaction
 * through one component, and places its tooltip. Every query and the press action are forwarded to
 * the assigned InteractableObject, so that field must be set before any member is used. The
 * tooltip anchor is either the tooltipPoint itself or, for rotating objects, a point kept straight
 * above the object.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Interactable : TallowBehaviour
    {
        [Header("Interactable")]
        public InteractablePriority priority;
        [SerializeField] protected Transform tooltipPoint;
        public InteractableObject interactableObject;
        [Header("Does this rotate?")]
        public bool canRotate;

        /// <summary>
        /// Forwards the press to the interactable object, which decides what the interaction does;
        /// the base object does nothing.
        /// </summary>
        public void OnCreaturePressedActionToInteract(Creature creature)
        {
            interactableObject.OnCreaturePressedActionToInteract(creature);
        }

        public string Name
        {
            get { return interactableObject.Name; }
        }

        public Vector2 TooltipPointPosition
        {
            get
            {
                // A rotating object would carry tooltipPoint around with it, so the tooltip is
                // placed straight above the centre at the same distance instead: object at (3,1)
                // and point at (4,1) gives a distance of 1, so the tooltip goes to (3,2).
                if (canRotate)
                {
                    Vector2 activatableLocalPosition = transform.position;
                    float activatableCenterPointMagnitude = Vector2.Distance(transform.position, tooltipPoint.position);
                    activatableLocalPosition.y += activatableCenterPointMagnitude;
                    return activatableLocalPosition;
                }
                return tooltipPoint.position;
            }
        }

        public string GetActionStringForCreature(Creature creature)
        {
            return interactableObject.GetInteractableActionStringForCreature(creature);
        }

        public Sprite InteractIconSprite
        {
            get
            {
                return interactableObject.InteractIconSprite;
            }
        }
    }
}
