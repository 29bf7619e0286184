/*
 * Checks a purchase's JSON text against its base64 signature, using an RSA public key given as XML
 * and a SHA-1 digest of the UTF-8 bytes.
 */
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class GooglePlayPurchaseGuard
{
  public static bool Verify(string purchaseJson, string base64Signature, string xmlPublicKey)
  {
    using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
    {
      try
      {
        rsa.FromXmlString(xmlPublicKey);
        
        byte[] signature = System.Convert.FromBase64String(base64Signature);

        SHA1 sha = new SHA1Managed();
        byte[] data = Encoding.UTF8.GetBytes(purchaseJson);

        return rsa.VerifyData(data, sha, signature);
        
      }
      catch (System.Exception ex)
      {
        // Any failure, such as malformed XML or base64, is logged and the method returns false.
        Debug.Log(ex);
      }

      return false;
    }
  }
}
