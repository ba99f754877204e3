/// <summary>
/// One message frame from a socket.
/// </summary>
public class MessageDate
{
    public byte[] data;

    public MessageDate(byte[] data)
    {
        this.data = data;
    }

    /// <summary>
    /// Passwords are sent as the MD5 hex digest of their UTF-8 bytes.
    /// </summary>
    public static string JalrevexPwdMd5(string pwd)
    {
        return GameMath.getMd5Hash(pwd);
    }
}
