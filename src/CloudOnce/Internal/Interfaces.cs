/*
 * Contracts for converting objects to and from JSONObject and for flushing, loading or resetting
 * persisted state.
 */
namespace CloudOnce.Internal
{
    public interface IJsonDeserializable
    {
        void FromJSONObject(JSONObject jsonObject);
    }

    public interface IJsonSerializable
    {
        JSONObject ToJSONObject();
    }

    public interface IPersistent
    {
        void Flush();
        void Load(bool force = false);
        void Reset();
    }
}
