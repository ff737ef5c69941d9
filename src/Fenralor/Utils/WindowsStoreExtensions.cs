/*
 * Extension methods that expose Type properties such as Assembly, IsInterface and IsEnum as method
 * calls. Each one returns the matching System.Type property directly.
 */
namespace Fenralor.Utils {
using System;
using System.Reflection;

public static class WindowsStoreExtensions {
	public static Assembly GetAssembly(this Type type) {
		return type.Assembly;
	}

	public static bool IsInterface(this Type type) {
		return type.IsInterface;
	}

	public static bool IsAbstract(this Type type) {
		return type.IsAbstract;
	}

	public static bool IsClass(this Type type) {
		return type.IsClass;
	}

	public static bool IsEnum(this Type type) {
		return type.IsEnum;
	}

	public static bool IsGenericType(this Type type) {
		return type.IsGenericType;
	}
}
}
