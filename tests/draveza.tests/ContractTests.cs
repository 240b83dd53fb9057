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
        private class ServiceCore : DravezaServiceCore
        {
            public void Set(EServiceStatus status) => ServiceStatus = status;
        }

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
            Assert.Equal(EServiceStatus.Starting, client.ServiceStatus);

            core.Set(EServiceStatus.Ok);
            await Eventually(() => client.ServiceStatus == EServiceStatus.Ok);
        }

        [Fact]
        public async Task ClientOfAServiceThatIsNotThereSaysUnavailable()
        {
            await using var lifeCycle = new LifeCycleManagerClient(NullLogger<LifeCycleManagerClient>.Instance);
            await using var hardware = new HardwareClient();
            var payment = new PaymentClient();

            Assert.True(lifeCycle.Connect("127.0.0.1", 1));
            Assert.True(hardware.Connect("127.0.0.1", 1));
            Assert.True(payment.Connect("127.0.0.1", 1));
            Assert.False(await lifeCycle.IsAvailable());
            Assert.False(await hardware.ActivateWasher("W1", "P40"));
            Assert.Equal(draveza.model.Payment.EPaymentStatus.Unavailable, await payment.GetStatus());
        }

        [Theory]
        [InlineData("12.345")]
        [InlineData("-0.5")]
        [InlineData("1999.99")]
        public void DecimalValueCarriesADecimal(string text)
        {
            var value = decimal.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
            DecimalValue wire = value;
            var parsed = DecimalValue.Parser.ParseFrom(Google.Protobuf.MessageExtensions.ToByteArray(wire));
            Assert.Equal(value, (decimal)parsed);
        }

        [Fact]
        public void PaymentTypesMapByName()
        {
            Assert.Equal(Draveza.Services.ProtoEPaymentType.Card, draveza.model.Payment.EPaymentType.CreditCard.ToProto());
            Assert.Equal(Draveza.Services.ProtoEPaymentType.Free, draveza.model.Payment.EPaymentType.Free.ToProto());
            Assert.Equal(draveza.model.Payment.EPaymentType.Coin, Draveza.Services.ProtoEPaymentType.Coin.ToModel());
            Assert.Equal(draveza.model.Payment.EPaymentType.CreditCard, Draveza.Services.ProtoEPaymentType.Card.ToModel());
        }
    }
}
