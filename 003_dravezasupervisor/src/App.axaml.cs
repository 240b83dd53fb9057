using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using Avalonia.Styling;
using Avalonia.Themes.Fluent;
using draveza.service.client;
using draveza.toolkit;
using draveza.toolkit.configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using NLog.Extensions.Logging;

namespace draveza.supervisor;

public class App : Application
{
    private ServiceProvider? _serviceProvider;

    /// <inheritdoc />
    public override void Initialize()
    {
        // Must run before the XAML load so that _serviceProvider exists when
        // OnFrameworkInitializationCompleted dereferences it.
        SetupDI();

        AvaloniaXamlLoader.Load(this);
    }

    /// <inheritdoc />
    public override void OnFrameworkInitializationCompleted()
    {
        if (this.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            var vm = new SupervisorWindow();
            // GetService returns null for unregistered types; SupervisorViewModel is registered as
            // a singleton in SetupDI.
            vm.SetInterfaces(_serviceProvider!.GetService<SupervisorViewModel>());
            desktop.MainWindow = vm;
        }

        base.OnFrameworkInitializationCompleted();
    }

    private void SetupDI()
    {
        var projectInfo = ProjectInformations.Instance;
        
        var serviceCollection = new ServiceCollection()
            .AddLogging(loggingBuilder =>
            {
                // Categories starting with "Microsoft" log only Warning and above; other levels
                // come from the NLog config file.
                loggingBuilder.ClearProviders().AddFilter("Microsoft", LogLevel.Warning).AddNLog(projectInfo.GetNLogConfigPath());
            });

        _serviceProvider = serviceCollection
            .AddSingleton<IProjectInformations>(projectInfo)
            .AddSingleton<IServiceAccess, ServiceAccess>()
            .AddSingleton<SupervisorViewModel>()
            .AddSingleton<Utils>()
            .BuildServiceProvider();
    }
}
