// Stand-in for Unity IAP's receipt security (UnityEngine.Purchasing.Security), written from the
// game's calls. The receipt check stays in force: CrossPlatformValidator refuses every receipt
// (IAPSecurityException). Obfuscator decodes nothing: the tangle data is handed back as it is.
using System;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
    }

    public class AppleInAppPurchaseReceipt : IPurchaseReceipt
    {
        public string productID { get; set; }
        public DateTime purchaseDate { get; set; }
        public string originalTransactionIdentifier { get; set; }
        public DateTime subscriptionExpirationDate { get; set; }
        public DateTime cancellationDate { get; set; }
        public int quantity { get; set; }
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        /// <summary>Refuses every receipt: the stand-in holds no store key to check a signature with.</summary>
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            throw new IAPSecurityException("Receipt refused: it cannot be verified.");
        }
    }

    public static class Obfuscator
    {
        /// <summary>Decodes nothing: returns the data unchanged.</summary>
        public static byte[] DeObfuscate(byte[] data, int[] order, int key) => data;
    }
}
