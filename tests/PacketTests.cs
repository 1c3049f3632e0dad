/*
 * Round-trips one value of each kind through PacketWriter and PacketReader, checking the header,
 * the big-endian field bytes and that reading ends on the packet's last byte.
 */
using Xunit;

public class PacketTests {
	[Fact]
	public void EveryFieldKindComesBackInOrderBigEndianWithTheHeadersLength() {
		PacketWriter pw = new PacketWriter(7);
		pw.writeByte(200);
		pw.writeShort(-2);
		pw.writeInt(1);
		pw.writeFloat(1.5f);
		pw.writeLong(1L << 40);
		pw.writeString("Т-34");
		pw.writeString("Pz.Kpfw. IV", "short");
		byte[] bytes = pw.close();

		Assert.Equal(new byte[] {7, 0, (byte)bytes.Length, 200, 0xFF, 0xFE, 0, 0, 0, 1}, bytes[..10]);
		Assert.Equal(3 + 1 + 2 + 4 + 4 + 8 + 1 + 5 + 2 + 11, bytes.Length);
		// Cyrillic Т takes two UTF-8 bytes, so "Т-34" is 5 bytes, and its one-byte length prefix
		// sits at offset 3+1+2+4+4+8 = 22.
		Assert.Equal(5, bytes[22]);
		PacketReader pr = new PacketReader(bytes);
		Assert.Equal(200, pr.readByte());
		Assert.Equal(-2, pr.readShort());
		Assert.Equal(1, pr.readInt());
		Assert.Equal(1.5f, pr.readFloat());
		Assert.Equal(1L << 40, pr.readLong());
		Assert.Equal("Т-34", pr.readString());
		Assert.Equal("Pz.Kpfw. IV", pr.readString("short"));
		Assert.Equal(bytes.Length, pr.position);
	}
}
