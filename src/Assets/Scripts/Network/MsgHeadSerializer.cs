// 消息头的4字节整数: 网络字节序(大端)
public class MsgHeadSerializer
{
	public static byte[] Serialize(int value)
	{
		// Big-endian: 258 becomes bytes 00 00 01 02.
		return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
	}

	public static void UnSerialize(byte[] buff, int pos, ref int value)
	{
		// Inverse of Serialize: reads four bytes starting at pos, most significant byte first.
		value = (buff[pos] << 24) | (buff[pos + 1] << 16) | (buff[pos + 2] << 8) | buff[pos + 3];
	}
}
