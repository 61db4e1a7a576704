/*
 * Unit tests of realtime pieces that need no desktop. A DispatchProxy fake of IRawRealtimeService
 * records each call as text and holds back the Subscribe answer until the test completes its
 * TaskCompletionSource. That way, changes a subscription makes before it knows its id can be
 * checked for order once the id arrives. The other tests build a FieldValue from a
 * RawRealtimeRecord one field type at a time. They also drive ChainServiceCallbackManager's raw
 * callbacks directly and look at the chunks and errors it hands on.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using CyvaVio.Desktop.SDK.DataAccess;
using CyvaVio.Desktop.SDK.DataAccess.Realtime;
using CyvaVio.Desktop.SDK.DataAccess.Realtime.Impl;
using CyvaVio.Eikon.Ipc;
using Xunit;
using ChainError = CyvaVio.Desktop.SDK.DataAccess.Realtime.ChainError;
using FieldType = CyvaVio.Eikon.Ipc.FieldType;
using IRawRealtimeService = CyvaVio.Eikon.Ipc.IRawRealtimeService;

namespace Tests.Core
{
    /// <summary>A recording IRawRealtimeService whose Subscribe answers when the test says so.</summary>
    public class RawRealtimeFake : DispatchProxy
    {
        /// <summary>
        /// Shared by every Subscribe call on this proxy and completed once, so all Subscribe calls
        /// return the same task and therefore the same id.
        /// </summary>
        public readonly TaskCompletionSource<RTSubscriptionResult> Subscribed = new TaskCompletionSource<RTSubscriptionResult>();
        /// <summary>
        /// A concurrent queue, because the calls sent after Subscribe's answer may be enqueued on
        /// another thread than the one reading Calls.
        /// </summary>
        public readonly ConcurrentQueue<string> Calls = new ConcurrentQueue<string>();

        /// <summary>
        /// DispatchProxy routes every interface method here, and the method name alone picks the
        /// branch. Subscribe logs its request items and waits on Subscribed. Any other method is
        /// logged and answered at once with an empty RTResult.
        /// </summary>
        protected override object Invoke(MethodInfo method, object[] args)
        {
            if (method.Name == "Subscribe")
            {
                Calls.Enqueue("Subscribe " + string.Join(",", ((RawRealtimeRequest)args[0]).Items));
                return Subscribed.Task;
            }

            // For example, AddItems(42, new[] { "C.PA" }) is logged as "AddItems 42 C.PA". A call
            // whose second argument is not a string[] is logged as its name and first argument
            // only.
            var names = args.Length > 1 && args[1] is string[] ? " " + string.Join(",", (string[])args[1]) : string.Empty;
            Calls.Enqueue(method.Name + " " + args[0] + names);
            return Task.FromResult(new RTResult());
        }
    }

    public class RealtimeTests
    {
        [Fact]
        public void SubscriptionSendsTheRicsAddedAndRemovedBeforeItsIdOnceTheIdIsKnown()
        {
            // The watchdog is built on the SDK dispatcher thread, the thread on which
            // SdkDispatcher created DataAccessTaskScheduler.
            var dispatcher = SdkDispatcher.EnsureStarted();
            ISubscriptionWatchdog watchdog = null;
            dispatcher.Invoke(() => watchdog = new SubscriptionWatchdog(10000));
            // Create returns the proxy typed as the interface, but its runtime type is
            // RawRealtimeFake, so the cast reaches the recorded calls and the pending Subscribed.
            var raw = DispatchProxy.Create<IRawRealtimeService, RawRealtimeFake>();
            var fake = (RawRealtimeFake)raw;

            var subscription = new DataSubscriptionSetup(raw, watchdog)
                .WithRics("A.PA", "B.PA").WithFields("BID")
                .OnDataUpdated(d => { })
                .CreateAndStart();
            // Both changes are made while Subscribe is still unanswered, so no id exists yet. The
            // assertion after shows that only Subscribe has gone out.
            subscription.AddRics("C.PA").RemoveRics("A.PA");
            Assert.Equal(new[] { "Subscribe A.PA,B.PA" }, fake.Calls.ToArray());

            // Answering with id 42 lets the subscription send its held changes, in the order they
            // were made, each carrying 42.
            fake.Subscribed.SetResult(new RTSubscriptionResult { SubscriptionId = 42 });
            // The two held calls arrive asynchronously after SetResult, so the test polls for up
            // to five seconds.
            Assert.True(SpinWait.SpinUntil(() => fake.Calls.Count >= 3, 5000));
            Assert.Equal(new[] { "Subscribe A.PA,B.PA", "AddItems 42 C.PA", "RemoveItems 42 A.PA" }, fake.Calls.ToArray());
            // Keeps the subscription referenced to the end of the test, so it cannot be collected,
            // and unsubscribed by the watchdog, while the test still waits.
            GC.KeepAlive(subscription);
        }

        [Fact]
        public void FieldValueReadsEachFieldTypeFromItsOwnSlot()
        {
            // Every record carries this date in ValueDate and "x" in ValueAlpha, so a reader that
            // takes the wrong slot yields a value the assertions would catch.
            var date = new DateTime(2024, 3, 15, 9, 30, 5, 250);
            FieldValue Value(FieldType type, Action<RawRealtimeRecord> set)
            {
                var record = new RawRealtimeRecord { Type = type, ValueAlpha = "x", ValueDate = date };
                set(record);
                return new FieldValue(record);
            }

            Assert.Equal(7, Value(FieldType.Pixl_ValInt, r => r.ValueInt = 7).ToInt());
            Assert.Equal("EUR", Value(FieldType.Pixl_ValAlpha, r => r.ValueAlpha = "EUR").ToString());
            // A price is carried as text in ValueAlpha. ToDecimal parses it, and RawValue compares
            // equal to the double 101.25.
            var price = Value(FieldType.Pixl_ValPrice, r => r.ValueAlpha = "101.25");
            Assert.Equal(101.25m, price.ToDecimal());
            Assert.Equal(101.25, price.RawValue);
            Assert.Equal(new Fraction(3, 1, 4), Value(FieldType.Pixl_ValFraction, r => { r.ValueFractionWholePart = 3; r.ValueFractionNumerator = 1; r.ValueFractionDenominator = 4; }).ToFraction());
            Assert.Equal(date, Value(FieldType.Pixl_ValDate, r => { }).ToDateTime());
            Assert.Equal("3/15/2024", Value(FieldType.Pixl_ValDate, r => { }).ToString());
            // With the year flagged invalid in ValueInt, the date prints without its year.
            Assert.Equal("3/15", Value(FieldType.Pixl_ValDate, r => r.ValueInt = (int)RealtimeDateField.DF_YYYY_INVALID).ToString());
            Assert.Equal(new TimeSpan(0, 9, 30, 5, 250), Value(FieldType.Pixl_ValTime, r => { }).ToTimeSpan());
            // With seconds and milliseconds flagged invalid, only hours and minutes are printed.
            Assert.Equal("09:30", Value(FieldType.Pixl_ValTime, r => r.ValueInt = (int)(RealtimeTimeField.TF_SS_INVALID | RealtimeTimeField.TF_MS_INVALID)).ToString());
            Assert.Equal(1L << 40, Value(FieldType.Pixl_ValInt64, r => r.ValueInt64 = 1L << 40).ToInt64());
            var enumValue = Value(FieldType.Pixl_ValEnum, r => { r.ValueInt = 2; r.ValueAlpha = "Closed"; });
            Assert.Equal(2, enumValue.ToInt());
            Assert.Equal("Closed", enumValue.ToString());
            var empty = Value(FieldType.Pixl_ValNull, r => { });
            Assert.True(empty.IsEmpty);
            Assert.Null(empty.ToNullableDouble());
            // Reading an alpha field as an int throws InvalidCastException, here with "x" in its
            // slot.
            Assert.Throws<InvalidCastException>(() => Value(FieldType.Pixl_ValAlpha, r => { }).ToInt());
        }

        [Fact]
        public void ChainCallbacksBecomeChunksAndErrors()
        {
            ChainChunk chunk = null;
            ChainError error = null;
            // The manager is cast to the raw callback interface so the test can call OnUpdate,
            // OnComplete, OnError and OnStatus as the IPC layer would. The two lambdas keep the
            // last chunk and the last error received.
            var callbacks = (CyvaVio.Eikon.Ipc.Stubs.IRawChainSubscriptionCallback)new ChainServiceCallbackManager("0#.FCHI", c => chunk = c, e => error = e);

            callbacks.OnUpdate(1, new[]
            {
                new RawChainUpdateRecord { Link = "AIR.PA", Position = 0, ChangeReason = ChangeType.Added },
                new RawChainUpdateRecord { Link = "BNP.PA", Position = 1, ChangeReason = ChangeType.Removed },
            });
            // After OnComplete, the chunk held is marked last and carries both updates, their raw
            // Added and Removed reasons mapped to UpdateType.
            callbacks.OnComplete(1);
            Assert.True(chunk.IsLast);
            Assert.Equal(new[] { UpdateType.Added, UpdateType.Removed }, chunk.Updates.Select(u => u.UpdateType));

            callbacks.OnError(1, CyvaVio.Eikon.Ipc.ChainError.PIXL_CHAIN_NOT_A_CHAIN, "not a chain");
            Assert.Equal(ChainErrorType.NotAChain, error.Type);
            // BAD_NAME has no error type of its own and becomes Other.
            callbacks.OnError(1, CyvaVio.Eikon.Ipc.ChainError.PIXL_CHAIN_BAD_NAME, "bad");
            Assert.Equal(ChainErrorType.Other, error.Type);
            // A Stale item status also reaches the error callback, as ChainErrorType.Stale.
            callbacks.OnStatus(1, (int)ItemStatus.Stale);
            Assert.Equal(ChainErrorType.Stale, error.Type);
        }
    }
}
