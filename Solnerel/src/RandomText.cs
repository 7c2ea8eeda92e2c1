using System.Security.Cryptography;
using System.Text;

namespace Solnerel
{
    /// <summary>
    /// Случаен текст от главни латински букви и цифри (кодове за зареждане на сметка).
    /// </summary>
    public static class RandomText
    {
        private const string Chars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

        public static string Generate(int length)
        {
            byte[] bytes = new byte[length];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }
            StringBuilder sb = new StringBuilder(length);
            foreach (byte b in bytes)
            {
                sb.Append(Chars[b % Chars.Length]);
            }
            return sb.ToString();
        }
    }
}
