using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.LogicalTree;
using Avalonia.Media;
using Avalonia.VisualTree;
using draveza.supervisor;
using draveza.tests;
using Draveza.Services;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace desktop.tests
{
    public class SupervisorTests
    {
        /// <summary>
        /// The kiosk's UI service, available.
        /// </summary>
        private class UiService : ServiceUI.ServiceUIBase
        {
            public override Task<UIBoolMessage> IsAlive(Empty request, ServerCallContext context) =>
                Task.FromResult(new UIBoolMessage { Data = true });

            public override Task<UIBoolMessage> IsAvailable(Empty request, ServerCallContext context) =>
                Task.FromResult(new UIBoolMessage { Data = true });
        }

        /// <summary>
        /// Builds compose YAML. For example, Compose(("ui", "5000:6000")) gives a "ui" service with
        /// container_name draveza-ui and ports "5000:6000". A null Ports leaves out the ports key.
        /// </summary>
        private static string Compose(params (string Name, string Ports)[] services) =>
            "services:\n" + string.Concat(services.Select(s =>
                $"  {s.Name}:\n    container_name: draveza-{s.Name}\n" + (s.Ports == null ? "" : $"    ports:\n      - \"{s.Ports}\"\n")));

        private static ServiceAccess Access(string root) =>
            new ServiceAccess(NullLogger<ServiceAccess>.Instance, DesktopRoot.Info(root), new Utils(NullLogger<Utils>.Instance));

        /// <summary>
        /// The window as App opens it, shown normal so that it lays out.
        /// </summary>
        private static SupervisorWindow Open(ServiceAccess access)
        {
            var window = new SupervisorWindow();
            window.SetInterfaces(new SupervisorViewModel(access));
            window.WindowState = WindowState.Normal;
            window.Show();
            return window;
        }

        private static async Task Close(SupervisorWindow window, ServiceAccess access)
        {
            // The probe loop posts to the UI thread, so it is ended from another thread first.
            await Task.Run(access.StopUpdateStatus);
            window.Close();
        }

        /// <summary>
        /// Single throws unless exactly one list item shows the name and it holds exactly one
        /// Ellipse.
        /// </summary>
        private static IBrush Dot(SupervisorWindow window, string service) =>
            window.GetVisualDescendants().OfType<ListBoxItem>()
                .Single(i => i.GetVisualDescendants().OfType<TextBlock>().Any(t => t.Text == service))
                .GetVisualDescendants().OfType<Ellipse>().Single().Fill;

        /// <summary>
        /// Matched by the TextBlock in the button's content, so the label text must stay as given.
        /// </summary>
        private static Button Button(SupervisorWindow window, string text) =>
            window.GetVisualDescendants().OfType<Button>()
                .Single(b => b.GetLogicalDescendants().OfType<TextBlock>().Any(t => t.Text == text));

        private static void Click(SupervisorWindow window, Button button)
        {
            // Headless input is hit-tested at window coordinates, so the button must already be
            // laid out. Value throws if the point cannot be translated.
            var point = button.TranslatePoint(new Point(button.Bounds.Width / 2, button.Bounds.Height / 2), window).Value;
            window.MouseDown(point, MouseButton.Left);
            window.MouseUp(point, MouseButton.Left);
        }

        /// <summary>
        /// Only solid brushes can match.
        /// </summary>
        private static bool Is(IBrush brush, Color color) => brush is ISolidColorBrush solid && solid.Color == color;

        [AvaloniaFact]
        public async Task WindowListsComposeServicesGreenWhenTheirServiceIsAvailable()
        {
            var root = DesktopRoot.New();
            var (ui, port) = await GrpcHost.StartAsync(_ => { }, a => a.MapGrpcService<UiService>());
            await using var uiApp = ui;
            // A free port with nothing on it, so "payment" stays red.
            var closed = DesktopRoot.FreePort();
            TestRoot.Write(root, "app/docker-compose.yml", Compose(("ui", $"{port}:6000"), ("payment", $"{closed}:6000")));
            var access = Access(root);

            var window = Open(access);

            await DesktopRoot.Until(() => Is(Dot(window, "ui"), Colors.Green));
            Assert.True(Is(Dot(window, "payment"), Colors.Red));
            // ServicePort is the host side of "host:container", and the services keep the order of
            // the compose file.
            Assert.Equal(new[] { ("ui", "draveza-ui", port), ("payment", "draveza-payment", closed) },
                ((SupervisorViewModel)window.DataContext).Services.Select(s => (s.ServiceName, s.ServiceContainerName, s.ServicePort)));
            await Close(window, access);
        }

        [AvaloniaFact]
        public async Task StartAndStopButtonsRunTheirScriptsAndSwitch()
        {
            var root = DesktopRoot.New();
            TestRoot.Write(root, "app/docker-compose.yml", Compose(("payment", $"{DesktopRoot.FreePort()}:6000")));
            var access = Access(root);
            var window = Open(access);
            var start = Button(window, "Start services");
            var stop = Button(window, "Stop services");
            Assert.True(start.IsEnabled && !stop.IsEnabled);

            Click(window, start);
            await DesktopRoot.Until(() => !start.IsEnabled && stop.IsEnabled);
            Assert.Equal(new[] { "start-services.sh" }, DesktopRoot.Calls(root));

            Click(window, stop);
            await DesktopRoot.Until(() => start.IsEnabled && !stop.IsEnabled);
            Assert.Equal(new[] { "start-services.sh", "stop-services.sh" }, DesktopRoot.Calls(root));
            await Close(window, access);
        }

        [Fact]
        public void ComposeServiceWithoutPortsCannotBeListed()
        {
            var root = DesktopRoot.New();
            TestRoot.Write(root, "app/docker-compose.yml", Compose(("ui", "6000:6000"), ("receipt", null)));

            // A service without ports makes GetServices throw KeyNotFoundException rather than
            // skip it.
            Assert.Throws<KeyNotFoundException>(() => Access(root).GetServices());
        }
    }
}
