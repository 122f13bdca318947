/*
 * Computes CRC-32 through HashAlgorithm: the constructor builds a 256-entry table, shared by all
 * instances, the first time one is made. HashCore folds each byte into the running crc, and
 * HashFinal inverts it and resets the state.
 */
using System.Security.Cryptography;

/// <summary>
/// CRC-32 (polynomial 0xEDB88320) as a HashAlgorithm; the hash is the 4 bytes, high byte first.
/// </summary>
public class Crc32 : HashAlgorithm
{
	private static uint[] table;
	private uint crc = 0xFFFFFFFF;

	public Crc32()
	{
		HashSizeValue = 32;
		if (table == null)
		{
			uint[] t = new uint[256];
			for (uint i = 0; i < 256; i++)
			{
				uint c = i;
				for (int k = 0; k < 8; k++)
				{
					// Each table entry is byte i run through eight reflected shift steps; a set
					// low bit XORs in the polynomial.
					c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
				}
				t[i] = c;
			}
			table = t;
		}
	}

	public override void Initialize()
	{
		crc = 0xFFFFFFFF;
	}

	protected override void HashCore(byte[] array, int ibStart, int cbSize)
	{
		for (int i = ibStart; i < ibStart + cbSize; i++)
		{
			// Handles one byte per step: the low crc byte XOR the input picks the entry, which is
			// XORed into crc shifted right by 8.
			crc = table[(crc ^ array[i]) & 0xFF] ^ (crc >> 8);
		}
	}

	protected override byte[] HashFinal()
	{
		uint value = ~crc;
		// Resetting here lets the same instance hash another input.
		crc = 0xFFFFFFFF;
		return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
	}
}
