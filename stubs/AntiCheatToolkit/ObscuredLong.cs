// Replacement for CodeStage Anti-Cheat Toolkit's ObscuredLong: holds a plain long and behaves like one.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredLong : IEquatable<ObscuredLong>, IComparable<ObscuredLong>
    {
        private long value;

        private ObscuredLong(long value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredLong(long value)
        {
            return new ObscuredLong(value);
        }

        public static implicit operator long(ObscuredLong obscured)
        {
            return obscured.value;
        }

        public static ObscuredLong operator ++(ObscuredLong input)
        {
            return new ObscuredLong((long)(input.value + 1));
        }

        public static ObscuredLong operator --(ObscuredLong input)
        {
            return new ObscuredLong((long)(input.value - 1));
        }

        public bool Equals(ObscuredLong other)
        {
            return value.Equals(other.value);
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredLong && Equals((ObscuredLong)obj);
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public int CompareTo(ObscuredLong other)
        {
            return value.CompareTo(other.value);
        }

        public override string ToString()
        {
            return value.ToString();
        }

        public string ToString(string format)
        {
            return value.ToString(format);
        }
    }
}
