/*
 * Replaces each [x] in this offering's post-received lines with its effect's base damage; with a
 * base damage of 12, "+[x]" becomes "+12".
 */
namespace Tallowmere2
{
	public class Offering_AttackPowerSword : Offering
	{
		private const string x = "[x]";

		protected override void ReplaceVariablesInPostReceivedStrings(string[] postReceivedStrings)
		{
			uint attackPower = profile.offeringID.OfferingEffect().BaseDamage;
			for (int i = 0; i < postReceivedStrings.Length; i++)
			{
				string psr = postReceivedStrings[i];
				if (psr.Contains(x))
				{
					postReceivedStrings[i] = psr.Replace(x, attackPower.ToString());
				}
			}
		}
	}
}
