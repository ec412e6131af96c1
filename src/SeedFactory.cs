/*
 * Wraps Unity's global random generator so each instance keeps its own sequence: every draw loads
 * the saved Random.state, draws, and stores the advanced state back. Init must run first to seed
 * that state, from a fresh system random number, from text or from an int. Instances can also be
 * built from JSON, keeping the source text.
 */
using UnityEngine;

namespace Tallowmere2
{
    [System.Serializable]
    public class SeedFactory : TallowClass
    {
        [Header("Seed Factory")]
        public string initialSeed_string = "";
        public int initialSeed_int;
        public Random.State state;

        [Header("Assigned @ Runtime")]
        public bool hasBeenInitialised;
        string jsonStringFromReader;
        public string JsonStringFromReader { get { return jsonStringFromReader; } set { jsonStringFromReader = value; } }

        public static SeedFactory CreateSeedFactoryFromJsonString(string jsonString)
        {
            SeedFactory newSeedFactory = JsonUtility.FromJson<SeedFactory>(jsonString);
            newSeedFactory.JsonStringFromReader = jsonString;
            return newSeedFactory;
        }

        public void Init()
        {
            System.Random r = new System.Random();
            // Next's upper bound is exclusive, so int.MaxValue itself is never chosen.
            int      seed_int = r.Next(int.MinValue, int.MaxValue);
            Init(seed_int);
        }

        public void Init(string newString)
        {
            if(Has.Length(newString))
            {
                initialSeed_string = newString;
                int seed_int;
                // Text counts as numeric only if it parses and prints back identically. Example:
                // "42" seeds with 42, while "042" or "+42" seed with the string's GetHashCode.
                if(int.TryParse(initialSeed_string, out seed_int) && seed_int.ToString() == initialSeed_string)
                {
                    Init(seed_int);
                }
                else
                {
                    int hash = initialSeed_string.GetHashCode();
                    Init(hash);
                }
            }
            else
            {
                // Text failing Has.Length falls back to a random seed.
                Init();
            }
        }

        public void Init(int seed)
        {
            initialSeed_int = seed;
            Random.InitState(initialSeed_int);
            // The state right after seeding is captured, so later draws continue this sequence
            // even if other code uses Random in between.
            state = Random.state;
            hasBeenInitialised = true;
        }

        public float GetRandomFloat(float minInclusive, float maxInclusive)
        {
            Random.state = state;
            float result = Random.Range(minInclusive, maxInclusive); //Random.Range INCLUDES THE MAX! Jeez!
            state        = Random.state;
            return result;
        }

        public int GetRandomInt(int minInclusive, int maxExclusive)
        {
            Random.state = state;
            int result   = Random.Range(minInclusive, maxExclusive); //Random.Range DOES NOT INCLUDE THE MAX! Jeez!
            state        = Random.state;
            return result;
        }

        public bool LuckyRoll(byte luck)
        {
            // The roll runs 0 to 100 inclusive, so luck L wins on L + 1 of 101 outcomes. Example:
            // luck 0 still wins on a roll of 0, and luck 100 or more always wins.
            int roll = GetRandomInt(0, 101);
            return roll <= luck;
        }

        public ushort GetRandomUShort()
        {
            Random.state = state;
            // The int overload excludes 65535, so results run from 0 to 65534.
            ushort result = (ushort)Random.Range(0, 65535);
            state         = Random.state;
            return result;
        }

        public Vector2 GetRandomPointInsideCircle()
        {
            Random.state = state;
            Vector2 result = Random.insideUnitCircle;
            state          = Random.state;
            return result;
        }
    }
}
