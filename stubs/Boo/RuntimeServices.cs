// Stand-in for the Boo language runtime: the one call of it that TargetSeeder makes.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			return toType == typeof(string) ? value.ToString() : Convert.ChangeType(value, toType);
		}
	}
}
