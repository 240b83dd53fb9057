using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BackEndServices;
using draveza.model;
using draveza.model.configuration.payment;
using draveza.model.Payment;
using draveza.service.client;
using draveza.service.client.receipt;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace backend.tests
{
    /// <summary>
    /// 014's clients, as the kiosk and the launcher call them, against the stand-in back-end
    /// services (stubs/BackEndServices) started in this process.
    /// </summary>
    public class BackEndClientTests
    {
        /// <summary>
        /// Starts T as a gRPC service in this process and returns the host with its port; each test
        /// disposes the host.
        /// </summary>
        private static async Task<(WebApplication App, int Port)> Serve<T>(Func<IServiceProvider, T> service) where T : class =>
            await draveza.tests.GrpcHost.StartAsync(s => s.AddSingleton(service), a => a.MapGrpcService<T>());

        private static HardwareService Hardware(IServiceProvider _)
        {
            // Walks up from the test output folder to the folder holding draveza.sln; run outside
            // the repository, the walk reaches null and Path.Combine throws.
            var root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "draveza.sln"))) root = Path.GetDirectoryName(root);
            return new HardwareService(Path.Combine(root, "draveza-root", "static", "configuration", "programs-peak.json"), NullLogger<HardwareService>.Instance);
        }

        /// <summary>
        /// bill-1 alone has false as second argument, and GetAvailablePaymentDevices leaves it out.
        /// </summary>
        private static PaymentService Payment(IServiceProvider _) => new(new List<DeviceData>
        {
            new("card-1", true, false, EPaymentType.CreditCard),
            new("coin-1", true, false, EPaymentType.Coin),
            new("bill-1", false, false, EPaymentType.Bill)
        }, NullLogger<PaymentService>.Instance);

        /// <summary>
        /// Polls every 50 ms up to 200 times, about 10 seconds, then asserts once more so a timeout
        /// fails the test.
        /// </summary>
        private static async Task Until(Func<bool> condition)
        {
            for (var i = 0; i < 200 && !condition(); i++) await Task.Delay(50);
            Assert.True(condition());
        }

        [Fact]
        public async Task AWasherStartedIsReportedBusy()
        {
            var (app, port) = await Serve(Hardware);
            await using var _ = app;
            var client = new HardwareClient();
            Assert.True(client.Connect("127.0.0.1", port));

            Assert.True(await client.IsAvailable());
            Assert.True(await client.IsMachineAvailable("1"));
            Assert.Equal(HardwareStatus.Free, (await client.GetMachineInfos("1")).Status);
            // Program 5 of programs-peak.json; the range below allows 10 seconds for the time
            // taken since the start.
            Assert.True(await client.ActivateWasher("1", "5"));

            Assert.False(await client.IsMachineAvailable("1"));
            var info = await client.GetMachineInfos("1");
            // A busy washer reports raw status 2 and the program it runs.
            Assert.Equal((MachineType.Washer, HardwareStatus.Busy, 2, 5), (info.MachineType, info.Status, info.RawStatus, info.SelectedProgramNumber));
            Assert.InRange(info.EstimatedRestTime, 45 * 60 - 10, 45 * 60);
            Assert.False(await client.ActivateWasher("1", "5"));
            Assert.True(await client.IsMachineAvailable("2"));
            // An unknown machine gives null rather than throwing.
            Assert.Null(await client.GetMachineInfos("9"));
        }

        [Fact]
        public async Task ADryerLockedByTheKioskIsStartedForTheMinutesItHasAvailable()
        {
            var (app, port) = await Serve(Hardware);
            await using var _ = app;
            var client = new HardwareClient();
            client.Connect("127.0.0.1", port);

            // Dryer 5 offers 80 minutes; a washer gives -1.
            Assert.Equal(80, await client.GetDryerAvailableRemainingTime("5"));
            Assert.Equal(-1, await client.GetDryerAvailableRemainingTime("1"));
            Assert.True(await client.SetMachineOutOfOperation("5", true));
            Assert.False(await client.SetMachineOutOfOperation("9", true));
            // Still available after being put out of operation.
            Assert.True(await client.IsMachineAvailable("5"));
            // 90 minutes is more than the 80 available, so the start fails; a washer start on a
            // dryer fails too.
            Assert.False(await client.ActivateDryer("5", "1", 90));
            Assert.False(await client.ActivateWasher("5", "1"));

            Assert.True(await client.ActivateDryer("5", "1", 20));
            // 80 minus the 20 just bought leaves 60.
            Assert.Equal(60, await client.GetDryerAvailableRemainingTime("5"));
            Assert.False(await client.IsMachineAvailable("5"));
        }

        [Fact]
        public async Task APaymentByCardIsTakenSuspendedRefundedAndClosed()
        {
            var (app, port) = await Serve(Payment);
            await using var _ = app;
            var client = new PaymentClient();
            Assert.True(client.Connect("127.0.0.1", port));
            var statuses = new ConcurrentQueue<EPaymentStatus>();
            var paid = new ConcurrentQueue<(EPaymentType, string, decimal)>();
            client.OnStatusChangedEvent += s => statuses.Enqueue(s);
            client.OnMoneyInsertedEvent += (type, device, amount) => paid.Enqueue((type, device, amount));

            Assert.True(await client.IsAvailable());
            Assert.Equal(new[] { "card-1", "coin-1", "bill-1" }, (await client.GetConfiguredPaymentDevices()).Select(d => d.DeviceId));
            Assert.Equal(new[] { EPaymentType.CreditCard, EPaymentType.Coin }, await client.GetAvailablePaymentDevices());
            Assert.Equal(EPaymentStatus.None, await client.GetStatus());

            Assert.True(await client.OpenSession(4.5m, new List<EPaymentType> { EPaymentType.CreditCard }));
            // Money and status events arrive asynchronously, so the test waits for both before
            // checking.
            await Until(() => !paid.IsEmpty && statuses.Contains(EPaymentStatus.Opened));
            Assert.Equal((EPaymentType.CreditCard, "card-1", 4.5m), paid.Single());

            Assert.True(await client.SuspendSession());
            Assert.Equal(EPaymentStatus.Suspended, await client.GetStatus());
            Assert.True(await client.CanRefund());
            Assert.True(await client.RefundSession(0));
            Assert.True(await client.CloseSession());
            Assert.Equal(EPaymentStatus.Closed, await client.GetStatus());
            Assert.False(await client.CloseSession());
        }

        [Fact]
        public async Task CashIsPaidCoinByCoinAndAResumedSessionTakesOnlyWhatItLacks()
        {
            var (app, port) = await Serve(Payment);
            await using var _ = app;
            var client = new PaymentClient();
            client.Connect("127.0.0.1", port);
            var paid = new ConcurrentQueue<decimal>();
            client.OnMoneyInsertedEvent += (_, _, amount) => paid.Enqueue(amount);

            // Bill is not an available device, so the session is refused.
            Assert.False(await client.OpenSession(5m, new List<EPaymentType> { EPaymentType.Bill }));
            Assert.True(await client.OpenSession(2.5m, new List<EPaymentType> { EPaymentType.Coin }));
            Assert.True(await client.CanSessionBeClosed());
            await Until(() => paid.Sum() == 2.5m);
            // 2.50 arrives as coins of 1, 1 and 0.50.
            Assert.Equal(new[] { 1m, 1m, 0.5m }, paid);
            // True before any money came in, false once paid.
            Assert.False(await client.CanSessionBeClosed());
            // A second session cannot open while one is open.
            Assert.False(await client.OpenSession(1m, new List<EPaymentType> { EPaymentType.Coin }));

            Assert.True(await client.SuspendSession());
            // Resuming at 3.50 takes only the missing 1.00, so four coins in all.
            Assert.True(await client.ResumeSession(3.5m, new List<EPaymentType> { EPaymentType.Coin }));
            await Until(() => paid.Sum() == 3.5m);
            Assert.True(await client.SuspendSession());
            // Refunding more than the 3.50 paid fails.
            Assert.False(await client.RefundSession(4m));
            Assert.True(await client.RefundSession(3.5m));
            Assert.True(await client.CloseSession());
            Assert.Equal(4, paid.Count);
        }

        [Fact]
        public async Task ATransactionSentIsGivenAnIdAndReadBack()
        {
            var (app, port) = await Serve(_ => new StatisticsService());
            await using var _ = app;
            var client = new StatisticsClient();
            client.Connect("127.0.0.1", port);

            var id = await client.AddTransaction(new StatisticsTransaction { DateTime = DateTime.Now, ProgramId = "5", PayedPrice = 4.5m });
            // The first transaction gets id "1".
            Assert.Equal("1", id);
            var read = await client.GetTransaction(id);
            Assert.Equal((id, "5", 4.5m), (read.TransactionId, read.ProgramId, read.PayedPrice));
            // An unknown id reads back as null.
            Assert.Null(await client.GetTransaction("2"));
        }

        [Fact]
        public async Task TheLauncherSeesACustomerWhileTheKioskHasPausedTelemetry()
        {
            var (app, port) = await Serve(_ => new TelemetryService());
            await using var _ = app;
            var kiosk = new TelemetryClient();
            kiosk.Connect("127.0.0.1", port);
            var launcher = new TelemetryClient();
            // The launcher connects by name, the kiosk by address; both reach one service, so the
            // pause state is shared.
            launcher.Connect("localhost", port);

            Assert.True(await launcher.IsAvailable());
            Assert.False(await launcher.IsPaused());
            Assert.True(await kiosk.Pause());
            Assert.True(await launcher.IsPaused());
            Assert.True(await kiosk.Resume());
            Assert.False(await launcher.IsPaused());
            // No voucher exists, so the lookup gives null.
            Assert.Null(await kiosk.GetVoucher("PROMO1"));
        }

        [Fact]
        public async Task AnSmsIsAccepted()
        {
            var (app, port) = await Serve(s => new HotfolderService(NullLogger<HotfolderService>.Instance));
            await using var _ = app;
            var client = new HotfolderClient();
            client.Connect("127.0.0.1", port);

            Assert.True(await client.IsAvailable());
            Assert.True(await client.SendSms("+33612345678", "Your wash ends in 5 minutes", 40));
            // An empty phone number is refused.
            Assert.False(await client.SendSms("", "Your wash ends in 5 minutes", 40));
        }

        [Fact]
        public async Task AReceiptWithNoParametersIsAccepted()
        {
            var (app, port) = await Serve(s => new ReceiptService(NullLogger<ReceiptService>.Instance));
            await using var _ = app;
            var client = new ReceiptClient();
            client.Connect("127.0.0.1", port);

            Assert.True(await client.IsAvailable());
            Assert.True(await client.IsPrintingAvailableAsync());
            // "None" as parameters still prints.
            Assert.True(await client.OutputReceiptAsync("1", "None"));
        }
    }
}
