namespace Tallowmere2
{
	/// <summary>
	/// Marks a message that only makes sense inside a running game: its handler reads
	/// gameStruct.netIDDatabase without a null check, so the receiving side must drop the packet
	/// when the sender has no GameStruct.
	/// </summary>
	public interface INetworkMessage_SenderMustHaveGameStruct
	{
	}
}
