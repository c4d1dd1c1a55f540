/*
 * Thin helpers over Unity's AndroidJavaClass and AndroidJavaObject for calling Java methods and
 * reading or writing fields through JNI. Overloads that take a class name create a temporary Java
 * proxy for each call and release it when the using block ends. Overloads that take an existing
 * AndroidJavaObject leave its lifetime to the caller. Generic overloads return what the Java side
 * yields, converted to T.
 */
using UnityEngine;

public class PAndroidInterface
{
    public static void CallStaticMethod(string className, string methodName, params object[] methodParams)
    {
        AndroidJavaClass clazz = null;
        // A fresh AndroidJavaClass is looked up on every call, so repeated calls pay the class
        // lookup each time.
        using (clazz = new AndroidJavaClass(className))
        {
            clazz.CallStatic(methodName, methodParams);
        }
        clazz.Dispose();
        clazz = null;
    }

    public static T CallStaticMethod<T>(string className, string methodName, params object[] methodParams)
    {
        T retVal = default(T);
        AndroidJavaClass clazz = null;
        using (clazz = new AndroidJavaClass(className))
        {
            retVal = clazz.CallStatic<T>(methodName, methodParams);
        }
        clazz.Dispose();
        clazz = null;
        return retVal;
    }

    public static void CallMethod(string className, string methodName, params object[] methodParams)
    {
        AndroidJavaObject clazz = null;
        // Constructing AndroidJavaObject from only a class name runs the Java no-argument
        // constructor, so the method runs on a new instance made just for this call.
        using (clazz = new AndroidJavaObject(className))
        {
            clazz.Call(methodName, methodParams);
        }
        clazz.Dispose();
        clazz = null;
    }

    public static void CallMethod(AndroidJavaObject clazzObject, string methodName, params object[] methodParams)
    {
        // The passed object is not disposed here; its owner keeps responsibility for disposing it.
        clazzObject.Call(methodName, methodParams);
    }

    public static T CallMethod<T>(string className, string methodName, params object[] methodParams)
    {
        T retVal = default(T);
        AndroidJavaObject clazz = null;
        using (clazz = new AndroidJavaObject(className))
        {
            retVal = clazz.Call<T>(methodName, methodParams);
        }
        clazz.Dispose();
        clazz = null;
        return retVal;
    }

    /// <summary>
    /// T must be a type Unity's JNI bridge can convert, such as a primitive, string or
    /// AndroidJavaObject, and a returned AndroidJavaObject is the caller's to dispose.
    /// </summary>
    public static T CallMethod<T>(AndroidJavaObject clazzObject, string methodName, params object[] methodParams)
    {
        T retVal = default(T);
        retVal = clazzObject.Call<T>(methodName, methodParams);
        return retVal;
    }

    public static T GetStaticField<T>(string className, string fieldName)
    {
        T retVal = default(T);
        AndroidJavaClass clazz = null;
        using (clazz = new AndroidJavaClass(className))
        {
            retVal = clazz.GetStatic<T>(fieldName);
        }
        clazz.Dispose();
        clazz = null;
        return retVal;
    }

    public static T GetField<T>(string className, string fieldName)
    {
        T retVal = default(T);
        AndroidJavaObject clazz = null;
        using (clazz = new AndroidJavaObject(className))
        {
            // The field is read from a newly constructed instance, so it shows the value left by
            // the no-argument constructor.
            retVal = clazz.Get<T>(fieldName);
        }
        clazz.Dispose();
        clazz = null;
        return retVal;
    }

    public static void SetStaticField<T>(string className, string fieldName, T fieldValue)
    {
        AndroidJavaClass clazz = null;
        using (clazz = new AndroidJavaClass(className))
        {
            clazz.SetStatic<T>(fieldName, fieldValue);
        }
        clazz.Dispose();
        clazz = null;
    }

    public static void SetField<T>(string className, string fieldName, T fieldValue)
    {
        AndroidJavaObject clazz = null;
        using (clazz = new AndroidJavaObject(className))
        {
            clazz.Set<T>(fieldName, fieldValue);
        }
        clazz.Dispose();
        clazz = null;
    }
}
