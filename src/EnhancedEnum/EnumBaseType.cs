using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace EnhancedEnum
{
    /// <summary>
    /// Class-based enum: each constructed instance registers itself in a static list shared by
    /// every instance of T.
    /// </summary>
    public abstract class EnumBaseType<T> where T :EnumBaseType<T>
    {
        #region Static 멤버들

        /// <summary>
        /// enum 리스트.
        /// </summary>
        protected static List<T> enumValues = new List<T>();
        #endregion

        /// <summary>
        /// 키.
        /// </summary>
        public readonly int Key;

        /// <summary>
        /// 텍스트 값.
        /// </summary>
        public readonly string Value;

        /// <summary>
        /// 생성합니다.
        /// </summary>
        /// <param name="key">인덱스.</param>
        public EnumBaseType(int key, string value)
        {
            this.Key = key;
            this.Value = value;

            // Duplicate keys are not rejected; lookups return the instance registered first.
            enumValues.Add((T)this);
        }

        /// <summary>
        /// 리스트를 반환합니다.
        /// </summary>
        /// <returns>이넘 리스트.</returns>
        protected static ReadOnlyCollection<T> GetBaseValues()
        {
            return enumValues.AsReadOnly();
        }

        /// <summary>
        /// 인덱스에 해당하는 이넘을 반환합니다.
        /// </summary>
        /// <param name="key">인덱스.</param>
        /// <returns>이넘.</returns>
        protected static T GetBaseByKey(int key)
        {
            // Linear search; returns null when no key matches.
            foreach (var enumValue in enumValues)
            {
                if (enumValue.Key == key)
                {
                    return enumValue;
                }
            }

            return null;
        }

        /// <summary>
        /// 텍스트로 반환합니다.
        /// </summary>
        /// <returns>텍스트.</returns>
        public override string ToString()
        {
            return this.Key + ":" + this.Value;
        }
    }

    /// <summary>
    /// Same pattern with generic key and value; Equals compares keys, so a null key argument still
    /// works but a null stored Key throws.
    /// </summary>
    public abstract class EnumBaseType<T, TKey, TValue> where T :EnumBaseType<T, TKey, TValue>
    {
        #region Static 멤버들

        /// <summary>
        /// enum 리스트.
        /// </summary>
        private static List<T> enumValues = new List<T>();
        #endregion

        /// <summary>
        /// 키.
        /// </summary>
        public readonly TKey Key;

        /// <summary>
        /// 텍스트 값.
        /// </summary>
        public readonly TValue Value;

        /// <summary>
        /// 생성합니다.
        /// </summary>
        /// <param name="key">인덱스.</param>
        public EnumBaseType(TKey key, TValue value)
        {
            this.Key = key;
            this.Value = value;

            enumValues.Add((T)this);
        }

        /// <summary>
        /// 리스트를 반환합니다.
        /// </summary>
        /// <returns>이넘 리스트.</returns>
        protected static ReadOnlyCollection<T> GetBaseValues()
        {
            return enumValues.AsReadOnly();
        }

        /// <summary>
        /// 인덱스에 해당하는 이넘을 반환합니다.
        /// </summary>
        /// <param name="key">인덱스.</param>
        /// <returns>이넘.</returns>
        protected static T GetBaseByKey(TKey key)
        {
            foreach (var enumValue in enumValues)
            {
                if (enumValue.Key.Equals(key))
                {
                    return enumValue;
                }
            }

            return null;
        }
        /// <summary>
        /// 텍스트로 반환합니다.
        /// </summary>
        /// <returns>텍스트.</returns>
        public override string ToString()
        {
            // Formats as "Key:Value", for example "3:Fire".
            return this.Key + ":" + this.Value;
        }
    }
}
