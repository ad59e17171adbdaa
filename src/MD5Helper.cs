/*
 * Hashes a file's contents with MD5, read as a stream, and passes the 16 hash bytes to
 * ByteHelper.ToHex with the "x2" format.
 */
using System.IO;
using System.Security.Cryptography;

public static class MD5Helper
{
    public static string FileMD5(string filePath)
    {
        byte[] hashBytes;
        using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
        {
            var md5 = new MD5CryptoServiceProvider();
            hashBytes = md5.ComputeHash(fileStream);
        }

        // bytes转换为string
        var result = ByteHelper.ToHex(hashBytes, "x2");
        return result;
    }
}
