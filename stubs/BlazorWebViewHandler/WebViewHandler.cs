// Stand-in for the kiosk's embedded browser window (a Windows web view host that opens the
// kiosk pages full screen). The host only uses it on Windows; here no window is opened: on Linux
// the launcher starts the browser. It logs what it is asked and waits until it is cancelled.
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace draveza.toolkit.BlazorWebViewHandler
{
    public class WebViewHandler : IWebViewHandler
    {
        private readonly string _port;
        private readonly ILogger<WebViewHandler> _logger;

        public bool Kiosk { get; set; }

        public WebViewHandler(string port, ILogger<WebViewHandler> logger)
        {
            _port = port;
            _logger = logger;
        }

        public Task InitializeAsync(CancellationToken token)
        {
            _logger.LogInformation("No embedded web view here: the kiosk pages are on http://localhost:{Port} (kiosk mode {Kiosk})", _port, Kiosk);
            return Task.CompletedTask;
        }

        public Task WaitForWebViewExitAsync(CancellationToken token)
        {
            return Task.Delay(Timeout.Infinite, token);
        }
    }
}
