// The game's own class: MD5 digest of a string.
using System.Security.Cryptography;
using System.Text;

public static class Md5
{
	// Lower-case hex MD5 of the UTF-8 bytes of the text.
	public static string Md5Sum(string strToEncrypt)
	{
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt ?? ""));
		StringBuilder sb = new StringBuilder(hash.Length * 2);
		foreach (byte b in hash)
		{
			sb.Append(b.ToString("x2"));
		}
		return sb.ToString();
	}
}
