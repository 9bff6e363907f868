using System;
using Dalrovik.Guts.PTree;

/// <summary>
/// Various extensions for conversion with PTree.
/// </summary>
public static class PTreeConverterExtension
{
    /// <summary>
    /// Generic version of get with conversion.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="ptree"></param>
    /// <param name="path"></param>
    /// <returns></returns>
    public static T GetAndConvert<T>(this PTree ptree, string path)
    {
        // Reads the raw value and converts it, so data stored as another type, such as a string
        // for an enum, still yields T.
        object result = ptree.Get<object>(path);
        return Converter.Convert<T>(result);
    }

    /// <summary>
    /// Generic version of get with conversion with a default.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="ptree"></param>
    /// <param name="path"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public static T GetAndConvert<T>(this PTree ptree, string path, T defaultValue)
    {
        // A missing path gives the default. A value that is present but can't be converted still
        // reaches Converter.
        object result = ptree.GetObject(path);

        if (result == null)
            return defaultValue;

        return Converter.Convert<T>(result);
    }

    /// <summary>
    /// Generic version of TryGet with conversion.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="ptree"></param>
    /// <param name="path"></param>
    /// <param name="result"></param>
    /// <returns></returns>
    public static bool TryGetAndConvert<T>(this PTree ptree, string path, out T result)
    {
        object rawValue = null;
        // Returns false and default(T) when the path is absent or holds null. A failed conversion
        // of a present value is not caught here.
        if (ptree.TryGet(path, out rawValue))
        {
            result = Converter.Convert<T>(rawValue);
            return true;
        }

        result = default(T);
        return false;
    }

    /// <summary>
    /// Version of GetObject that takes a type and converts the object to the specified type.
    /// </summary>
    /// <param name="ptree"></param>
    /// <param name="path"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static object GetObjectAndConvert(this PTree ptree, string path, System.Type type)
    {
        // Same as GetAndConvert, for callers that know the target type only at run time.
        object result = ptree.GetObject(path);
        return Converter.Convert(result, type);
    }
}
