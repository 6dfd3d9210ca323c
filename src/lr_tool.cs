using System.Security.Cryptography;
using System.Text;

public class lr_tool
{
	/// <summary>MD5 of the UTF-8 text as lower-case hex.</summary>
	public static string MD5Encrypt(string text)
	{
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < hash.Length; i++)
		{
			sb.Append(hash[i].ToString("x2"));
		}
		return sb.ToString();
	}
}
