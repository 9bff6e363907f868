namespace Dalrovik.Platform.Coroutines
{
	/// <summary>
	/// Yielded from a MethodRoutine&lt;T&gt; to end it with a value. Not an IRoutine, so
	/// RoutineFactory never wraps it.
	/// </summary>
	public class Return<T>
	{
		private T value;

		public Return(T value)
		{
			this.value = value;
		}

		public T Value
		{
			get { return value; }
		}
	}
}
