/*
 * Memoizes public reflection lookups in three two-level dictionaries keyed by Type and then member
 * name. Each getter returns null for a null or empty name, creates the per-type dictionary on
 * first use, and on a cache miss calls Type.GetMethod, GetProperty or GetField. Only non-null
 * results are stored, so a name the type lacks is looked up again on every call.
 * StateChangeManager uses the property and field getters to read subject values.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public static class ReflectionCache
{
	private static Dictionary<Type, Dictionary<string,MethodInfo>> methodInfos = new Dictionary<Type, Dictionary<string,MethodInfo>>();

	private static Dictionary<Type, Dictionary<string,PropertyInfo>> propInfos = new Dictionary<Type, Dictionary<string,PropertyInfo>>();

	private static Dictionary<Type, Dictionary<string,FieldInfo>> fieldInfos = new Dictionary<Type, Dictionary<string, FieldInfo>> ();


	public static MethodInfo GetMethodInfo(Type type, string methodName)
	{
		if (string.IsNullOrEmpty (methodName)) {
			return null;
		}
		// 根据类型查找方法缓存
		Dictionary<string, MethodInfo> reflectMethodDic = null;
		if (!methodInfos.TryGetValue (type, out reflectMethodDic)) {
			reflectMethodDic = new Dictionary<string, MethodInfo>();
			methodInfos [type] = reflectMethodDic;
		}

		MethodInfo mInfo = null;
		// 查找方法缓存
		if (!reflectMethodDic.TryGetValue (methodName, out mInfo)) {
			// Type.GetMethod(string) finds public members only and throws AmbiguousMatchException
			// when the name is overloaded.
			mInfo = type.GetMethod (methodName);
			if (mInfo != null) {
				reflectMethodDic [methodName] = mInfo;
			}
		}
		return mInfo;
	}

	public static PropertyInfo GetPropertyInfo(Type type, string propName)
	{
        if (string.IsNullOrEmpty(propName))
        {
            return null;
        }
		// 根据类型查找属性缓存
		Dictionary<string, PropertyInfo> reflectPropDic = null;
		if (!propInfos.TryGetValue (type, out reflectPropDic)) {
			reflectPropDic = new Dictionary<string, PropertyInfo>();
			propInfos [type] = reflectPropDic;
		}

		PropertyInfo pInfo = null;
		// 查找属性缓存
		if (!reflectPropDic.TryGetValue (propName, out pInfo)) {
			// Public properties only, instance or static.
			pInfo = type.GetProperty (propName);
			if (pInfo != null) {
				reflectPropDic [propName] = pInfo;
			}
		}
		return pInfo;
	}

	public static FieldInfo GetFieldInfo(Type type, string fieldName){
		
		if (string.IsNullOrEmpty (fieldName)) {
			return null;
		}
		
		Dictionary<string,FieldInfo> reflectFieldDic = null;
		if (!fieldInfos.TryGetValue (type, out reflectFieldDic)) {
			reflectFieldDic = new Dictionary<string, FieldInfo>();
			fieldInfos [type] = reflectFieldDic;
		}
		
		FieldInfo fieldInfo = null;

		if (!reflectFieldDic.TryGetValue (fieldName, out fieldInfo)) {
			// Public fields only, so a private field is never found.
			fieldInfo = type.GetField (fieldName);
			if (fieldInfo != null) {
				reflectFieldDic [fieldName] = fieldInfo;
			}
		}
		return fieldInfo;
	}
}
