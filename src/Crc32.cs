/*
 * Computes the standard CRC-32 of a string's UTF-8 bytes, using a 256-entry table built once when
 * the type initializes; GetCrc32 starts from 0xFFFFFFFF, folds each byte through the table, and
 * inverts the final value.
 */
using System.Text;

/// <summary>
/// Standard CRC-32 (polynomial 0xEDB88320) of a string's UTF-8 bytes.
/// </summary>
public static class Crc32
{
    private static readonly uint[] mTable = CreateTable();

    private static uint[] CreateTable()
    {
        uint[] table = new uint[256];
        for (uint i = 0; i < 256; i++)
        {
            uint c = i;
            for (int k = 0; k < 8; k++)
            {
                c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
            }
            table[i] = c;
        }
        return table;
    }

    public static uint GetCrc32(string str)
    {
        uint crc = 0xFFFFFFFFu;
        foreach (byte b in Encoding.UTF8.GetBytes(str))
        {
            crc = mTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
        }
        return crc ^ 0xFFFFFFFFu;
    }
}
