/*
 * Follows the same scheme as the other classes here, with its own Base64 string, a 15-entry order
 * table whose values run from 0 to 14, and key 151; Data decodes the stored bytes on each call.
 */
namespace UnityEngine.Purchasing.Security {
    public class GooglePlayTangle
    {
        private static byte[] data = System.Convert.FromBase64String("FpFS9oC5fo17Cu8+suw6LJek8dj+q7+f2BSm4yXPDwRHDnvBi5+8yZC24LkutAFAq/qzXOmnZPOZ1BsCd5PLSBHRAAMfCNt8ibrIoJluZlFnW40IYrmxd+N64foi6smGzD4ca+/C3yM9Je55A0Ra9QAJKc0w2mw5yjJwDXLiCaT+6DF96t37TnjF3GcdlrjiLAldOdoE4hU0xPmIyCcSCV6dLMlM88aIehvo3qObTQ0dKYnd85Q4UiybhB9EkPg9nFaaK3kNgz+nFZa1p5qRnr0R3xFgmpaWlpKXlPiR3+YCnYBXJfqIgX433dlp09ZMFZaYl6cVlp2VFZaWlyX3xlaAxHzze+8Ug8RMYn5FjBIdnvcDy5zJLxmaigz9or0V0pWUlpeW");
        private static int[] order = new int[] { 6,3,7,12,4,13,9,13,8,13,13,13,12,13,14 };
        private static int key = 151;

        public static readonly bool IsPopulated = true;

        public static byte[] Data() {
        	// This is always false, since IsPopulated is fixed to true.
        	if (IsPopulated == false)
        		return null;
            return Obfuscator.DeObfuscate(data, order, key);
        }
    }
}
