// Replacement for CodeStage Anti-Cheat Toolkit's ObscuredShort: holds a plain short and behaves like one.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredShort : IEquatable<ObscuredShort>, IComparable<ObscuredShort>
    {
        private short value;

        private ObscuredShort(short value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredShort(short value)
        {
            return new ObscuredShort(value);
        }

        public static implicit operator short(ObscuredShort obscured)
        {
            return obscured.value;
        }

        public static ObscuredShort operator ++(ObscuredShort input)
        {
            return new ObscuredShort((short)(input.value + 1));
        }

        public static ObscuredShort operator --(ObscuredShort input)
        {
            return new ObscuredShort((short)(input.value - 1));
        }

        public bool Equals(ObscuredShort other)
        {
            return value.Equals(other.value);
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredShort && Equals((ObscuredShort)obj);
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public int CompareTo(ObscuredShort other)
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
