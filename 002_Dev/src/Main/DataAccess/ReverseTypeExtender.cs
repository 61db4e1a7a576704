/*
 * Exposes System.Type reflection properties as extension methods, so callers query structure,
 * generic status, base type and assembly through method calls. Each method returns the matching
 * property of the given type, with no shared state or call order.
 */
namespace CyvaVio.Desktop.SDK.DataAccess
{
#pragma warning disable 1591
    using System;
    using System.Reflection;

    /// <summary>
    /// No method checks for null, so passing a null type throws NullReferenceException.
    /// </summary>
    internal static class ReverseTypeExtender
    {
        // Structure [Cat01]
        public static bool IsClass(this System.Type type)
        {
            return type.IsClass;
        }

        public static bool IsAbstract(this System.Type type)
        {
            return type.IsAbstract;
        }

        public static bool IsInterface(this System.Type type)
        {
            return type.IsInterface;
        }

        public static bool IsPrimitive(this System.Type type)
        {
            return type.IsPrimitive;
        }

        public static bool IsValueType(this System.Type type)
        {
            // Unlike IsPrimitive, this is also true for enums and structs.
            return type.IsValueType;
        }

        // Generic [Cat02]
        public static bool IsGenericType(this System.Type type)
        {
            return type.IsGenericType;
        }

        public static bool IsGenericParameter(this System.Type type)
        {
            return type.IsGenericParameter;
        }

        public static bool IsGenericTypeDefinition(this System.Type type)
        {
            // True for an open definition such as List<>, but false for List<int>.
            return type.IsGenericTypeDefinition;
        }

        // Heritage [Cat03]
        public static System.Type BaseType(this System.Type type)
        {
            // Null for System.Object and for interfaces.
            return type.BaseType;
        }

        // Module [Cat04]
        public static System.Reflection.Assembly Assembly(this System.Type type)
        {
            return type.Assembly;
        }
    }
#pragma warning restore 1591
}
