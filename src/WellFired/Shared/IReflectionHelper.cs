/*
 * Abstracts reflection queries: type relation and kind tests, plus lookups of properties, methods
 * and fields by name.
 */
using System;
using System.Reflection;

namespace WellFired.Shared
{
  public interface IReflectionHelper
  {
    bool IsAssignableFrom(Type first, Type second);
    bool IsEnum(Type type);

    PropertyInfo GetProperty(Type type, string name);
    /// <summary>
    /// Separate methods request non-public instance or static members by name.
    /// </summary>
    PropertyInfo GetNonPublicInstanceProperty(Type type, string name);

    MethodInfo GetMethod(Type type, string name);
		MethodInfo GetNonPublicStaticMethod(Type type, string name);
		
    FieldInfo GetField(Type type, string name);
    FieldInfo GetNonPublicInstanceField(Type type, string name);

    bool IsValueType(Type type);
  }
}
