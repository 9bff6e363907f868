using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Dalrovik.Guts.Beast;
using Dalrovik.Guts.Beast.Accounts;
using Dalrovik.Guts.Beast.Core;
using Dalrovik.Guts.Beast.Games;
using Dalrovik.Platform.Coroutines;
using Thrift.Protocol;
using Thrift.Transport;
using UnityEngine;
using Xunit;
using GameObject = UnityEngine.GameObject;
using PTree = Dalrovik.Guts.PTree.PTree;
using SetStateChange = Dalrovik.Guts.Beast.SetStateChange;
using SetMultiStateChange = Dalrovik.Guts.Beast.SetMultiStateChange;
using AppendStateChange = Dalrovik.Guts.Beast.AppendStateChange;
using RemoveStateChange = Dalrovik.Guts.Beast.RemoveStateChange;
using RemoveSafeStateChange = Dalrovik.Guts.Beast.RemoveSafeStateChange;

namespace Game.Tests
{
	/// <summary>
	/// The Beast client's wire: its Thrift structs, the batch RequestWorker sends, and the state
	/// changes it applies to a game object's tree.
	/// </summary>
	public class BeastWireTests : EngineTest
	{
		/// <summary>
		/// A BeastBehavior whose connection keeps the first batch it is given and never answers.
		/// </summary>
		public class CapturingBeastBehavior : BeastBehavior, IServerConnection
		{
			public byte[] Sent;

			public override IServerConnection GetServerConnection(IEnvironment environ, IDeviceInfoProvider deviceInfo)
			{
				return this;
			}

			public IServerResponse Send(IServerRequest request)
			{
				Sent = request.Data;
				return new PendingResponse();
			}
		}

		class PendingResponse : BasicRoutine, IServerResponse
		{
			public byte[] Data { get { return null; } }

			public ServerResponseStatus Status { get { return ServerResponseStatus.Unknown; } }

			public Exception Error { get { return null; } }

			public override void Step()
			{
			}
		}

		/// <summary>
		/// Every struct kind of the Beast wire (the structs and each call's args and result), with
		/// every field set, reads back as written. Many compare lists and binaries by reference in
		/// Equals and the args and results have no Equals, so each is compared by its bytes written
		/// again.
		/// </summary>
		[Fact]
		public void EachStructKindReadsBackAsWritten()
		{
			List<Type> kinds = typeof(Account).Assembly.GetTypes()
				.Where(t => typeof(TBase).IsAssignableFrom(t) && t.IsVisible && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
				.ToList();
			Assert.True(kinds.Count > 80, kinds.Count + " kinds");
			foreach (Type kind in kinds)
			{
				TBase written = (TBase)Sample(kind);
				byte[] bytes = TMemoryBuffer.Serialize(written);
				TBase read = (TBase)Activator.CreateInstance(kind);
				read.Read(new TBinaryProtocol(new TMemoryBuffer(bytes)));
				Assert.True(bytes.SequenceEqual(TMemoryBuffer.Serialize(read)), kind.FullName);
			}
		}

		/// <summary>
		/// A value with every field of the project's own types set: one element per list.
		/// </summary>
		static object Sample(Type type)
		{
			if (type == typeof(string))
				return "text";
			if (type == typeof(int))
				return 7;
			if (type == typeof(byte[]))
				return new byte[] { 1, 0, 255 };
			if (type.IsEnum)
				return Enum.GetValues(type).GetValue(1);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				list.Add(Sample(type.GetGenericArguments()[0]));
				return list;
			}
			object value = Activator.CreateInstance(type);
			foreach (PropertyInfo property in type.GetProperties())
			{
				if (property.SetMethod != null && property.SetMethod.IsPublic && property.DeclaringType.Assembly == typeof(Account).Assembly)
					property.SetValue(value, Sample(property.PropertyType));
			}
			return value;
		}

		/// <summary>
		/// Calls made in the same frames go out in one POST body: a DispatchToServices call holding
		/// each inner request, in the order they were made, as a complete call message of its
		/// service.
		/// </summary>
		[Fact]
		public void RequestBatchDecodesAsDispatchToServicesWithItsInnerRequests()
		{
			GameObject go = new GameObject("Beast");
			CapturingBeastBehavior behavior = go.AddComponent<CapturingBeastBehavior>();
			Coroutines coroutines = go.AddComponent<Coroutines>();
			Step();
			Beast beast = behavior.Beast;
			coroutines.Add(beast.GetService<GamesService>().GetLinkedGames(new List<AccountRef> { new AccountRef("d", "device-1") }, beast.Environment.CurrentCoreClientVersion, new List<string> { "player" }));
			coroutines.Add(beast.GetService<AccountsService>().Login());
			StepUntil(() => behavior.Sent != null);

			TBinaryProtocol iprot = new TBinaryProtocol(new TMemoryBuffer(behavior.Sent));
			TMessage call = iprot.ReadMessageBegin();
			Assert.Equal("DispatchToServices", call.Name);
			Assert.Equal(TMessageType.Call, call.Type);
			CoreServicePublic.DispatchToServices_args batch = new CoreServicePublic.DispatchToServices_args();
			batch.Read(iprot);
			Assert.Equal(new[] { 0, 1, 0 }, new[] { batch.Requests.ClientVersion.Major, batch.Requests.ClientVersion.Minor, batch.Requests.ClientVersion.Build });
			List<ServiceRequest> inner = batch.Requests.ServiceRequests_;
			Assert.Equal(new[] { "games", "accounts" }, inner.Select(r => r.ServiceName));

			GameService.GetLinkedGames_args games = Inner<GameService.GetLinkedGames_args>(inner[0], "GetLinkedGames");
			Assert.Equal("device-1", Assert.Single(games.AccountRefs).Id);
			Assert.Equal(new[] { "player" }, games.IncludeObjects);
			AccountServicePublic.Login_args login = Inner<AccountServicePublic.Login_args>(inner[1], "Login");
			AccountRefWithValidation device = Assert.Single(login.Request.AccountRefs);
			Assert.Equal(new[] { "d", SystemInfo.deviceUniqueIdentifier, accountsConstants.DisableValidationAuthToken }, new[] { device.AccountRef.ServiceName, device.AccountRef.Id, device.AuthToken });
			Assert.Equal(SystemInfo.deviceName, device.Metadata.DisplayName);
		}

		static T Inner<T>(ServiceRequest request, string method) where T : TBase, new()
		{
			Assert.Equal(PayloadFormat.BINARY, request.PayloadFormat);
			Assert.True(Guid.TryParse(request.Id, out _));
			TBinaryProtocol iprot = new TBinaryProtocol(new TMemoryBuffer(request.Payload));
			TMessage call = iprot.ReadMessageBegin();
			Assert.Equal(method, call.Name);
			Assert.Equal(TMessageType.Call, call.Type);
			T args = new T();
			args.Read(iprot);
			return args;
		}

		/// <summary>
		/// Set, set-multi, append, pop front and back, remove (a missing path is ignored) and
		/// remove-safe (a missing path throws) change the tree as the server changes its copy.
		/// </summary>
		[Fact]
		public void StateChangesGiveTheExpectedTree()
		{
			PTree tree = PTree.Parse("{\"stats\":{\"hp\":10,\"xp\":5},\"items\":[\"a\",\"b\",\"c\"],\"tmp\":1}");
			BaseStateChange[] changes =
			{
				new SetStateChange("player", "stats.hp", 12),
				new SetMultiStateChange("player", "stats", "level", 3, "name", "Ana"),
				new AppendStateChange("player", "items", "d"),
				new PopFrontStateChange("player", "items"),
				new PopBackStateChange("player", "items"),
				new RemoveStateChange("player", "stats.xp", "missing.path"),
				new RemoveSafeStateChange("player", "tmp"),
			};
			foreach (BaseStateChange change in changes)
				change.Apply(tree);

			Assert.Equal("{\"stats\":{\"hp\":12,\"level\":3,\"name\":\"Ana\"},\"items\":[\"b\",\"c\"]}", tree.ToJson());
			Assert.Throws<InvalidOperationException>(() => new RemoveSafeStateChange("player", "tmp").Apply(tree));
		}
	}
}
