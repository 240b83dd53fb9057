using System.Net.Http;
using System.Threading.Tasks;
using draveza.service.client.lifeCycleManager;
using draveza.service.client.ui;
using Draveza.Protos.CustomTypes;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace kiosk.tests
{
    [Collection("kiosk")]
    public class HostTests
    {
        [Fact]
        public async Task KioskServesItsPageAndItsGrpcServices()
        {
            using var kiosk = new Kiosk();
            using var http = new HttpClient();

            var page = await http.GetStringAsync(Kiosk.Url);
            // The page has to load the Blazor Server script, and the next checks confirm it is
            // rendered for the server and that the script itself is served, not only referenced.
            Assert.Contains("_framework/blazor.server.js", page);
            Assert.Contains("Blazor:{\"type\":\"server\"", page);
            Assert.Equal(System.Net.HttpStatusCode.OK, (await http.GetAsync(Kiosk.Url + "_framework/blazor.server.js")).StatusCode);

            var ui = new UIClient();
            // The UI and life-cycle gRPC services share port 6000, beside the page on port 80.
            Assert.True(ui.Connect("127.0.0.1", 6000));
            // No browser has said it is alive yet.
            Assert.False(await ui.IsAvailable());

            await using var lifeCycle = new LifeCycleManagerClient(NullLogger<LifeCycleManagerClient>.Instance);
            Assert.True(lifeCycle.Connect("127.0.0.1", 6000));
            Assert.True(await lifeCycle.IsAvailable());
            Assert.Equal("service-ui-2", await lifeCycle.GetServiceName());
            // Ready comes with the first page rendered in a browser.
            Assert.Equal(EServiceStatus.Unknown, lifeCycle.ServiceStatus);
        }
    }
}
