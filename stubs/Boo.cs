// Stand-in for the Boo and UnityScript runtime pieces the compiled scripts use (not the real runtime).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Boo.Lang
{
    [AttributeUsage(AttributeTargets.All)]
    public class DuckTypedAttribute : Attribute { }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (lhs == null || rhs == null)
                return (lhs == null || (lhs is UnityEngine.Object l && !l)) && (rhs == null || (rhs is UnityEngine.Object r && !r));
            if (lhs is IConvertible && rhs is IConvertible && !(lhs is string) && !(rhs is string))
                return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
            return lhs.Equals(rhs);
        }

        public static string op_Addition(string lhs, object rhs)
        {
            return lhs + rhs;
        }

        public static bool ToBool(object value)
        {
            if (value == null) return false;
            if (value is bool b) return b;
            if (value is UnityEngine.Object o) return o;
            if (value is string s) return s.Length > 0;
            if (value is IConvertible) return Convert.ToDouble(value) != 0;
            return true;
        }
    }
}

namespace UnityScript.Lang
{
    public class Array : List<object>
    {
        public Array(IEnumerable items) : base(items.Cast<object>()) { }

        public string Join(string separator)
        {
            return string.Join(separator, this);
        }
    }
}
