/*
 * Sets up a game and database with physical, fire and poison elements, both factions, the poison
 * debuff profile, sounds and particles. It then hits inactive enemy creatures with DamageBlobs
 * through CreatureStruct.ReceiveDamage or through a trap's collision handler. Time-based effects,
 * the poison ticks and the trap's pause, move forward only through Wait, which runs PlayerLoop
 * frames. Hits that must land inside a physics step are handed to a PhysicsStep component. The
 * generic seed factory is re-seeded before rolls, so blobs rolled from the same attacker stats
 * start from the same base amount.
 */
using UnityEngine;
using Xunit;

namespace Tallowmere2.Tests
{
    /// <summary>
    /// Hits on a creature: elements, resistances, crits and deathstrike rolls, poison ticks, traps.
    /// The scene holds what ReceiveDamage reads: the game, the database with its elements and
    /// debuff registry, and an offline enemy creature kept inactive (so no Awake/Update runs).
    /// </summary>
    public class DamageTests : GameTest
    {
        readonly Game game;
        readonly Database db;

        public DamageTests()
        {
            var root = new GameObject("scene");
            root.SetActive(false);
            Device.Global = root.AddComponent<Device>();
            game = Game.Global = root.AddComponent<Game>();
            db = Database.Global = root.AddComponent<Database>();
            db.database2 = root.AddComponent<Database2>();
            game.dungeonRoomTransitioner = root.AddComponent<DungeonRoomTransitioner>();
            game.floatingTextFactory = root.AddComponent<FloatingTextFactory>();
            game.option_showFloatingText = root.AddComponent<Option_ShowFloatingText>();
            game.option_blood = root.AddComponent<Option_Blood>();
            // A fixed seed keeps the rolled damage the same from run to run.
            game.seedFactory_generic.Init(1234);
            game.soundEffectPlayer = root.AddComponent<SoundEffectPlayer>();
            var sound = new GameObject("sound");
            sound.SetActive(false);
            db.soundEffectInstancePrefab = sound.AddComponent<SoundEffectInstance>();
            db.soundEffectInstancePrefab.audioSource = sound.AddComponent<AudioSource>();
            db.database2.soundEffect_poisonTick = root.AddComponent<SoundEffectProfile>();
            db.deathstrikeSound = root.AddComponent<SoundEffectProfile>();
            game.flashOfLightParticles = root.AddComponent<ParticleSystem>();
            // Game keeps its deathstrike particle system in a non-public field, so it is set by
            // reflection.
            typeof(Game).GetField("deathstrikeParticles", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(game, root.AddComponent<ParticleSystem>());
            game.queuedCreatureSlayer = root.AddComponent<QueuedCreatureSlayer>();
            db.element_physical = root.AddComponent<Element_Physical>();
            db.element_physical.id = ElementID.Physical;
            db.element_fire = root.AddComponent<Element_Fire>();
            db.element_fire.id = ElementID.Fire;
            db.element_poison = root.AddComponent<Element_Poison>();
            db.element_poison.id = ElementID.Poison;
            db.decalGroup_bloodSplats = root.AddComponent<DecalGroup>();
            db.decalGroup_bloodSplats.decalType = DecalType.Blood;
            db.faction_light = root.AddComponent<Faction_Light>();
            db.faction_light.id = FactionID.Light;
            db.faction_dark = root.AddComponent<Faction_Dark>();
            db.faction_dark.id = FactionID.Dark;
            Debuff.RebuildDebuffsForDatabase(db);
            var poisonProfile = root.AddComponent<BuffProfile>();
            poisonProfile.goodness = BuffGoodness.IsBad;
            db.debuffProfiles.Add(DebuffID.Poisoned, poisonProfile);
        }

        CreatureStruct NewEnemy(uint health)
        {
            var go = new GameObject("enemy");
            // The enemy's GameObject is inactive and its AI disabled, so nothing on it runs by
            // itself during Wait frames.
            go.SetActive(false);
            var creature = go.AddComponent<Creature>();
            var body = go.AddComponent<CreatureBody>();
            creature.body = body;
            body.creature = creature;
            body.profile = go.AddComponent<CreatureBodyProfile>();
            body.thisRigidbody = go.AddComponent<Rigidbody2D>();
            body.centerPoint = body.exclamationPoint = go.transform;
            creature.healthRegenTicker = go.AddComponent<HealthRegenTicker>();
            creature.healthRegenTicker.creature = creature;
            creature.ai = go.AddComponent<CreatureAI>();
            creature.ai.enabled = false;
            creature.alterantRebuilder = go.AddComponent<AlterantRebuilder>();
            body.spriteHitFlasher = go.AddComponent<SpriteHitFlasher>();
            body.shaker = go.AddComponent<Shaker>();
            body.neckRotator = go.AddComponent<NeckRotator>();
            // The creature is built with the given health on the dark faction; the hits in these
            // tests carry FactionID.Light.
            var cs = new CreatureStruct(null, null, body, null, Vector2.zero, Vector2.zero, health, null, Vector2.zero, false, 0, 0, 0, 1, false, new NetID(NetIDType.Master, 5), 0, db.faction_dark, false, CreatureSpawnType.Regular);
            // Max health is set equal to the starting health, for example 100 and 100.
            cs.AlterantTracker.maxHealth = health;
            cs.creature = creature;
            // The creature and its struct refer to each other; tests later reach the creature
            // through enemy.creature.
            creature.creatureStruct = cs;
            return cs;
        }

        /// <summary>Frames of a quarter second each (the host caps a frame at a third).</summary>
        static void Wait(float seconds)
        {
            // Runs whole quarter-second frames until the time is used up. Wait(1f) runs 4 frames
            // and Wait(0.75f) runs 3, and any time left under 0.25 still takes a full frame, so
            // Wait(0.1f) runs 1.
            for (; seconds > 0f; seconds -= 0.25f) { PlayerLoop.RunFrame(0.25f); }
        }

        /// <summary>Runs its hits once, inside the physics step, where the game's collisions deliver them.</summary>
        sealed class PhysicsStep : MonoBehaviour
        {
            public System.Action hits;
            /// <summary>
            /// hits is cleared after it runs, so later physics steps of the same object do nothing.
            /// </summary>
            void FixedUpdate() { hits?.Invoke(); hits = null; }
        }

        void Hit(CreatureStruct target, DamageBlob blob)
        {
            // Hits with no attacker and a light-faction last hit, and fails the test if
            // ReceiveDamage returns false.
            Assert.True(target.ReceiveDamage(null, Vector2.zero, blob, null, new LastHitInfo(InventoryItemID.Null, blob.ElementID, FactionID.Light)));
        }

        [Fact]
        public void ResistancesAreFlatPerElementAndLeaveAtLeastOne()
        {
            CreatureStruct enemy = NewEnemy(100);
            AlterantTracker at = enemy.AlterantTracker;
            // Fire stacks all three resistances: 3 for all, 2 for fire and 1 for elemental, 6 in
            // total.
            at.coreAttribute_allResist.amount = 3;
            at.coreAttribute_fireResist.amount = 2;
            at.coreAttribute_elementalResist.amount = 1;

            Hit(enemy, new DamageBlob(10, InventoryItemID.Null, db.element_fire));
            Assert.Equal(96u, enemy.currentHealth);     // 10 - (3 + 2 + 1)
            // Only the all-resist applies to physical, so 10 - 3 = 7 comes off and 96 becomes 89;
            // fire resist does not count here either.
            Hit(enemy, new DamageBlob(10, InventoryItemID.Null, db.element_physical));
            Assert.Equal(89u, enemy.currentHealth);     // elemental resist does not count against physical
            // 5 - 6 would go below zero, yet one point still comes off.
            Hit(enemy, new DamageBlob(5, InventoryItemID.Null, db.element_fire));
            Assert.Equal(88u, enemy.currentHealth);     // fully resisted still takes 1
        }

        [Fact]
        public void RolledCritDoublesTheHitAndAddsExtraCritDamageUnlessDeathstrikeWins()
        {
            CreatureStruct attacker = NewEnemy(100);
            AlterantTracker at = attacker.AlterantTracker;
            at.baseAttackPower = 50;
            // Each blob is rolled right after Init(7), so all three share one base roll and differ
            // only through the crit and deathstrike attributes.
            game.seedFactory_generic.Init(7);
            DamageBlob plain = new DamageBlob(at, InventoryItemID.Null, db.element_fire);

            at.coreAttribute_critChance.amount = 100;
            at.coreAttribute_extraCritDamage.amount = 3;
            game.seedFactory_generic.Init(7);
            DamageBlob crit = new DamageBlob(at, InventoryItemID.Null, db.element_fire);

            Assert.False(plain.isCrit);
            // A baseAttackPower of 50 with its roll lands between 45 and 55.
            Assert.InRange(plain.amount, 45u, 55u);
            Assert.True(crit.isCrit);
            // Worked example: a base of 50 gives 50 * 2 + 3 = 103.
            Assert.Equal(plain.amount * 2 + 3, crit.amount);
            Assert.Equal(ElementID.Fire, crit.ElementID);

            // With deathstrike also at 100, the deathstrike is taken in place of the crit, and the
            // amount stays the plain roll.
            at.coreAttribute_deathstrikeChance.amount = 100;
            game.seedFactory_generic.Init(7);
            DamageBlob deathstrike = new DamageBlob(at, InventoryItemID.Null, db.element_fire);
            Assert.True(deathstrike.isDeathstrike);
            Assert.False(deathstrike.isCrit);
            Assert.Equal(plain.amount, deathstrike.amount);

            // A plain hit first does not use up the attacker's deathstrike on that target.
            CreatureStruct target = NewEnemy(1000);
            var lastHit = new LastHitInfo(InventoryItemID.Null, ElementID.Fire, FactionID.Dark);
            // Both hits come from the same attacker in one physics step. The plain hit of 45 to 55
            // leaves 945 to 955, and the deathstrike after it still takes the target to 0.
            new GameObject("physics").AddComponent<PhysicsStep>().hits = () =>
            {
                target.ReceiveDamage(attacker.creature, Vector2.zero, plain, null, lastHit);
                target.ReceiveDamage(attacker.creature, Vector2.zero, deathstrike, null, lastHit);
            };
            // One 0.25 s frame runs the PhysicsStep's FixedUpdate, and both hits with it.
            Wait(0.25f);
            Assert.Equal(0u, target.currentHealth);
        }

        [Fact]
        public void PoisonHitQueuesOneDebuffThatTicksItsDamage()
        {
            CreatureStruct enemy = NewEnemy(100);
            DamageBlob blob = new DamageBlob(10, InventoryItemID.Null, db.element_poison);
            // The poison profile built from 6 sets the damage of each tick, as the 90, 84 and 78
            // steps below show.
            blob.ImportDamageProfile(DamageProfile_Debuff.CreateDamageProfileForPoison(6));

            Hit(enemy, blob);
            Assert.Equal(90u, enemy.currentHealth);
            // The hit only queues the debuff on the body; it is applied here by hand through
            // __ApplyDebuff.
            PendingDebuffData pending = Assert.Single(enemy.creature.body.debuffsToAdd);
            enemy.__ApplyDebuff(pending);
            var poison = Assert.IsType<Debuff_Poisoned>(enemy.debuffs[DebuffID.Poisoned]);

            // Four ticks over four seconds, one every 0.8 s.
            poison.OnUpdate();
            // An update straight after the debuff is applied deals nothing. Each Wait(1f) of four
            // frames then lets one 6-point tick through: 90 becomes 84, then 78.
            Assert.Equal(90u, enemy.currentHealth);
            Wait(1f);
            poison.OnUpdate();
            Assert.Equal(84u, enemy.currentHealth);
            Wait(1f);
            poison.OnUpdate();
            Assert.Equal(78u, enemy.currentHealth);

            // Already poisoned: another poison hit queues nothing.
            enemy.creature.body.debuffsToAdd.Clear();
            Hit(enemy, blob);
            Assert.Empty(enemy.creature.body.debuffsToAdd);

            // Immune: nothing is queued either.
            CreatureStruct immune = NewEnemy(100);
            immune.AlterantTracker.hasPoisonImmunity = true;
            Hit(immune, blob);
            Assert.Empty(immune.creature.body.debuffsToAdd);
        }

        [Fact]
        public void TrapTouchingACreatureHurtsItThenSparesItForAMoment()
        {
            CreatureStruct enemy = NewEnemy(100);
            Creature creature = enemy.creature;
            creature.trapDamageNullifier = new GameObject("nullifier").AddComponent<TrapDamageNullifier>();
            var box = creature.gameObject.AddComponent<BoxCollider2D>();
            // A CreatureCollider on the same GameObject as the box links that collider to the
            // creature's body.
            box.gameObject.AddComponent<CreatureCollider>().creatureBody = creature.body;

            var trapObject = new GameObject("spikes");
            trapObject.SetActive(false);
            Trap spikes = trapObject.AddComponent<Trap>();
            spikes.id = DungeonRoomObjectID.Trap_Spikes;
            // The trap rolls from its own SeedFactory seeded with 3, not from the game's generic
            // one.
            var sf = new SeedFactory();
            sf.Init(3);
            spikes.trapStruct = new TrapStruct(spikes, Vector2.zero, TrapPositionID.Floor, sf);
            spikes.trapStruct.AlterantTracker.baseAttackPower = 10;
            var trapCollider = trapObject.AddComponent<TrapCollider>();
            trapCollider.parentTrap = spikes;
            // OnCollisionEnter2D is non-public, so each Touch calls it by reflection with a
            // Collision2D whose collider is the enemy's box.
            void Touch() => typeof(TrapCollider).GetMethod("OnCollisionEnter2D", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(trapCollider, new object[] { new Collision2D { collider = box } });

            Touch();
            Assert.InRange(enemy.currentHealth, 89u, 91u);     // 10 ± 10% physical
            uint afterFirst = enemy.currentHealth;
            Touch();
            Assert.Equal(afterFirst, enemy.currentHealth);     // spared for 0.65 s
            // Three quarter-second frames make 0.75 s, past the 0.65 s pause, so the next touch
            // hurts again.
            Wait(0.75f);
            Touch();
            Assert.True(enemy.currentHealth < afterFirst);
        }
    }
}
