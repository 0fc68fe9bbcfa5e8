// Stand-in for the Boo runtime pieces the compiled scripts use (not the real runtime).
using System;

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
    }
}
