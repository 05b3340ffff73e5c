using System;
using System.Security.Cryptography;
using System.Text;

public class ClsEncrypt
{
    // DES of the UTF-8 text, the 8-character key as key and IV; each cipher byte as three digits.
    public string EncryptToNum(string vText, string vKey, string vMode)
    {
        DESCryptoServiceProvider vDes = new DESCryptoServiceProvider();
        // DES takes only an 8-byte key and IV, so a key that is not 8 bytes in UTF-8 throws here.
        vDes.Key = Encoding.UTF8.GetBytes(vKey);
        vDes.IV = Encoding.UTF8.GetBytes(vKey);
        byte[] vInput = Encoding.UTF8.GetBytes(vText);
        byte[] vOutput = vDes.CreateEncryptor().TransformFinalBlock(vInput, 0, vInput.Length);

        StringBuilder vNum = new StringBuilder();
        foreach (byte b in vOutput)
        {
            // Each byte gives three digits (7 gives "007"), so the result splits back in threes.
            vNum.Append(b.ToString("000"));
        }
        return vNum.ToString();
    }
}
