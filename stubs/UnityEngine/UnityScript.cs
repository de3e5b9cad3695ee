// Stand-in for the Boo and UnityScript runtime helpers that converted UnityScript code calls (not their code).
using System;
using System.Collections;
using System.Globalization;

namespace Boo.Lang
{
    public class Hash : Hashtable
    {
    }
}

namespace Boo.Lang.Runtime
{
    public class RuntimeServices
    {
        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType == null || toType.IsInstanceOfType(value))
                return value;
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType))
                return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
            return value;
        }

        public static string op_Addition(string lhs, object rhs) => lhs + (rhs == null ? string.Empty : rhs.ToString());

        public static string op_Addition(string lhs, string rhs) => lhs + rhs;
    }
}

namespace UnityScript.Lang
{
    public class Array : CollectionBase
    {
        public delegate int Comparison(object lhs, object rhs);

        public Array()
        {
        }

        public int length
        {
            get => InnerList.Count;
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException(nameof(value));
                if (value < InnerList.Count)
                    InnerList.RemoveRange(value, InnerList.Count - value);
                while (InnerList.Count < value)
                    InnerList.Add(null);
            }
        }

        public object this[int index]
        {
            get => InnerList[index];
            set => InnerList[index] = value;
        }

        public void Add(object value)
        {
            InnerList.Add(value);
        }

        public void Sort(Comparison comparison)
        {
            object[] items = InnerList.ToArray();
            int[] order = new int[items.Length];
            for (int i = 0; i < order.Length; i++)
                order[i] = i;
            // Stable: ties keep their original order.
            System.Array.Sort(order, (p, q) =>
            {
                int c = comparison(items[p], items[q]);
                return c != 0 ? c : p.CompareTo(q);
            });
            for (int i = 0; i < order.Length; i++)
                InnerList[i] = items[order[i]];
        }
    }

    public static class Extensions
    {
        public static int get_length(System.Array a) => a.Length;
    }

    public class UnityBuiltins
    {
        public static int parseInt(float value) => (int)value;

        public static int parseInt(int value) => value;

        public static int parseInt(string value)
        {
            if (value == null)
                return 0;
            string s = value.Trim();
            int dot = s.IndexOf('.');
            if (dot >= 0)
                s = s.Substring(0, dot);
            return int.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int result) ? result : 0;
        }
    }

    public class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object obj)
        {
            if (obj is IEnumerable enumerable)
                return enumerable.GetEnumerator();
            return System.Array.Empty<object>().GetEnumerator();
        }

        public static void Update(IEnumerator e, object newValue)
        {
        }
    }
}
