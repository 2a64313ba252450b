// Stand-in for Unity IAP's Obfuscator. The Tangle classes' data is hidden on purpose, so this decodes
// nothing: it gives back a copy of the stored bytes as they are.
namespace UnityEngine.Purchasing.Security
{
    public static class Obfuscator
    {
        public static byte[] DeObfuscate(byte[] data, int[] order, int key)
        {
            return (byte[])data.Clone();
        }
    }
}
