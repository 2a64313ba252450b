/*
 * Uses the same arrangement as AppleTangle with a shorter payload: static Base64 bytes, an order
 * table and a key are handed together to the same helper each time Data is called.
 */
using System;

namespace UnityEngine.Purchasing.Security {
    public class GooglePlayTangle
    {
        public GooglePlayTangle() {
        }

        public static byte[] Data() {
        	return Obfuscator.DeObfuscate(data, order, key);
        }

		private static byte[] data = System.Convert.FromBase64String("6bgqq1fcu2ivVy1gquubM1y6GUicGNmc8/Mwu/AQS49w8ldn3p6ePn4pA+YZczftRtDotXjYVLmVGL9jClsGQpuv98NgoCjOC5eRiKZW/rTXVFpVZddUX1fXVFRV2/lm/JTS/WvJGAbtc2uB2/w0883S5wKeDuRfjmLK4GAo007OQzOf1s1Cdbz/GJZl11R3ZVhTXH/THdOiWFRUVFBVVgRmEruNecnpTgVFqz1I4K779kdpge2xWmbtZs+Xgeec/1Oc6HLOrrEx/Ya6wy1oceE/zzmtOmPcgF9krUfz3BPlwOZs7ti2mPCXwL/HMm+y/VBHWruNBGqLOdtSCA8lQ3csjhyOuXdXuXzQM8yAsTvgjO46O8vCTZAjqIkQlTemwldWVFVU");
        /// <summary>
        /// Has 15 entries; each value is no smaller than its own position in the array, and none
        /// exceeds 14.
        /// </summary>
        private static int[] order = new int[] { 6,13,10,9,13,7,8,8,8,12,10,11,13,13,14 };
        private static int key = 85;
	}
}
