// Stand-in for the Unity engine (Unity is the host and cannot run here): Hash128.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public struct Hash128 : IEquatable<Hash128>
    {
        private readonly ulong high;
        private readonly ulong low;

        private Hash128(ulong high, ulong low)
        {
            this.high = high;
            this.low = low;
        }

        // A 128-bit hash of the text (MD5 of its UTF-8 bytes; Unity uses SpookyHash, the stand-in only needs 128 stable bits).
        public static Hash128 Compute(string data)
        {
            byte[] bytes = MD5.HashData(Encoding.UTF8.GetBytes(data));
            return new Hash128(BitConverter.ToUInt64(bytes, 0), BitConverter.ToUInt64(bytes, 8));
        }

        // 32 hex characters, as ToString writes them.
        public static Hash128 Parse(string hashString)
        {
            string text = (hashString ?? "").PadRight(32, '0');
            return new Hash128(ulong.Parse(text.Substring(0, 16), NumberStyles.HexNumber), ulong.Parse(text.Substring(16, 16), NumberStyles.HexNumber));
        }

        public override string ToString()
        {
            return high.ToString("x16") + low.ToString("x16");
        }

        public bool Equals(Hash128 other)
        {
            return high == other.high && low == other.low;
        }

        public override bool Equals(object obj)
        {
            return obj is Hash128 other && Equals(other);
        }

        public override int GetHashCode()
        {
            return high.GetHashCode() ^ low.GetHashCode();
        }

        public static bool operator ==(Hash128 a, Hash128 b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(Hash128 a, Hash128 b)
        {
            return !a.Equals(b);
        }
    }
}
