using System.Security.Cryptography;
using System.Text;

// проверка сохранённых монет

public static class Utilities {
	// PlayerPrefs key that holds the hash of the stored money
	public static string moneyVerifyField = "moneyVerify";

	/// <summary>
	/// Lowercase hex MD5 of the text.
	/// </summary>
	public static string Md5Sum (string text) {
		byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text));
		StringBuilder sb = new StringBuilder();
		foreach (byte b in hash) {
			sb.Append(b.ToString("x2"));
		}
		return sb.ToString();
	}
}
