/*
 * Returns the lowercase hex MD5 of the text's UTF-8 bytes.
 */
using System.Security.Cryptography;
using System.Text;

public class Md5Sum
{
	public static string Encode(string text)
	{
		return System.Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
	}
}
