/*
 * Holds an encoded byte string with its order table and key, and on request turns them back into
 * bytes through a shared decoding routine; the fields are private, so Data is the only way to read
 * them. The Base64 text is parsed once, when the static fields initialize, and every Data call
 * runs the decoding again on that stored array.
 */
namespace UnityEngine.Purchasing.Security {
    public class AppleTangle
    {
        /// <summary>
        /// A malformed Base64 string here would throw during type initialization, so the first use
        /// of any static member would fail, not just Data.
        /// </summary>
        private static byte[] data = System.Convert.FromBase64String("mzf5N0a8sLC0tLGB04C6gbi3suTB3dSR8tTDxdjX2NLQxdje35HwxLmat7C0tLazsKev2cXFwcKLnp7GBqoMIvOVo5t2vqwH/C3v0nn6MaaBoLey5LW7orvwwcHd1JH439KfgJ/xF0b2/M6574Gut7LkrJK1qYGn9M+u/drhJ/A4dcXTuqEy8DaCOzCdkdLUw8XY19jS0MXUkcHe3djSyLey5Ky/tae1pZph2PYlx7hPRdo8lVNaYAbBbr70UJZ7QNzJXFYEpqangaW3suS1sqK88MHB3dSR497exZHQ39WR0tTDxdjX2NLQxdje35HBxsaf0MHB3dSf0t7cntDBwd3U0tCegTByt7mat7C0tLazs4EwB6swAnHSgsZGi7ad51prvpC/awvCqP4ErjQyNKoojPaGQxgq8T+dZQAho2kkL8u9FfY66mWnhoJ6db78f6XYYNY+uQWRRnodnZHewQeOsIE9BvJ+hIOAhYGCh+umvIKEgYOBiIOAhYG8t7ibN/k3RrywsLS0sbIzsLCx7a4gaq/24Vq0XO/INZxahxPm/eRdyJHQwsLE3NTCkdDS0tTBxdDf0tSBM7UKgTOyEhGys7Czs7Czgby3uOPU3djQ39LUkd7fkcXZ2MKR0tTDjJfWkTuC20a8M35vWhKeSOLb6tXF2NfY0tDF1JHTyJHQ38iRwdDDxbW3orPk4oCigaC3suS1u6K78MHBkd7XkcXZ1JHF2dTfkdDBwd3Y0tC2XcyIMjrikWKJdQAOK/672k6aTWiHznA25GgWKAiD80ppZMAvzxDjGW3Pk4R7lGRovmfaZROVkqBGEB3f1ZHS3t/V2MXY3t/Ckd7XkcTC1MuBM7DHgb+3suSsvrCwTrW1srOwwd3UkePe3sWR8vCBr6a8gYeBhYN4qMNE7L9kzu4qQ5SyC+Q+/Oy8QBoSwCP24uRwHp7wAklKUsF8VxL93dSR+N/Sn4CXgZW3suS1uqKs8MHF2d7D2MXIgKeBpbey5LWyorzwwYKH64HTgLqBuLey5LW3orPk4oCiw9DSxdjS1JHCxdDF1NzU38XCn4EPRcIqX2PVvnrI/oVpE49IyU7aeTqoOG9I+t1EthqTgbNZqY9J4bhitLGyM7C+sYEzsLuzM7CwsVUgGLjO8BkpSGB71y2V2qBhEgpVqptyrugWtLjNpvHnoK/FYgY6kor2EmTehyj9nMkGXD0qbULGKkPHY8aB/nC574EzsKC3suSskbUzsLmBM7C1gb4sjEKa+JmreU9/BAi/aO+tZ3qMkfLwgTOwk4G8t7ibN/k3RrywsLD4accugqXUEMYleJyzsrCxsBIzsNWEkqT6pOisAiVGRy0vfuELcOnh093UkcLF0N/V0MPVkcXUw9zCkdC3gb63suSsorCwTrW0gbKwsE6BrD7CMNF3quq4niMDSfX5QdGJL6REl4GVt7LktbqirPDBwd3UkfLUw8UxpZph2PYlx7hPRdo8n/EXRvb8zgCB6V3rtYM92QI+rG/Uwk7W79QNM7Cxt7ibN/k3RtLVtLCBMEOBm7fY19jS0MXY3t+R8MTF2d7D2MXIgASLHEW+v7EjugCQp5/FZI28atOn4Rs7ZGtVTWG4toYBxMSQ");
        /// <summary>
        /// Has 61 entries, each between 0 and 60.
        /// </summary>
        private static int[] order = new int[] { 1,4,35,59,9,31,25,44,30,53,12,45,36,37,57,49,18,21,44,47,49,40,53,38,56,39,35,41,51,58,54,43,51,39,47,56,59,43,54,46,50,44,57,50,52,48,46,53,50,52,52,57,58,55,59,57,56,57,58,59,60 };
        private static int key = 177;

        public static readonly bool IsPopulated = true;

        public static byte[] Data() {
        	// IsPopulated is a readonly true, so this null branch is never taken as the code
        	// stands.
        	if (IsPopulated == false)
        		return null;
            return Obfuscator.DeObfuscate(data, order, key);
        }
    }
}
