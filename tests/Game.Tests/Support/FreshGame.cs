using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

namespace Game.Tests
{
	/// <summary>
	/// Runs a test in a fresh load of the game's assemblies, as a new run of the game: their static
	/// state (the platform ServiceRegistry that RootContext.Setup fills once per process, the
	/// engine, Master Audio) starts empty. A test that boots RootContext begins with
	/// <c>if (FreshGame.Run(this)) return;</c>: the call creates the test class again inside the
	/// fresh load, runs the same method there and returns true; inside, it returns false and the
	/// body runs.
	/// </summary>
	public static class FreshGame
	{
		static readonly string[] s_isolated = { "Game", "UnityEngine", "Plugins", "BestHTTP", "Thrift", "host", "Game.Tests" };

		public static bool Run(object test, [CallerMemberName] string method = null)
		{
			if (AssemblyLoadContext.GetLoadContext(typeof(FreshGame).Assembly) != AssemblyLoadContext.Default)
			{
				return false;
			}

			var context = new Context();
			Assembly tests = context.LoadFromAssemblyPath(typeof(FreshGame).Assembly.Location);
			object instance = Activator.CreateInstance(tests.GetType(test.GetType().FullName));
			try
			{
				instance.GetType().GetMethod(method, Type.EmptyTypes).Invoke(instance, null);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			finally
			{
				(instance as IDisposable)?.Dispose();
				context.Unload();
			}
			return true;
		}

		class Context : AssemblyLoadContext
		{
			public Context() : base("fresh game", true)
			{
			}

			protected override Assembly Load(AssemblyName name)
			{
				if (Array.IndexOf(s_isolated, name.Name) < 0)
				{
					return null;
				}
				string path = System.IO.Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
				return System.IO.File.Exists(path) ? LoadFromAssemblyPath(path) : null;
			}
		}
	}
}
