// Stand-in for the part of the CloudOnce plugin that is not in src/CloudOnce. No cloud service is
// behind it.
namespace CloudOnce
{
    /// <summary>One achievement: its internal name and the ID the store platform knows it by.</summary>
    public sealed class UnifiedAchievement
    {
        public UnifiedAchievement(string internalId, string platformId)
        {
            ID = platformId;
        }

        public string ID { get; }
    }

    /// <summary>The answer to a cloud request: a result, or an error when the cloud is unavailable.</summary>
    public class CloudRequestResult<T>
    {
        public CloudRequestResult(T result, string error)
        {
            Result = result;
            Error = error;
        }

        public T Result { get; }
        public string Error { get; }
    }
}

namespace CloudOnce.Internal
{
    /// <summary>The plugin's JSON value, named by its (de)serialization interfaces in src/CloudOnce.</summary>
    public class JSONObject
    {
    }
}
