/*
 * Each Element component holds an ID, localized names, a color profile and a gold value, plus
 * virtual hooks that subclasses override. The hooks give the boomerang projectile prefab, whether
 * the element may be a secondary element in a given room number, and the particles to emit when a
 * boomerang is received. Arcane is allowed from room 6 and Poison from room 3. Poison has its own
 * boomerang prefab and green sparks, Physical has blue sparks, and the other subclasses keep the
 * defaults.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Tallowmere2
{
	public class Element : TallowBehaviour
	{
		[Header("Element")]
		public ElementID id;
		public LanguageString languageString_name;
		public LanguageString languageString_nameDamage;
		public ModifierColorProfile modifierColorProfile;
		public LanguageString languageString_fooDamage;
		public uint goldValue;
		
		public string Name									{ get { return languageString_name.LocalisedString; } }
		
		public virtual Projectile BoomerangProjectilePrefab { get { return db2.projectile_boomerang; } }

		/// <summary>
		/// By default an element is allowed in every room.
		/// </summary>
		public virtual bool IsAllowedInRoomNumberAsSecondaryElement(ushort roomNumber) { return true; }

		/// <summary>
		/// Emits nothing unless a subclass overrides it.
		/// </summary>
		public virtual void EmitBoomerangReceiveSparks(int amount, Vector2 position) {}
	}

	public class Element_Arcane : Element
	{
		public override bool IsAllowedInRoomNumberAsSecondaryElement(ushort roomNumber)
		{
			// Room 5 gives false and room 6 gives true.
			return (roomNumber >= 6);
		}
	}

	public class Element_Cold : Element {}
	
	public class Element_Dark : Element {}
	
	public class Element_Fire : Element {}
	
	public class Element_Holy : Element {}
	
	public class Element_Lightning : Element {}
	
	public class Element_Physical : Element
	{
		public override void EmitBoomerangReceiveSparks(int amount, Vector2 position) { game.boomerangReceiveParticlesBlue.EmitAtPosition(amount, position); }
	}
	
	public class Element_Poison : Element
	{
		public override Projectile BoomerangProjectilePrefab 
																{ get { return db2.projectile_boomerang_poison; } }

		public override bool IsAllowedInRoomNumberAsSecondaryElement(ushort roomNumber)
		{
			return (roomNumber >= 3);
		}

		public override void EmitBoomerangReceiveSparks(int amount, Vector2 position) { game.boomerangReceiveParticlesGreen.EmitAtPosition(amount, position); }
	}
}
