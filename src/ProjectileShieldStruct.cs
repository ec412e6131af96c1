/*
 * Stores which fake projectile a projectile shield uses and an on/off flag per slot, and
 * serializes both as tagged fields ending in a 255 terminator. The terminator lets this reader
 * stop inside a larger ProjectileStruct stream and hand the remaining bytes back to it.
 */
using LiteNetLib.Utils;

namespace Tallowmere2 {
public struct ProjectileShieldStruct
{
	const byte HeaderByte_FakeProjectileID = 1;
	const byte HeaderByte_FakeProjectiles = 2;
	const byte HeaderByte_ContentTerminator = 255;

	public FakeProjectileID fakeProjectileID;
	public bool[] fakeProjectiles;

	/// <summary>
	/// New shields start with every slot switched on.
	/// </summary>
	public ProjectileShieldStruct(FakeProjectileID newFakeProjectileID, byte totalFakeProjectiles) {
		fakeProjectileID = newFakeProjectileID;
		
		fakeProjectiles = new bool[totalFakeProjectiles];
		for (int i=0; i<totalFakeProjectiles; i++) {
			fakeProjectiles[i] = true;
		}
	}

	/// <summary>
	/// Fields are set first because a struct constructor must assign them all before returning; an
	/// unknown tag is skipped as a single byte.
	/// </summary>
	public ProjectileShieldStruct(NetDataReader reader) {
		// Placeholders
		fakeProjectileID = FakeProjectileID.Null;
		fakeProjectiles = new bool[0];
		
		while (reader.AvailableBytes > 0) {
			byte headerByte = reader.GetByte();
			switch (headerByte) {
				case HeaderByte_FakeProjectileID:
					fakeProjectileID = (FakeProjectileID) reader.GetUShort();
					break;
				case HeaderByte_FakeProjectiles:
					byte totalFakeProjectiles = reader.GetByte();
					fakeProjectiles = new bool[totalFakeProjectiles];
					for (byte j=0; j<totalFakeProjectiles; j++) {
						fakeProjectiles[j] = reader.GetBool();						
					}
					break;
				case HeaderByte_ContentTerminator:
					return;
			}
		}		
	}

	/// <summary>
	/// Example: three slots give 1, the ushort ID, 2, 3, three bools and 255, which is nine bytes.
	/// </summary>
	public void AddBytesToWriter(NetDataWriter writer) {
		writer.Put(HeaderByte_FakeProjectileID);
		writer.Put((ushort) fakeProjectileID);
		
		writer.Put(HeaderByte_FakeProjectiles);
		writer.Put((byte) fakeProjectiles.Length);
		for (byte i=0; i<fakeProjectiles.Length; i++) {
			writer.Put(fakeProjectiles[i]);
		}
		
		writer.Put(HeaderByte_ContentTerminator);
	}
}
}
