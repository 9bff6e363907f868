namespace Dalrovik.Platform.Coroutines
{
	/// <summary>
	/// A routine that ends with a value of type T, read through Return once it is done.
	/// </summary>
	public interface IReturnRoutine<T> : IRoutine, IReturn<T>
	{
	}
}
