using System;
using System.Collections.Concurrent;
using System.Linq;
using CyvaVio.Udap.BusTools;
using Xunit;

namespace Tests.Bus
{
	/// <summary>EikonBusDotNet over the stand-in eikonbus: a host and a client instance on a bus of their own.</summary>
	public class EikonBusDotNetTests
	{
		/// <summary>
		/// Bound on each wait; a message arriving later than this counts as missing.
		/// </summary>
		private static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);

		private sealed class Listener : IEikonBusListener
		{
			/// <summary>
			/// A BlockingCollection lets Next wait on the test thread for messages that OnMessage
			/// adds, which may happen on another thread.
			/// </summary>
			public readonly BlockingCollection<Tuple<string, byte[], object>> Received = new BlockingCollection<Tuple<string, byte[], object>>();

			public void OnMessage(string channelName, byte[] message, object userContext)
			{
				Received.Add(Tuple.Create(channelName, message, userContext));
			}

			public Tuple<string, byte[], object> Next()
			{
				Assert.True(Received.TryTake(out Tuple<string, byte[], object> item, Wait), "no message arrived");
				return item;
			}
		}

		/// <summary>
		/// A new GUID per call gives each test a bus of its own, so one test's server state and
		/// messages never reach another test.
		/// </summary>
		private static string UniqueBus() => "test-" + Guid.NewGuid().ToString("N");

		/// <summary>
		/// With excludeServer false the instance hosts the bus server; with true it joins only as a
		/// client and needs a host already on the bus.
		/// </summary>
		private static EikonBusDotNet Join(string bus, bool excludeServer)
		{
			EikonBusDotNet eikonBus = new EikonBusDotNet();
			eikonBus.InitializeEikonBus(excludeServer, bus);
			return eikonBus;
		}

		[Fact]
		public void MessagesGoBothWaysInPublishOrder()
		{
			string bus = UniqueBus();
			using (EikonBusDotNet host = Join(bus, excludeServer: false))
			using (EikonBusDotNet client = Join(bus, excludeServer: true))
			{
				Listener atHost = new Listener(), atClient = new Listener();
				object hostContext = new object(), clientContext = new object();
				using (host.Subscribe("to-host", atHost, hostContext))
				using (client.Subscribe("to-client", atClient, clientContext, true))
				using (IEikonBusPublisher fromHost = host.CreatePublisher())
				using (IEikonBusPublisher fromClient = client.CreatePublisher())
				{
					// A 1 MiB payload whose bytes vary, because (byte)(i * 7) truncates: i = 40
					// gives 280, stored as 24. A dropped, repeated or reordered chunk therefore
					// breaks the equality check.
					byte[] large = Enumerable.Range(0, 1 << 20).Select(i => (byte)(i * 7)).ToArray();
					for (int i = 0; i < 50; i++)
					{
						fromHost.Publish("to-client", new[] { (byte)i });
					}
					fromHost.Publish("to-client", large);
					fromClient.Publish("to-host", new byte[] { 42 });

					// The 50 small messages must arrive in publish order and before the large one.
					for (int i = 0; i < 50; i++)
					{
						Tuple<string, byte[], object> message = atClient.Next();
						Assert.Equal("to-client", message.Item1);
						Assert.Equal(new[] { (byte)i }, message.Item2);
						Assert.Same(clientContext, message.Item3);
					}
					Assert.Equal(large, atClient.Next().Item2);
					Tuple<string, byte[], object> reply = atHost.Next();
					Assert.Equal(new byte[] { 42 }, reply.Item2);
					Assert.Same(hostContext, reply.Item3);
					// The host got only the reply, none of the to-client traffic.
					Assert.Empty(atHost.Received);
				}
			}
		}

		[Fact]
		public void DisposedSubscriptionGetsNothingMore()
		{
			string bus = UniqueBus();
			using (EikonBusDotNet host = Join(bus, excludeServer: false))
			using (EikonBusDotNet client = Join(bus, excludeServer: true))
			using (IEikonBusPublisher publisher = host.CreatePublisher())
			{
				Listener stopped = new Listener(), kept = new Listener();
				IEikonBusSubscription subscription = client.Subscribe("news", stopped, null);
				using (client.Subscribe("news", kept, null))
				{
					publisher.Publish("news", new byte[] { 1 });
					stopped.Next();
					kept.Next();

					subscription.Dispose();
					// A second Dispose must not throw.
					subscription.Dispose();
					publisher.Publish("news", new byte[] { 2 });
					// Nothing subscribes to "other". Because kept.Next then returns message 2, the
					// "other" message did not reach kept.
					publisher.Publish("other", new byte[] { 3 });

					Assert.Equal(new byte[] { 2 }, kept.Next().Item2);
					Assert.Empty(stopped.Received);
				}
			}
		}

		[Fact]
		public void IsServerRunningWhileAProcessHostsTheBus()
		{
			string bus = UniqueBus();
			using (EikonBusDotNet client = Join(bus, excludeServer: true))
			{
				Assert.False(client.IsServerRunning());
				Assert.Throws<InvalidOperationException>(() => client.Subscribe("news", new Listener(), null));

				EikonBusDotNet host = Join(bus, excludeServer: false);
				Assert.True(client.IsServerRunning());
				Assert.True(host.IsServerRunning());

				// Once the host is disposed, the client sees no server, and the disposed host
				// throws on further calls.
				host.Dispose();
				Assert.False(client.IsServerRunning());
				Assert.Throws<ObjectDisposedException>(() => host.IsServerRunning());
			}
		}

		[Fact]
		public void TerminatedPublisherPublishesNothing()
		{
			using (EikonBusDotNet host = Join(UniqueBus(), excludeServer: false))
			{
				IEikonBusPublisher publisher = host.CreatePublisher();
				// Terminate alone, without Dispose, ends the publisher.
				publisher.Terminate();
				Assert.Throws<ObjectDisposedException>(() => publisher.Publish("news", new byte[] { 1 }));
			}
		}
	}
}
