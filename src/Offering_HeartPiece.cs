namespace Tallowmere2 {
    public class Offering_HeartPiece : Offering {
        /// <summary>
        /// Placeholder in the post-received strings that gets replaced with the max health
        /// increase.
        /// </summary>
        const string x = "[x]";

        protected override void ReplaceVariablesInPostReceivedStrings(string[] postReceivedStrings) {
            //This is so we can replace text like [number] with actual values, according to the OfferingID
            var healthIncrease = profile.offeringID.OfferingEffect().MaxHealthIncrease;

            for (int i = 0; i < postReceivedStrings.Length; i++) {
                string s = postReceivedStrings[i];
                // Only strings holding the placeholder are rewritten; the others keep their
                // original entries.
                if (s.Contains(x))
                    postReceivedStrings[i] = s.Replace(x, healthIncrease.ToString());
            }
        }
    }
}
