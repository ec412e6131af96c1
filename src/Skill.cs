/*
 * Base class for learnable skills: it holds the points invested, formats the skill's subtitle,
 * caps upgrades at a per-skill maximum, and writes and reads a skill as bytes for the network.
 * Subclasses supply the ID, maximum points, detail rows, a fresh copy through NewSkill, and any
 * extra bytes. A rebuild fills the database's skill table with one prototype per skill, and
 * reading a skill looks up that prototype by ID and asks it for a new instance before loading
 * values. The byte layout is a ushort ID, then tagged fields ended by 255, then subclass data, and
 * the reader and writer must keep that order.
 */
using LiteNetLib.Utils;
using System;
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
    /// <summary>
    /// Skills are Alterants. A player or NPC can learn a Skill, and due to being an Alterant, this means that when they are alive, they can impact creature behaviour.
    /// </summary>
    public class Skill : Alterant
    {
        /// <summary>
        /// This tag byte marks the points value in the tagged section. Since 0 is read as padding
        /// and 255 as the terminator, new tags need other values.
        /// </summary>
        private const byte HeaderByte_PointsInvested = 1;

        /// <summary>
        /// This is the rank the owner has reached, from 0, meaning not learned, up to
        /// MaximumPoints.
        /// </summary>
        [Header("Skill")]
        public byte pointsInvested;

        public static void RebuildSkillsForDatabase(Database db)
        {
            // Clearing first makes a rebuild replace the table instead of adding to it. Each entry
            // is a prototype that is later copied through NewSkill.
            var dictSkills = db.dict_skills;
            dictSkills.Clear();

            // Add your skills here.
            dictSkills.Add(SkillID.Lifeleech, new Skill_Lifeleech());
            dictSkills.Add(SkillID.Swiftness, new Skill_Swiftness());
            dictSkills.Add(SkillID.Knockback, new Skill_Knockback());
        }

        /// <summary>
        /// Subclasses must override this; the base logs an error and returns Null, which would make
        /// Profile look up the Null skill.
        /// </summary>
        public virtual SkillID SkillID
        {
            get
            {
                Debug.LogError("ERROR: SkillID has not been overridden for " + GetType().Name);
                return Tallowmere2.SkillID.Null;
            }
        }

        public SkillProfile Profile
        {
            get
            {
                return db.GetSkillProfile(SkillID);
            }
        }

        public virtual string Name
        {
            get
            {
                return Profile.Name;
            }
        }

        public string Subtitle
        {
            get
            {
                StringBuilder subtitle = new StringBuilder();
                // With 2 of 5 points, the subtitle is the passive label, the language's spaced
                // bullet, and then the rank text with its [number] placeholder replaced by 2/5.
                subtitle.Add(GetString("Skill_PassiveSkill")).Add(game.CurrentLanguage.spaceBulletSpace);
                if (pointsInvested > 0)
                {
                    subtitle.Add(GetString("Skill_RankX"));
                    subtitle.Replace("[number]", pointsInvested + "/" + MaximumPoints);
                }
                else
                {
                    // With no points, the rank is left out and a not-learned label follows the
                    // bullet instead.
                    subtitle.Add(GetString("COMMON_NotYetLearned"));
                }

                return subtitle.ToString();
            }
        }

        public virtual string Description
        {
            get
            {
                return Profile.Description;
            }
        }

        public bool CanBeUpgraded
        {
            get
            {
                return pointsInvested < MaximumPoints;
            }
        }

        /// <summary>
        /// This does nothing once the maximum is reached; callers can check CanBeUpgraded first.
        /// </summary>
        public void InvestPoint()
        {
            if (pointsInvested < MaximumPoints)
            {
                pointsInvested++;
            }
        }

        /// <summary>
        /// The maximum is one point unless a subclass overrides it; Knockback uses 3 and Lifeleech
        /// uses 5.
        /// </summary>
        public virtual byte MaximumPoints
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Skills with no rank table get a new empty array on each read.
        /// </summary>
        public virtual SkillDetail[] Details
        {
            get
            {
                return new SkillDetail[0];
            }
        }

        /// <summary>
        /// This reads in the writer's order: the ID picks the prototype, NewSkill makes the
        /// instance, then the tagged fields are read, and finally the subclass fields.
        /// </summary>
        public static Skill NewFromReader(NetDataReader reader)
        {
            SkillID skillID = (SkillID)reader.GetUShort();
            var skill = Database.Global.GetSkillByID(skillID).NewSkill();
            skill.ImportValuesFromReader(reader);
            skill._ImportValuesFromReader(reader);
            return skill;
        }

        /// <summary>
        /// Subclasses must override this to return a new instance of themselves; the base logs an
        /// error and returns null.
        /// </summary>
        public virtual Skill NewSkill()
        {
            Debug.LogError("ERROR: Skill.NewSkill has not been overridden for " + GetType().Name);
            return null;
        }

        public void ImportValuesFromReader(NetDataReader reader)
        {
            // This reads tag bytes until it reaches the 255 terminator or the end of the data. Tag
            // 0 is skipped, and a tag with no matching case also falls through, so the loop reads
            // the next byte as another tag.
            while (reader.AvailableBytes > 0)
            {
                switch (reader.GetByte())
                {
                    case HeaderByte_PointsInvested:
                        pointsInvested = reader.GetByte();
                        break;

                    // Returning here leaves the reader just past the terminator, where
                    // _ImportValuesFromReader expects the subclass bytes to start.
                    case 255:
                        return;

                    case 0:
                        break;
                }
            }
        }

        public virtual void _ImportValuesFromReader(NetDataReader reader) { }

        /// <summary>
        /// For 3 points, the tagged section is 1, 3, 255. At 0 points only 255 is written, and the
        /// reader then keeps the 0 that a new instance starts with.
        /// </summary>
        public void AddBytesToWriter(NetDataWriter writer)
        {
            writer.Put((ushort)SkillID);
            if (pointsInvested > 0)
            {
                writer.Put(HeaderByte_PointsInvested);
                writer.Put(pointsInvested);
            }
            writer.Put((byte)255);

            _AddBytesToWriter(writer);
        }
        /// <summary>
        /// This is empty by default, so skills without extra state write nothing after the
        /// terminator. A subclass that overrides it must read the same bytes back in
        /// _ImportValuesFromReader.
        /// </summary>
        public virtual void _AddBytesToWriter(NetDataWriter writer)
        {

        }
    }
}
