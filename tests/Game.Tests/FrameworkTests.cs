/*
 * Tests for the framework core, each building its own objects. A MessageBus is given listener
 * classes whose attributed methods act as handlers. A GameObject tree of Contexts is started by
 * Loader.StartPrefab, while recorders log their start steps into a shared static list. Routines
 * are stepped by a Coroutines component until a condition holds or a step limit runs out.
 */
using System.Collections;
using System.Collections.Generic;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Loading;
using Dalrovik.Guts.Messages;
using Dalrovik.Platform.Coroutines;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The framework core every screen and controller rests on: the message bus, injection from
	/// contexts, the Loader's start order and routines that return values.
	/// </summary>
	public class FrameworkTests : EngineTest
	{
		public class PingMessage : Message
		{
		}

		/// <summary>
		/// This type derives from PingMessage, yet the first test expects PingMessage handlers not
		/// to receive it.
		/// </summary>
		public class LoudPingMessage : PingMessage
		{
		}

		public class EarlyListener
		{
			public List<string> log;

			[Message(MessagePriority.Last)]
			public void OnPingLast(PingMessage message) { log.Add("last"); }

			[Message(MessagePriority.Highest)]
			public void OnPingFirst(PingMessage message) { log.Add("highest"); }
		}

		/// <summary>
		/// It shares a log with EarlyListener, so the expected order can only come from handler
		/// priorities.
		/// </summary>
		public class LateListener
		{
			public List<string> log;

			[Message]
			public void OnPing(PingMessage message) { log.Add("default"); }

			[Message(MessagePriority.Low)]
			public void OnPingLow(PingMessage message) { log.Add("low"); }
		}

		[Fact]
		public void BusCallsHandlersInPriorityOrderForTheExactMessageTypeOnly()
		{
			var log = new List<string>();
			var bus = new MessageBus();
			// LateListener is added before EarlyListener, so the expected order cannot come from
			// registration order.
			bus.Add(new LateListener { log = log });
			bus.Add(new EarlyListener { log = log });

			bus.SendMessage(new PingMessage());
			// The expected order puts a bare [Message] between Highest and Low.
			Assert.Equal(new[] { "highest", "default", "low", "last" }, log);

			log.Clear();
			bus.SendMessage(new LoudPingMessage());
			Assert.Empty(log);
		}

		public class FailingListener
		{
			[Message]
			public void OnPing(PingMessage message) { throw new System.InvalidOperationException("handler failed"); }
		}

		/// <summary>
		/// A handler that throws ends its send with the exception, and the bus still clears at once
		/// afterwards: no listener hears a later message.
		/// </summary>
		[Fact]
		public void AfterAHandlerThrowsTheBusStillClears()
		{
			var log = new List<string>();
			var bus = new MessageBus();
			bus.Add(new FailingListener());
			bus.Add(new LateListener { log = log });

			// FailingListener was added first; only the throw is asserted, not whether
			// LateListener also ran.
			Assert.ThrowsAny<System.Exception>(() => bus.SendMessage(new PingMessage()));
			bus.Clear();
			// This drops anything LateListener logged during the failed send, so the empty check
			// below only sees the send after Clear.
			log.Clear();
			bus.SendMessage(new PingMessage());
			Assert.Empty(log);
		}

		[Fact]
		public void InjectionFillsEachPropertyFromTheNearestContextThatBindsItsType()
		{
			var outerBus = new MessageBus();
			var innerBus = new MessageBus();
			var outer = new GameObject("Outer");
			// Only the outer context binds Coroutines, so the leaf must find it two levels up.
			Coroutines coroutines = outer.AddComponent<Coroutines>();
			Context outerContext = outer.AddComponent<Context>();
			outerContext.Bind<MessageBus>(outerBus);
			outerContext.Bind<Coroutines>(coroutines);
			var inner = new GameObject("Inner");
			inner.transform.parent = outer.transform;
			// The inner context binds only MessageBus, shadowing the outer bus for objects below
			// it.
			inner.AddComponent<Context>().Bind<MessageBus>(innerBus);
			var leaf = new GameObject("Leaf");
			leaf.transform.parent = inner.transform;
			MessageBehaviour behaviour = leaf.AddComponent<MessageBehaviour>();

			Loader.StartPrefab(outer);

			Assert.Same(innerBus, behaviour.Messages);
			Assert.Same(coroutines, behaviour.Coroutines);
			// A value whose type is not the bound type is refused with BindingException, even
			// after the tree has started.
			Assert.Throws<BindingException>(() => outerContext.Bind<MessageBus>(coroutines));
		}

		/// <summary>Records its start steps; its InstallBindings adds a plain behaviour, as RootContext adds its controllers.</summary>
		public class StepRecorder : MessageContext
		{
			/// <summary>
			/// This log is static and shared by StepRecorder and AddedRecorder, so each test must
			/// clear it first.
			/// </summary>
			public static List<string> Log = new List<string>();

			public override void InstallBindings()
			{
				base.InstallBindings();
				Log.Add(name + ".InstallBindings");
				// Only the root adds AddedRecorder, so its steps appear once, right after the
				// parent's.
				if (transform.parent == null)
					gameObject.AddComponent<AddedRecorder>();
			}

			public override void Setup()
			{
				base.Setup();
				Log.Add(name + ".Setup");
			}

			public override void Begin()
			{
				base.Begin();
				Log.Add(name + ".Begin");
			}
		}

		public class AddedRecorder : MessageBehaviour
		{
			public override void Setup()
			{
				base.Setup();
				StepRecorder.Log.Add("added.Setup");
			}

			public override void Begin()
			{
				base.Begin();
				StepRecorder.Log.Add("added.Begin");
			}
		}

		[Fact]
		public void StartPrefabBindsThenSetsUpThenBeginsTheTreeOnce()
		{
			StepRecorder.Log.Clear();
			var parent = new GameObject("parent");
			parent.AddComponent<StepRecorder>();
			var child = new GameObject("child");
			child.transform.parent = parent.transform;
			child.AddComponent<StepRecorder>();

			Loader.StartPrefab(parent);
			// The second start must add nothing to the log, which the assert below checks.
			Loader.StartPrefab(parent);

			// Every InstallBindings runs before any Setup, and every Setup before any Begin,
			// parent first. The behaviour added during binding still gets Setup and Begin, placed
			// between parent and child.
			Assert.Equal(new[]
			{
				"parent.InstallBindings", "child.InstallBindings",
				"parent.Setup", "added.Setup", "child.Setup",
				"parent.Begin", "added.Begin", "child.Begin",
			}, StepRecorder.Log);
		}

		[Fact]
		public void MethodRoutineYieldingReturnExposesItsValue()
		{
			Coroutines coroutines = new GameObject("Root").AddComponent<Coroutines>();
			var answer = new MethodRoutine<int>(Answer(new Return<int>(42)));
			// This routine is typed int but yields a Return<string>, so it ends with a
			// TypeMismatchException instead of a value.
			var wrong = new MethodRoutine<int>(Answer(new Return<string>("42")));
			int got = 0;
			// Await sets got only after answer finishes. A value of 42 lets StepUntil tell this
			// apart from the initial 0.
			coroutines.Add(Await(answer, () => got = answer.Return.Value));
			coroutines.Add(wrong);

			StepUntil(() => got != 0, 10);

			Assert.Equal(42, got);
			Assert.IsType<TypeMismatchException>(wrong.Exception);
		}

		static IEnumerator Answer(object result)
		{
			// Two frames pass before the result is yielded, so the value is not ready on the first
			// step.
			yield return new FramesRoutine(2);
			yield return result;
		}

		static IEnumerator Await(IRoutine routine, System.Action then)
		{
			yield return routine;
			then();
		}

		public class ListeningFlow : Dortatec.ExtendedFlow
		{
			public int pings;

			public override IEnumerator Show()
			{
				yield return new FramesRoutine(2);
			}

			[Message]
			public void OnPing(PingMessage message) { pings++; }
		}

		/// <summary>
		/// A flow started on a context's object, as Flow.Run starts it, hears the bus while it runs;
		/// once it is done the bus lets it go, so it hears nothing more.
		/// </summary>
		[Fact]
		public void AFinishedFlowLeavesTheBus()
		{
			Coroutines coroutines;
			Context root = EngineJobsTests.MakeRoot(out coroutines);
			// Pointing the flow at the root's transform lets StartObject inject the root context's
			// bindings.
			var flow = new ListeningFlow { Transform = root.transform };
			Loader.StartObject(flow);

			coroutines.Add(flow.Run());
			// This ping is sent while Show still waits its two frames, so it counts.
			flow.Messages.SendMessage(new PingMessage());
			StepUntil(() => flow.Done, 10);
			// This ping is sent after Done; pings staying at 1 shows the flow has left the bus.
			flow.Messages.SendMessage(new PingMessage());

			Assert.Equal(1, flow.pings);
		}
	}
}
