/*
 * Reflection queries for type relations, enum and value-type checks, and lookups of properties,
 * methods and fields by name.
 */
using System;
using System.Reflection;

namespace WellFired.Shared.PlatformSpecific
{
  public interface IReflectionHelper
  {
    bool IsAssignableFrom(Type first, Type second);
    bool IsEnum(Type type);
    PropertyInfo GetProperty(Type type, string name);
    MethodInfo GetMethod(Type type, string name);
    FieldInfo GetField(Type type, string name);
    bool IsValueType(Type type);
  }
}
