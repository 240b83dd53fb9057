using System.Threading;
using System.Threading.Tasks;

namespace draveza.toolkit.BlazorWebViewHandler
{
    /// <summary>
    /// The embedded browser window that shows the kiosk pages (Windows).
    /// </summary>
    public interface IWebViewHandler
    {
        Task InitializeAsync(CancellationToken token);
        Task WaitForWebViewExitAsync(CancellationToken token);
    }
}
