using System;
using System.Globalization;

/// <summary>
/// Converts raw PTree values (strings, longs, doubles, bools) to the type a reader asks for, for
/// PTreeConverterExtension. Enums are read from their member names, or numbers, and must be a
/// defined member; numbers and strings convert with the invariant culture. A value that cannot
/// become the type throws InvalidCastException.
/// </summary>
public static class Converter
{
	/// <summary>
	/// Null gives default(T).
	/// </summary>
	public static T Convert<T>(object value)
	{
		object result = Convert(value, typeof(T));
		return result == null ? default(T) : (T)result;
	}

	/// <summary>
	/// Null gives null. A Nullable type converts to its underlying type.
	/// </summary>
	public static object Convert(object value, Type type)
	{
		if (value == null || type.IsInstanceOfType(value))
			return value;

		Type target = Nullable.GetUnderlyingType(type) ?? type;
		object result;

		try
		{
			if (!target.IsEnum)
				return System.Convert.ChangeType(value, target, CultureInfo.InvariantCulture);

			if (value is string)
				result = Enum.Parse(target, (string)value);
			else
				result = Enum.ToObject(target, System.Convert.ToInt64(value, CultureInfo.InvariantCulture));
		}
		catch (Exception e) when (!(e is InvalidCastException))
		{
			throw CannotConvert(value, type, e);
		}

		// Enum.Parse and Enum.ToObject take any number, so a number that is no member is refused.
		if (!Enum.IsDefined(target, result))
			throw CannotConvert(value, type, null);

		return result;
	}

	private static InvalidCastException CannotConvert(object value, Type type, Exception inner)
	{
		return new InvalidCastException(string.Format("Cannot convert '{0}' ({1}) to {2}.", value, value.GetType().Name, type.Name), inner);
	}
}
