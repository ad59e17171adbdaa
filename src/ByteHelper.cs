using System.Text;

public static class ByteHelper
{
    /// <summary>
    /// Each byte formatted with format (e.g. "x2"), joined.
    /// </summary>
    public static string ToHex(byte[] bytes, string format)
    {
        StringBuilder builder = new StringBuilder();
        foreach (byte b in bytes)
        {
            builder.Append(b.ToString(format));
        }
        return builder.ToString();
    }
}
