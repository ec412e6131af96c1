/*
 * A Faction has an ID, runtime lists of its creatures on screen and in the room, and virtual
 * traits. Dark is dark and opposes Light. Light is light, triggers traps and opposes Dark. Neutral
 * triggers traps and has no opposing faction.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	public class Faction : TallowBehaviour
	{
		[Header("Faction")]
		public FactionID id;

		[Header("Assigned @ Runtime")]
		public List<Creature> creaturesOnScreen					= new List<Creature>();
		public List<Creature> creaturesInRoom					= new List<Creature>();

		// overridables
		public virtual bool IsDark																{ get { return false; } }
		public virtual bool IsLight																{ get { return false; } }
		public virtual bool TriggersTraps														{ get { return false; } }
		/// <summary>
		/// The base class and Neutral return null, so callers must handle a faction with no
		/// opposite.
		/// </summary>
		public virtual Faction OpposingFaction													{ get { return null; } }
	}

	public class Faction_Dark : Faction
	{
		public override bool IsDark																{ get { return true; } }
		public override Faction OpposingFaction													{ get { return db.faction_light; } }
	}

	public class Faction_Light : Faction
	{
		public override bool IsLight															{ get { return true; } }
		public override bool TriggersTraps														{ get { return true; } }
		public override Faction OpposingFaction													{ get { return db.faction_dark; } }
	}

	public class Faction_Neutral : Faction
	{
		public override bool TriggersTraps														{ get { return true; } }
	}
}
