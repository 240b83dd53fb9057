using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using draveza.model.SuperIo;
using draveza.service.client.lifeCycleManager;
using draveza.service.client.superIo;
using draveza.service.superio.Infrastructure.Payments.MarsCf330;
using draveza.service.superio.Services.Payment.MarsCf330;
using draveza.services.client;
using Draveza.Protos.CustomTypes;
using Draveza.Services;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace superio.tests
{
    /// <summary>
    /// 010 over gRPC through 014's clients, on the board and coin-acceptor stand-ins its shipped
    /// settings choose.
    /// </summary>
    public class SuperIoServiceTests
    {
        private const string Coin = "MarsCoin";

        /// <summary>
        /// The token cancels after the given number of seconds, so a wait for an event that never
        /// comes ends instead of hanging the test.
        /// </summary>
        private static CancellationToken Within(int seconds) => new CancellationTokenSource(TimeSpan.FromSeconds(seconds)).Token;

        /// <summary>
        /// Connects and asserts availability before returning; callers dispose the client through
        /// await using.
        /// </summary>
        private static async Task<SuperIoPaymentClient> PaymentClient(SuperIoHost host)
        {
            var client = new SuperIoPaymentClient(NullLogger<SuperIoClient>.Instance);
            Assert.True(client.Connect("127.0.0.1", host.Port));
            Assert.True(await client.IsAvailable());
            return client;
        }

        [Fact]
        public async Task RelaySetIsReadBackAndInputChangesAreStreamed()
        {
            await using var host = await SuperIoHost.StartAsync();
            await using var client = new SuperIoClient(NullLogger<SuperIoClient>.Instance);
            // The handler and the test both use this queue, so it is a concurrent collection.
            var changes = new ConcurrentQueue<(EInputRelay, bool)>();
            client.RelayValueChanged += (_, e) => changes.Enqueue((e.Relay, e.NewValue));
            Assert.True(client.Connect("127.0.0.1", host.Port));
            Assert.True(await client.IsAvailable());

            await client.SetOutputRelayValueAsync(EOutputRelay.Pwr1, true);
            // Setting an output makes the input of the same name read back at once: (true, 1) when
            // on and (false, 0) when off.
            Assert.Equal(new InputRelayValue(true, 1), await client.GetInputRelayValueAsync(EInputRelay.Pwr1));
            await client.SetOutputRelayValueAsync(EOutputRelay.Pwr1, false);
            Assert.Equal(new InputRelayValue(false, 0), await client.GetInputRelayValueAsync(EInputRelay.Pwr1));
            await client.IncrementCashCounterAsync(2);

            // The board stand-in wires the output S2 to the input SW2; the stream opened by
            // IsAvailable reaches the service shortly after, so pulse until it carries changes.
            for (var i = 0; i < 50 && changes.IsEmpty; i++)
            {
                await client.PulseRelay(EOutputRelay.S2, 1, 20, 20);
            }
            // The pause lets the pulse's falling edge arrive before the queue is inspected.
            await Task.Delay(200);
            Assert.Contains((EInputRelay.Sw2, true), changes);
            // Only Sw2 may appear, so no pulse leaks onto another input.
            Assert.All(changes, c => Assert.Equal(EInputRelay.Sw2, c.Item1));
            Assert.Equal(new InputRelayValue(false, 0), await client.GetInputRelayValueAsync(EInputRelay.Sw2));
        }

        [Fact]
        public async Task CoinPaymentOpenedIsPaidThenClosed()
        {
            await using var host = await SuperIoHost.StartAsync();
            await using var client = await PaymentClient(host);

            // The coin device accepts amounts from 0.1 to 50.
            Assert.Equal(new MinMaxResult(0.1m, 50m), await client.GetMinMaxAmountAsync(Coin));
            Assert.Equal(SuperIoPaymentStatus.Initialized, await client.GetStatusAsync(Coin));
            await client.OpenAsync(Coin, 2.5m);
            Assert.Equal(SuperIoPaymentStatus.Opened, await client.GetStatusAsync(Coin));

            // The insertion carries the full opened amount, 2.5, and the session closes itself.
            // Only CloseAsync brings it back to Initialized.
            Assert.Equal(new MoneyInsertedEvent(Coin, 2.5m), await client.WaitMoneyInsertedAsync(Within(10)));
            Assert.Equal(SuperIoPaymentStatus.Closed, await client.GetStatusAsync(Coin));
            await client.CloseAsync(Coin);
            Assert.Equal(SuperIoPaymentStatus.Initialized, await client.GetStatusAsync(Coin));
        }

        [Fact]
        public async Task PaymentSuspendedBeforeItIsPaidIsRefusedAndCanResume()
        {
            await using var host = await SuperIoHost.StartAsync();
            await using var client = await PaymentClient(host);

            await client.OpenAsync(Coin, 3m);
            Assert.True(await client.SuspendAsync(Coin));
            // A resume may use a different amount: 2 after opening at 3.
            Assert.True(await client.ResumeAsync(Coin, 2m));
            Assert.True(await client.SuspendAsync(Coin));
            // Both refusals reach the client before it waits; each is delivered.
            await Task.Delay(500);
            // Each suspension before payment is refused with amount 0, and both refusals are
            // queued for the client.
            Assert.Equal(new PaymentRefusedEvent(Coin, 0), await client.WaitPaymentRefusedAsync(Within(10)));
            Assert.Equal(new PaymentRefusedEvent(Coin, 0), await client.WaitPaymentRefusedAsync(Within(10)));

            Assert.True(await client.ResumeAsync(Coin, 1.2m));
            // The inserted amount is the last resumed one, 1.2, not the 3 the session was opened
            // with.
            Assert.Equal(new MoneyInsertedEvent(Coin, 1.2m), await client.WaitMoneyInsertedAsync(Within(10)));
        }

        [Fact]
        public async Task CoinAcceptorDeliversEveryEventRaisedBeforeItIsAwaited()
        {
            using var acceptor = new CoinAcceptorMarsWrapper(new FakeCF330LowLevelWrapper());
            await acceptor.InitializeAsync();

            await acceptor.OpenAsync(1m);
            await acceptor.CloseAsync();
            await acceptor.OpenAsync(2m);
            await acceptor.CloseAsync();
            // Two sessions opened and closed before any wait leave two KO events, and each is
            // returned in turn.
            Assert.NotNull(await acceptor.WaitKoAsync(Within(5)));
            Assert.NotNull(await acceptor.WaitKoAsync(Within(5)));

            // The stand-in takes each session's amount 2 s after it is opened.
            await acceptor.OpenAsync(1m);
            await Task.Delay(2500);
            await acceptor.OpenAsync(2m);
            await Task.Delay(2500);
            // Insertions come back in opening order: 1 then 2.
            Assert.Equal(1m, (await acceptor.WaitForMoneyInsertionAsync(Within(5))).Amount);
            Assert.Equal(2m, (await acceptor.WaitForMoneyInsertionAsync(Within(5))).Amount);
        }

        [Theory]
        [InlineData("true", EServiceStatus.Ok, true)]
        [InlineData("false", EServiceStatus.Error, false)]
        public async Task ServiceSaysWhetherItsDevicesAnswer(string fake, EServiceStatus status, bool available)
        {
            // Both device settings take the same value. With "true" the service reports Ok and
            // both device clients are available; with "false" it reports Error and they are not.
            await using var host = await SuperIoHost.StartAsync(("IoBoardManagerConf:FakeBoard", fake), ("IoBoardManagerConf:FakeCF330", fake));
            await using var lifeCycle = new LifeCycleManagerClient(NullLogger<LifeCycleManagerClient>.Instance);
            await using var board = new SuperIoClient(NullLogger<SuperIoClient>.Instance);
            await using var payment = new SuperIoPaymentClient(NullLogger<SuperIoClient>.Instance);
            Assert.True(lifeCycle.Connect("127.0.0.1", host.Port));
            Assert.True(board.Connect("127.0.0.1", host.Port));
            Assert.True(payment.Connect("127.0.0.1", host.Port));

            // The life-cycle client answers in both cases, so it can report the service's name and
            // status even when the device clients cannot be used.
            Assert.True(await lifeCycle.IsAvailable());
            Assert.Equal("service-super-io", await lifeCycle.GetServiceName());
            Assert.Equal(status, lifeCycle.ServiceStatus);
            Assert.Equal(available, await board.IsAvailable());
            Assert.Equal(available, await payment.IsAvailable());
        }
    }
}
