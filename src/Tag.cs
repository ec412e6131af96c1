/*
 * Holds the game's object tag names as string constants, each equal to its own identifier. It also
 * fills the database's TagID-to-string map, so code can look a tag up by ID instead of writing the
 * string. RebuildTagsForDatabase adds 26 pairs, one for each constant.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
    public class Tag
    {
        public const string Kitten01 = "Kitten01";
        public const string Kitten02 = "Kitten02";
        public const string Kitten03 = "Kitten03";
        public const string Kitten04 = "Kitten04";
        public const string Kitten05 = "Kitten05";
        public const string Kitten06 = "Kitten06";
        public const string Kitten07 = "Kitten07";
        public const string Kitten08 = "Kitten08";
        public const string Kitten09 = "Kitten09";
        public const string Door_East_1 = "Door_East_1";
        public const string Door_East_2 = "Door_East_2";
        public const string HomeRoomMerchant = "HomeRoomMerchant";
        public const string Key = "Key";
        public const string DoorCollider = "DoorCollider";
        public const string Cultist01 = "Cultist01";
        public const string Cultist02 = "Cultist02";
        public const string LadyTallowmere = "LadyTallowmere";
        public const string LockedAreaKitten = "LockedAreaKitten";
        public const string SpikeTrapCollider = "SpikeTrapCollider";
        public const string DevDot = "DevDot";
        public const string CutsceneCanvas = "CutsceneCanvas";
        public const string FORCE_CURVED_IPHONE = "FORCE_CURVED_IPHONE";
        public const string FORCE_ANDROID_DEVICE_MODEL = "FORCE_ANDROID_DEVICE_MODEL";
        public const string FeedbackButton = "FeedbackButton";
        public const string Projectile_Boomerang = "Projectile_Boomerang";
        public const string Kitten_DemoEnd = "Kitten_DemoEnd";

        /// <summary>
        /// The map is cleared first so this can run more than once. Dictionary.Add throws on a key
        /// that is already present, so without the Clear a second call would fail on the first
        /// pair. Adding a tag means adding a constant, a matching TagID and a line here. Each TagID
        /// must be distinct, or Add throws.
        /// </summary>
        public static void RebuildTagsForDatabase( Database db )
        {
            Dictionary<TagID, string> tags = db.tags;
            tags.Clear();
            tags.Add( TagID.Kitten01, Kitten01 );
            tags.Add( TagID.Kitten02, Kitten02 );
            tags.Add( TagID.Kitten03, Kitten03 );
            tags.Add( TagID.Kitten04, Kitten04 );
            tags.Add( TagID.Kitten05, Kitten05 );
            tags.Add( TagID.Kitten06, Kitten06 );
            tags.Add( TagID.Kitten07, Kitten07 );
            tags.Add( TagID.Kitten08, Kitten08 );
            tags.Add( TagID.Kitten09, Kitten09 );
            tags.Add( TagID.Door_East_1, Door_East_1 );
            tags.Add( TagID.Door_East_2, Door_East_2 );
            tags.Add( TagID.HomeRoomMerchant, HomeRoomMerchant );
            tags.Add( TagID.Key, Tag.Key );
            tags.Add( TagID.DoorCollider, DoorCollider );
            tags.Add( TagID.Cultist01, Cultist01 );
            tags.Add( TagID.Cultist02, Cultist02 );
            tags.Add( TagID.LadyTallowmere, LadyTallowmere );
            tags.Add( TagID.LockedAreaKitten, LockedAreaKitten );
            tags.Add( TagID.SpikeTrapCollider, SpikeTrapCollider );
            tags.Add( TagID.DevDot, DevDot );
            tags.Add( TagID.CutsceneCanvas, CutsceneCanvas );
            tags.Add( TagID.FORCE_CURVED_IPHONE, FORCE_CURVED_IPHONE );
            tags.Add( TagID.FORCE_ANDROID_DEVICE_MODEL, FORCE_ANDROID_DEVICE_MODEL );
            tags.Add( TagID.FeedbackButton, FeedbackButton );
            tags.Add( TagID.Projectile_Boomerang, Tag.Projectile_Boomerang );
            tags.Add( TagID.Kitten_DemoEnd, Kitten_DemoEnd );
        }
    }
}
