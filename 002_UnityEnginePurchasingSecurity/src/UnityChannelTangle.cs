/*
 * Smallest of the three: a short Base64 string, a two-entry order table and key 106, decoded again
 * on each Data call.
 */
namespace UnityEngine.Purchasing.Security {
    public class UnityChannelTangle
    {
        private static byte[] data = System.Convert.FromBase64String("sQe1sQfeH5ceGTUQhRS2g61WESddmdVT");
        private static int[] order = new int[] { 0,1 };
        private static int key = 106;

        public static readonly bool IsPopulated = true;

        public static byte[] Data() {
        	if (IsPopulated == false)
        		return null;
            return Obfuscator.DeObfuscate(data, order, key);
        }
    }
}
