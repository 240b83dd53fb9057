using System;
using System.Data.Common;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Draveza.Protos.CustomTypes;
using draveza.toolkit.BlazorWebViewHandler;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using PInvoke;

namespace Draveza.Configurator;

/// <summary>
/// Holds the kiosk UI state: switches the service to Ready once the web view reports it is up, and
/// unloads the service after the web view closes.
/// </summary>
public class UiServiceCore : draveza.service.DravezaServiceCore, IUiServiceCore
{
    private bool _webViewInit;
    private readonly ILogger<UiServiceCore> _logger;
    private readonly IWebViewHandler _webViewHandler;
    private readonly IWebHostEnvironment _webHostEnvironment;

    public UiServiceCore(
        ILogger<UiServiceCore> logger, IWebViewHandler webViewHandler,
        IWebHostEnvironment webHostEnvironment)
    {
        _logger = logger;
        _webViewHandler = webViewHandler;
        _webHostEnvironment = webHostEnvironment;
    }
    
    public void SetStatus(EServiceStatus status)
    {
        ServiceStatus = status;
    }
    
    public Task InitializeAsync(CancellationToken token = default)
    {
        // The exit watcher is left running on its own, so initialisation finishes at once. It
        // stops when the web view exits or the token is cancelled.
        _ = WaitAndProcessWebViewExitAsync(token);
        return Task.CompletedTask;
    }

    public void NotifyInit()
    {
        // Only the first call sends F11 and sets Ready. Later calls do nothing.
        if (!_webViewInit)
        {
            // Development runs keep the normal window; only other environments toggle full screen.
            if (!_webHostEnvironment.IsDevelopment())
            {
                // A failed key press is only logged, and the service still becomes Ready.
                try
                {
                    if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                    {
                        SendF11Key();
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogDebug(ex, "Error in SendF11Key ");
                }
            }
            ServiceStatus = EServiceStatus.Ready ;
            _webViewInit = true;
        }
    }

    private async Task WaitAndProcessWebViewExitAsync(CancellationToken token)
    {
        try
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                // On platforms other than Windows nothing is awaited, and the service is never
                // unloaded from here.
                await _webViewHandler.WaitForWebViewExitAsync(token);
                await UnloadAsync(token);
            }
        }catch(OperationCanceledException oce) 
        {
            // Cancellation is the normal way to stop waiting, so it is logged at debug level, not
            // as an error.
            _logger.LogDebug(oce, "OnProcExitAsync Cancelled ");
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Error in OnProcExitAsync ");
        }
    }

    private static void SendF11Key()
    {
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            SendWindowsF11Key();
        }
        else
        {
            throw new NotSupportedException("No other os support than windows yet");
        }
    }

    private static void SendWindowsF11Key()
    {
        PInvoke.User32.INPUT key = new User32.INPUT()
        {
            type = User32.InputType.INPUT_KEYBOARD
        };
        key.Inputs.ki.wVk = User32.VirtualKey.VK_F11;
        key.Inputs.ki.wScan = User32.ScanCode.F11;

        User32.SendInput(1, new[] { key }, 40);
    }
}
