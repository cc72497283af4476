using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Signs a request body: the MD5 digest of its text, as hex.
/// </summary>
public static class RequestSigner
{
    public static string Sign(string text, Encoding encoding) => Convert.ToHexString(MD5.HashData(encoding.GetBytes(text)));
}
