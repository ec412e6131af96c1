/*
 * Holds the networked state of one projectile: identity, position, velocity, timers, parent IDs,
 * damage, size, speed, boomerang and shield data. AddBytesToWriter turns it into a stream of tag
 * bytes with payloads, the reader constructor rebuilds it from that stream, and
 * ApplyValuesToProjectile pushes the values onto a live Projectile. Whether the owner is a player
 * is looked up once and cached until Destroy, which also unlinks the projectile and removes this
 * entry from parentNetIDDatabase. The faction and co-op checks decide which creatures the
 * projectile may hit.
 */
using System;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2 {
[Serializable]
public class ProjectileStruct : NetworkedTallowClass
{	
    /// <summary>
    /// The reader treats 0 as a no-op; the writer never emits it.
    /// </summary>
    const byte HeaderByte_DoNothing = 0;
    const byte HeaderByte_ProjectileID = 1;
    const byte HeaderByte_Position = 2;
    const byte HeaderByte_Velocity = 3;
    const byte HeaderByte_DestroyTimerData = 4;
    const byte HeaderByte_ParentTrapNetID = 5;
    const byte HeaderByte_ParentDungeonRoomNetID = 6;
    const byte HeaderByte_ParentCreatureNetID = 7;
    const byte HeaderByte_NetID = 8;
    const byte HeaderByte_FacingWest = 9;
    const byte HeaderByte_LocalZRotation = 10;
    const byte HeaderByte_OwnerTimer = 11;
    const byte HeaderByte_DamageBlob = 12;
    const byte HeaderByte_ProjectileSizeID = 13;

    const byte HeaderByte_Boomerang_TargetCreatureNetID = 14;
    const byte HeaderByte_Boomerang_SpawnPosition = 15;
    const byte HeaderByte_Boomerang_TimeElapsed = 16;
    const byte HeaderByte_Boomerang_ProjectileState = 17;

    const byte HeaderByte_ParentWeaponNetID = 18;
    
    const byte HeaderByte_ProjectileSpeed = 19;
    
    const byte HeaderByte_OnlyHitCertainFactionID = 20;

    const byte HeaderByte_ProjectileShieldStruct = 21;
    
    const byte HeaderByte_IsBouncy = 22;
    
    const byte HeaderByte_Boomerang_AboutFacePositionX = 23;

    /// <summary>
    /// Ends reading, so bytes after it stay in the reader for the caller.
    /// </summary>
    const byte HeaderByte_ContentTerminator = 255;
    
    [Header("Projectile Struct")]
    public ProjectileID id;
    public Vector2 position;
    public Vector2 velocity;
    /// <summary>
    /// Created by the field initializer, which runs before any constructor body, so the reader
    /// constructor can import timer data into it.
    /// </summary>
    public Timer ownerTimer = new Timer();
    public TimerData destroyTimerData;
    public NetID parentDungeonRoomNetID;
    public NetID parentCreatureNetID;
    public NetID parentTrapNetID;
    public SeedFactory seedFactory;
    public bool facingWest;
    public float zRotation;
    public DamageBlob damageBlob;
    /// <summary>
    /// The reader starts from the regular size and the writer omits it when regular, so both sides
    /// depend on that default.
    /// </summary>
    public ProjectileSize size;
    
    [Header("Boomerang")]
    public NetID boomerang_targetCreatureNetID;
    public Vector2 boomerang_spawnPosition;
    public float boomerang_timeElapsed;
    public BoomerangProjectileState boomerang_projectileState;
    public NetID parentWeaponNetID;
    public float boomerang_aboutFacePositionX;
    
    [Header("Projectile Shield Struct")]
    public bool hasProjectileShieldStruct;
    public ProjectileShieldStruct projectileShieldStruct;
    
    [Header("Assigned @ Runtime")]
    public Projectile projectile;
    public ProjectileSpeed speed;
    public bool isBouncy;
	public FactionID onlyHitCertainFactionID;

	/// <summary>
	/// Cache of -1 for unknown, 0 for no and 1 for yes.
	/// </summary>
	sbyte belongsToAPlayer = -1;
	public bool BelongsToAPlayer {
		get {
			if (belongsToAPlayer < 0) {
				SetBelongsToAPlayer();
			}
			return (belongsToAPlayer == 1);
		}
	}

	/// <summary>
	/// Creature ID 0 means there is no parent creature. A lookup miss is cached as 0 as well and
	/// isn't retried until Destroy resets the cache.
	/// </summary>
	void SetBelongsToAPlayer() {
		if (parentCreatureNetID.ushortValue == 0) {
			belongsToAPlayer = 0;
			return;
		}
		
		CreatureStruct parentCreatureStruct = parentNetIDDatabase.GetCreatureStruct(parentCreatureNetID);
		if (parentCreatureStruct == null) {
			belongsToAPlayer = 0;
			return;
		}
		
		belongsToAPlayer = (parentCreatureStruct.BelongsToAPlayer) ? ((sbyte) 1) : ((sbyte) 0);
	}

	public bool IsReturningToOwner {
		get {
			return boomerang_projectileState == BoomerangProjectileState.ReturningToOwner;
		}
	}

	/// <summary>
	/// Breaks the projectile's link back to this struct, resets the cached owner flag and removes
	/// the entry by netID; the null-conditional call skips removal when there is no database.
	/// </summary>
	public void Destroy() {
		// Nullify things like the projectile gameobject pointing to me
		if (projectile) {
			projectile.ProjectileStruct = null;
		}
			
		belongsToAPlayer = -1;
		parentNetIDDatabase?.RemoveProjectileStruct(netID);
	}

	/// <summary>
	/// Every value set here is one the writer treats as absent, so none of these fields are sent
	/// afterwards.
	/// </summary>
	public void NullifyBoomerangStuff() {
		boomerang_targetCreatureNetID = NetID.zero;
		boomerang_spawnPosition = Vector2.zero;
		boomerang_timeElapsed = 0f;
		boomerang_projectileState = BoomerangProjectileState.Null;
		boomerang_aboutFacePositionX = 0f;
	}

	bool IsBoomerang {
		get {
			return (id == ProjectileID.Boomerang || id == ProjectileID.Boomerang_Poison);
		}
	}
	/// <summary>
	/// Example: with onlyHitCertainFactionID Null any faction matches; if it is set, only creatures
	/// of that exact faction can be hit, and boomerangs never hit kittens.
	/// </summary>
	public bool CanHitCreatureBasedOnFaction(Creature creature) {
		// If this is a kitten, then don't hit boomerangs
		if (IsBoomerang && creature.body.IsKitten)
			return false;

		return (onlyHitCertainFactionID == FactionID.Null || onlyHitCertainFactionID == creature.Faction.id);
	}

	/// <summary>
	/// Trace: a trap projectile hits anyone; a target not owned by a player can always be hit; a
	/// player's projectile hits a player only if that player is its own parent; a creature's
	/// projectile hits players.
	/// </summary>
	public bool CanHitCreatureBasedOnCoop(Creature otherCreature) {
		// If this is from a trap, then it can hit anything.
		if (parentCreatureNetID.ushortValue == 0)
			return true;
		
		// If this isn't hostile to a player, then it can hit anyone.
		CreatureStruct otherCreatureStruct = otherCreature.creatureStruct;
		if (!otherCreatureStruct.BelongsToAPlayer)
			return true;

		// If this belongs to a player, then it can only hit its own player.
		if (BelongsToAPlayer) {
			if (otherCreatureStruct.netID == parentCreatureNetID)
				return true;

			return false;
		}
		
		// This belongs to a creature. It can hit anything.
		return true;
	}

	/// <summary>
	/// Runs once: the flag is set before anything else, and the new struct has every slot on. It is
	/// assigned before the visual shield is built because that builder reads it back through the
	/// projectile's ProjectileStruct.
	/// </summary>
	public void AttachProjectileShield(FakeProjectileID fakeProjectileID, byte totalFakeProjectiles, DynamicObjectSpinner parentSpinner) {
		// Skip if we already have one
		if (hasProjectileShieldStruct)
			return;
		
		hasProjectileShieldStruct = true;
		
		projectileShieldStruct = new ProjectileShieldStruct(fakeProjectileID, totalFakeProjectiles);
		
		if (projectile && !projectile.currentProjectileShield) {
			ProjectileShield.CreateProjectileShieldForProjectile(projectile, parentSpinner);
		}
	}

    /// <summary>
    /// Prefers the weapon's creature spawn point, then the trap's spawn point; with neither it logs
    /// an error and returns the origin.
    /// </summary>
    public static Vector2 GetWorldSpawnPosition(Weapon weapon, Trap trap) {
        // Weapon-based projectile
        if (weapon) {
            // Make the projectile, and spawn it in front of the creature
            return weapon.creature.ProjectileSpawnPosition;
        }
        
        // Trap-based projectile
        if (trap) {
            return trap.projectileSpawnPoint.position;
        }
        
        Debug.LogError("ERROR: ProjectileStruct.GetWorldSpawnPosition - both weapon and trap are null");
        return Vector2.zero;
    }
	
    /// <summary>
    /// The net ID, timers, facing, rotation and boomerang fields keep their defaults here.
    /// </summary>
    public ProjectileStruct(ProjectileID prefabID, Vector2 newWorldPosition, Vector2 newVelocity, NetID newParentDungeonRoomNetID, NetID newParentCreatureNetID, NetID newParentTrapNetID, SeedFactory newSeedFactory, DamageBlob newDamageBlob, ProjectileSize newSize, ProjectileSpeed newSpeed, bool newIsBouncy) {
        id = prefabID;
        position = newWorldPosition;
        velocity = newVelocity;
        parentDungeonRoomNetID = newParentDungeonRoomNetID;
        parentCreatureNetID = newParentCreatureNetID;
        parentTrapNetID = newParentTrapNetID;
        seedFactory = newSeedFactory;
        damageBlob = newDamageBlob;
        size = newSize;
        speed = newSpeed;
        isBouncy = newIsBouncy;
    }
	
    /// <summary>
    /// Takes only the ID, position, velocity and destroy timer from a live projectile; every other
    /// field keeps its default.
    /// </summary>
    public ProjectileStruct(Projectile projectile) {
        id = projectile.projectileID;
        position = projectile.transform.position;
        velocity = projectile.thisRigidbody.velocity;
        destroyTimerData = projectile.destroyTimer.TimerData;
    }

	/// <summary>
	/// Tags may arrive in any order and a repeated tag overwrites the earlier value; missing tags
	/// leave defaults. An unknown tag is logged and reading continues with the next byte as a tag.
	/// </summary>
	public ProjectileStruct(NetDataReader reader) {
		// Set size to normal as default
		size = db.projectileSize_regular;

		while (reader.AvailableBytes > 0) {
			byte headerByte = reader.GetByte();
			
			switch (headerByte) {
				case HeaderByte_ProjectileID:
					id = (ProjectileID) reader.GetUShort();
					break;
				case HeaderByte_Position:
					position = reader.GetVector2();
					break;
				case HeaderByte_Velocity:
					velocity = reader.GetVector2();
					break;
				case HeaderByte_DestroyTimerData:
					destroyTimerData = reader.GetTimerData();
					break;
				case HeaderByte_ParentTrapNetID:
					parentTrapNetID = new NetID(reader);
					break;
				case HeaderByte_ParentDungeonRoomNetID:
					parentDungeonRoomNetID = new NetID(reader);
					break;
				case HeaderByte_ParentCreatureNetID:
					parentCreatureNetID = new NetID(reader);
					break;
				case HeaderByte_NetID:
					netID = new NetID(reader);
					break;
				case HeaderByte_FacingWest:
					facingWest = reader.GetBool();
					break;
				case HeaderByte_LocalZRotation:
					zRotation = reader.GetFloat();
					break;
				case HeaderByte_OwnerTimer:
					TimerData ownerTimerData = reader.GetTimerData();
					ownerTimer.ImportTimerData(ownerTimerData);
					break;
				case HeaderByte_DamageBlob:
					damageBlob = new DamageBlob(reader);
					break;
				case HeaderByte_ProjectileSizeID:
					ProjectileSizeID projectileSizeID = (ProjectileSizeID) reader.GetByte();
					size = db.GetProjectileSizeByID(projectileSizeID);
					break;
				case HeaderByte_Boomerang_TargetCreatureNetID:
					boomerang_targetCreatureNetID = new NetID(reader);
					break;
				case HeaderByte_Boomerang_SpawnPosition:
					boomerang_spawnPosition = reader.GetVector2(); 
					break;
				case HeaderByte_Boomerang_TimeElapsed:
					boomerang_timeElapsed = reader.GetFloat();
					break;
				case HeaderByte_Boomerang_ProjectileState:
					boomerang_projectileState = (BoomerangProjectileState) reader.GetByte();
					break;
				case HeaderByte_ParentWeaponNetID:
					parentWeaponNetID = new NetID(reader);
					break;
				case HeaderByte_ProjectileSpeed:
					speed = (ProjectileSpeed) reader.GetByte();
					break;
				case HeaderByte_OnlyHitCertainFactionID:
					onlyHitCertainFactionID = (FactionID) reader.GetByte();
					break;
				// The nested reader consumes bytes up to its own 255 terminator, so the loop here
				// resumes at the next outer tag.
				case HeaderByte_ProjectileShieldStruct:
					hasProjectileShieldStruct = true;
					projectileShieldStruct = new ProjectileShieldStruct(reader);
					break;
				// This tag has no payload; its presence alone means true.
				case HeaderByte_IsBouncy:
					isBouncy = true;
					break;
				case HeaderByte_Boomerang_AboutFacePositionX:
					boomerang_aboutFacePositionX = reader.GetFloat();
					break;
				case HeaderByte_ContentTerminator:
					return;
				case HeaderByte_DoNothing:
					break;
				default:
					Debug.LogError("ERROR: ProjectileStruct does not have a case for header byte " + headerByte);
					break;
			}
		}
	
    }

    /// <summary>
    /// Applies position, velocity, destroy timer, facing, rotation and size, enables the collider
    /// if needed, rebuilds any boomerang track and sets bounciness last.
    /// </summary>
    public void ApplyValuesToProjectile(Projectile projectile) {
	    Transform projectileTransform = projectile.transform;
	    projectileTransform.position = position;

	    Rigidbody2D rigidbody = projectile.thisRigidbody;
	    if (rigidbody)
	        rigidbody.velocity = velocity;
        
        projectile.destroyTimer.ImportTimerData(destroyTimerData);
        
        // Only change the scale's X axis
        float xScale = (facingWest) ? (-1) : (1);
        // Only the root's X is flipped: west gives (-1, 1, 1), east gives (1, 1, 1).
        projectileTransform.localScale = new Vector3(xScale, 1, 1);
        
        Vector3 rotation = projectileTransform.localEulerAngles;
        rotation.z = zRotation;
        projectileTransform.localEulerAngles = rotation;

        // Apply size!
        float projectileSize = size.scale;
        Vector3 localSize = new Vector3(projectileSize, projectileSize, projectileSize);

        // Example: scale 1.5 facing west and not symmetrical gives (-1.5, 1.5, 1.5); with the root
        // already at -1 the two flips cancel in world space, while a symmetrical projectile stays
        // mirrored by the root alone.
        Trap parentTrap = projectile.parentTrap;
        if (!parentTrap || !parentTrap.IsOnCeiling) {
	        if (facingWest && !projectile.profile.isSymmetrical) {
		        localSize.x = -projectileSize;
	        }
        }
        // This check is to avoid animation scale - Z fighting
        Transform transformToScaleForSize = projectile.transformToScaleForSize;
        if (transformToScaleForSize.localScale != localSize) {
	        transformToScaleForSize.localScale = localSize;
        }

        // The collider is only switched on here, never off.
        if (projectile.ColliderShouldBeEnabled) {
	        projectile.thisCollider.EnableBehaviourIfNeeded();
        }
        
        // Boomerang?
        if (IsBoomerang) {
            Transform targetTransform = null;
            Vector2 nonTargetEndPosition = Vector2.zero;
            NetID targetCreatureNetID = boomerang_targetCreatureNetID;
            
            // ID 0 means no target; a target whose struct can't be found is treated the same way.
            if (targetCreatureNetID.ushortValue > 0) {
                CreatureStruct targetCreatureStruct = parentNetIDDatabase.GetCreatureStruct(targetCreatureNetID);
                if (targetCreatureStruct != null) {
                    targetTransform = targetCreatureStruct.creature.body.centerPoint.transform;
                }
            } 
            if (!targetTransform) {
                // Without a target the track ends 100 units along X from the spawn point, on the
                // side the projectile is already on. Example: spawn x 2, position x 5 gives an end
                // point at x 102 and the spawn's Y.
                float finalX = (position.x > boomerang_spawnPosition.x) ? (100) : (-100);
                nonTargetEndPosition = boomerang_spawnPosition.Plus(finalX, 0f);
            }
            
            BoomerangTrack.CreateBoomerangTrack(boomerang_spawnPosition, targetTransform, nonTargetEndPosition, projectile);
        }
        
        projectile.SetBounciness(isBouncy);
    }

    /// <summary>
    /// The ID, position, velocity, room ID, net ID, rotation, damage blob and terminator are always
    /// written; every other field is written only when it differs from the default the reader
    /// starts with. Tag order doesn't matter because the reader dispatches on each tag.
    /// </summary>
    public void AddBytesToWriter(NetDataWriter writer) {
        writer.Put(HeaderByte_ProjectileID);
        writer.Put((ushort) id);
        
	    writer.Put(HeaderByte_Position);
	    writer.Put(position);
        
	    writer.Put(HeaderByte_Velocity);
	    writer.Put(velocity);

	    // The destroy timer is sent only when a projectile is linked and its timer is still
	    // running.
	    if (projectile) {
		    Timer projectileDestroyTimer = projectile.destroyTimer;
		    if (!projectileDestroyTimer.IsDone) {
			    writer.Put(HeaderByte_DestroyTimerData);
			    writer.Put(projectileDestroyTimer.TimerData);
		    }
	    }
        
        if (parentTrapNetID.ushortValue > 0) {
		    writer.Put(HeaderByte_ParentTrapNetID);
		    parentTrapNetID.AddBytesToWriter(writer);
        }

	    writer.Put(HeaderByte_ParentDungeonRoomNetID);
	    parentDungeonRoomNetID.AddBytesToWriter(writer);

        if (parentCreatureNetID.ushortValue > 0) {
	        writer.Put(HeaderByte_ParentCreatureNetID);
	        parentCreatureNetID.AddBytesToWriter(writer);
        }

	    writer.Put(HeaderByte_NetID);
	    netID.AddBytesToWriter(writer);

	    // False is never written because the reader already defaults to it.
	    if (facingWest) {
		    writer.Put(HeaderByte_FacingWest);
		    writer.Put(facingWest);
	    }

	    writer.Put(HeaderByte_LocalZRotation);
	    writer.Put(zRotation);

        // Sent only while running with a duration, the opposite of the condition
        // ProjectileParentCollisionEnabler treats as finished.
        if (!ownerTimer.IsDone && ownerTimer.HasDuration) {
	        writer.Put(HeaderByte_OwnerTimer);
	        TimerData ownerTimerData = ownerTimer.TimerData;
	        writer.Put(ownerTimerData);
        }

	    writer.Put(HeaderByte_DamageBlob);
	    damageBlob.AddBytesToWriter(writer);
	    
	    // Compared by reference to the database's regular size.
	    if (size != db.projectileSize_regular) {
		    writer.Put(HeaderByte_ProjectileSizeID);
		    writer.Put((byte) size.id);
	    }
	    
	    if (boomerang_targetCreatureNetID.ushortValue > 0) {
		    writer.Put(HeaderByte_Boomerang_TargetCreatureNetID);
		    boomerang_targetCreatureNetID.AddBytesToWriter(writer);
	    }
	    
	    if (boomerang_spawnPosition != Vector2.zero) {
		    writer.Put(HeaderByte_Boomerang_SpawnPosition);
		    writer.Put(boomerang_spawnPosition);
	    }
	    
	    // Only positive values are sent, so a negative time elapsed arrives as zero.
	    if (boomerang_timeElapsed > 0f) {
		    writer.Put(HeaderByte_Boomerang_TimeElapsed);
		    writer.Put(boomerang_timeElapsed);
	    }
	    
	    if (boomerang_projectileState != BoomerangProjectileState.Null) {
		    writer.Put(HeaderByte_Boomerang_ProjectileState);
		    writer.Put((byte) boomerang_projectileState);
	    }

	    if (parentWeaponNetID.ushortValue > 0) {
		    writer.Put(HeaderByte_ParentWeaponNetID);
		    parentWeaponNetID.AddBytesToWriter(writer);
	    }

	    if (speed != ProjectileSpeed.Default) {
		    writer.Put(HeaderByte_ProjectileSpeed);
		    writer.Put((byte) speed);
	    }

	    if (onlyHitCertainFactionID != FactionID.Null) {
		    writer.Put(HeaderByte_OnlyHitCertainFactionID);
		    writer.Put((byte) onlyHitCertainFactionID);
	    }

	    if (hasProjectileShieldStruct) {
		    writer.Put(HeaderByte_ProjectileShieldStruct);
		    projectileShieldStruct.AddBytesToWriter(writer);   
	    }

	    // The tag alone carries the value, matching the reader.
	    if (isBouncy) {
		    writer.Put(HeaderByte_IsBouncy);
	    }

	    if (boomerang_aboutFacePositionX != 0f) {
		    writer.Put(HeaderByte_Boomerang_AboutFacePositionX);
		    writer.Put(boomerang_aboutFacePositionX);
	    }

	    // Lets a reader embedded in a larger message stop here.
	    writer.Put(HeaderByte_ContentTerminator);
    }
}
}
