using System.Security.Cryptography;
using System.Text;

public class GameMath
{
    /// <summary>
    /// The MD5 digest of the string's UTF-8 bytes, as lower-case hex.
    /// </summary>
    public static string getMd5Hash(string input)
    {
        return System.Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(input)));
    }
}
