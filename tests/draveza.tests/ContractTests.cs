using System;
using System.Threading;
using System.Threading.Tasks;
using draveza.service;
using draveza.service.client;
using draveza.service.client.lifeCycleManager;
using draveza.service.Extensions;
using Draveza.Protos.CustomTypes;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace draveza.tests
{
    public class ContractTests
    {
        /// <summary>
        /// Lets the test set the status the life-cycle manager reports.
        /// </summary>
        private class ServiceCore : DravezaServiceCore
        {
            public void Set(EServiceStatus status) => ServiceStatus = status;
        }

        /// <summary>
        /// Polls up to 100 × 50 ms, about 5 s, then asserts once more so that a late change still
        /// counts.
        /// </summary>
        private static async Task Eventually(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++)
            {
                await Task.Delay(50);
            }
            Assert.True(condition());
        }

        [Fact]
        public async Task LifeCycleClientFollowsTheServiceItConnectsTo()
        {
            var core = new ServiceCore();
            core.Set(EServiceStatus.Starting);
            var (app, port) = await GrpcHost.StartAsync(
                s => s.AddSingleton(core).ConfigureLifeCycleManager<ServiceCore>("service-test"),
                a => a.AddLifeCycleManager());
            await using var _ = app;
            await using var client = new LifeCycleManagerClient(NullLogger<LifeCycleManagerClient>.Instance);

            Assert.True(client.Connect("127.0.0.1", port));
            Assert.True(await client.IsAvailable());
            Assert.Equal("service-test", await client.GetServiceName());
            // Right after connecting, the client already holds the service's status.
            Assert.Equal(EServiceStatus.Starting, client.ServiceStatus);

            core.Set(EServiceStatus.Ok);
            // The client picks up the change without a new call from the test, so this polls for
            // it.
            await Eventually(() => client.ServiceStatus == EServiceStatus.Ok);
        }

        [Fact]
        public async Task ClientOfAServiceThatIsNotThereSaysUnavailable()
        {
            await using var lifeCycle = new LifeCycleManagerClient(NullLogger<LifeCycleManagerClient>.Instance);
            await using var hardware = new HardwareClient();
            var payment = new PaymentClient();

            // Nothing listens on port 1, yet Connect succeeds; the absence only shows on the first
            // call.
            Assert.True(lifeCycle.Connect("127.0.0.1", 1));
            Assert.True(hardware.Connect("127.0.0.1", 1));
            Assert.True(payment.Connect("127.0.0.1", 1));
            Assert.False(await lifeCycle.IsAvailable());
            Assert.False(await hardware.ActivateWasher("W1", "P40"));
            Assert.Equal(draveza.model.Payment.EPaymentStatus.Unavailable, await payment.GetStatus());
        }
    }
}
