/*
 * Holds a fixed Base64 payload, an integer order table and an integer key as static fields, and
 * Data returns the bytes that an external helper produces from those three values. The payload is
 * decoded from Base64 once, when the type's static fields are first initialized. Every Data call
 * passes the same three values back to that helper, so the result depends only on these constants
 * and on that helper.
 */
using System;

namespace UnityEngine.Purchasing.Security {
    public class AppleTangle
    {
        /// <summary>
        /// The constructor does nothing; every member is static, so instances carry no state and
        /// Data can be called without creating one.
        /// </summary>
        public AppleTangle() {
        }

        public static byte[] Data() {
        	return Obfuscator.DeObfuscate(data, order, key);
        }

		private static byte[] data = System.Convert.FromBase64String("VQxNX19ZQUlfDE1PT0lcWE1CT0lcQEkMfkNDWAxvbRwyOyEcGhwYHjocOCoveSgvPyFtXFxASQx+Q0NYmzeRv24IPgbrIzGaYbByT+RnrDudHHTAdigeoESfozHySV/TS3JJkB8adhxOHSccJSoveSgqPy55fx0/JAcqLSkpKy4tOjJEWFhcXxYDA1scriiXHK4vj4wvLi0uLi0uHCEqJbmyViCIa6d3+DobH+foI2HiOEX9AmyK22thUyRyHDMqL3kxDyg0HDpTbYS01f3mSrAIRz38j5fINwbvMyksL64tIywcri0mLq4tLSzIvYUlKi95MSIoOig4B/xFa7haJdLYR6EKHAgqL3koJz8xbVxcQEkMb0leWCEqJQaqZKrbIS0tKSksL64tLSxwM6mvqTe1EWsb3oW3bKIA+J28PvQIzsf9m1zzI2nNC+bdQVTBy5k7O6NfrUzqN3clA76e1Ghk3EwUsjnZfklARU1CT0kMQ0IMWERFXwxPSV5CSAxPQ0JIRVhFQ0JfDENKDFlfSVhEQ15FWFUdOhw4Ki95KC8/IW1ch49dvmt/ee2DA22f1NfPXOHKj2BeTU9YRU9JDF9YTVhJQUlCWF8CHAMcre8qJAcqLSkpKy4uHK2aNq2fKCo/Lnl/HT8cPSoveSgmPyZtXFxLoySYDNvngAAMQ1yaEy0coJtv43WLKSVQO2x6PTJY/5unDxdrj/lD9RpT7at59Yu1lR5u1/T5XbJSjX4GqmSq2yEtLSkpLBxOHSccJSoveRkeHRgcHxp2OyEfGRweHBUeHRgcVhyuLVocIioveTEjLS3TKCgvLi1bWwJNXFxASQJPQ0EDTVxcQElPTWX0WrMfOEmNW7jlAS4vLSwtj64tri0sKiUGqmSq209IKS0crd4cBipASQxlQk8CHQocCCoveSgnPzFtXFhFSkVPTVhJDE5VDE1CVQxcTV5YpzWl8tVnQNkrhw4cLsQ0EtR8Jf8MQ0oMWERJDFhESUIMTVxcQEVPTTO99zJrfMcpwXJVqAHHGo57YHnAXEBJDG9JXlhFSkVPTVhFQ0IMbVnlNV7ZcSL5U3O33gkvlnmjYXEh3SocIyoveTE/LS3TKCkcLy0t0xwxaVIzYEd8um2l6FhOJzyvbasfpq1IGQ85Zzl1MZ+429qwsuN8lu10fEVKRU9NWEVDQgxtWVhEQ15FWFUdkthft8L+SCPnVWMY9I4S1VTTR+TsTx9b2xYrAHrH9iMNIvaWXzVjmSvAURWvp38M/xTonZO2YyZH0wfQGrVgAVSbwaC38N9bt95a/lscY+0kchyuLT0qL3kxDCiuLSQcri0oHITwUg4Z5gn59SP6R/iOCA89242AmRaB2CMiLL4nnQ06Alj5ECH3TjpOQEkMX1hNQkhNXkgMWEleQV8MTaw4B/xFa7haJdLYR6ECbIrba2FTAAxPSV5YRUpFT01YSQxcQ0BFT1UjsRHfB2UENuTS4pmVIvVyMPrnEREKSwymH0bbIa7j8sePA9V/RndIDG9tHK4tDhwhKiUGqmSq2yEtLS0cPSoveSgmPyZtXFxASQxlQk8CHQxNQkgMT0leWEVKRU9NWEVDQgxcfIam+fbI0PwlKxucWVkN");
        /// <summary>
        /// Has 61 entries; each value is no smaller than its own position in the array, and none
        /// exceeds 60.
        /// </summary>
        private static int[] order = new int[] { 40,6,12,59,26,8,35,40,18,31,17,14,30,17,47,49,53,55,38,43,38,24,46,37,30,30,52,58,35,40,35,36,58,34,59,39,53,41,49,52,43,43,52,49,47,50,57,51,48,59,54,59,52,58,59,57,56,57,58,59,60 };
        private static int key = 44;
	}
}
