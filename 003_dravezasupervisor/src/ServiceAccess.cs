using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Avalonia.Threading;
using draveza.service.client;
using draveza.service.client.receipt;
using draveza.service.client.ui;
using draveza.toolkit;
using draveza.toolkit.configuration;
using Microsoft.Extensions.Logging;
using YamlDotNet.Serialization;
using YamlDotNet.Serialization.NamingConventions;
using IOPath = System.IO.Path;

namespace draveza.supervisor;

/// <summary>
/// Reads the services from docker-compose.yml in the app folder, probes each one every two seconds,
/// and runs the start/stop scripts.
/// </summary>
public class ServiceAccess : IServiceAccess
{
    private readonly ILogger<ServiceAccess> _logger;
    private readonly IProjectInformations _projectInformations;
    private readonly Utils _utils;

    private bool _updating = false;
    private Task? _updatingTask = null;
    
    public ServiceAccess(ILogger<ServiceAccess> logger, IProjectInformations projectInformations, Utils utils)
    {
        _logger = logger;
        _projectInformations = projectInformations;
        _utils = utils;
    }
    
    private List<ServiceInfo> ServiceList { get; set; } = null!;
    
    /// <inheritdoc/>
    public List<ServiceInfo> GetServices()
    {
        var dockerComposeFile = IOPath.Combine(_projectInformations.GetAppFolder(), "docker-compose.yml");
        var text = File.ReadAllText(dockerComposeFile);

        // This replaces the list on every call, and the polling loop reads the new one on its next
        // pass.
        ServiceList = new List<ServiceInfo>();
        
        var deserializer = new DeserializerBuilder()
            .WithNamingConvention(new UnderscoredNamingConvention())
            .Build();
        
        using (var reader = new StreamReader(dockerComposeFile))
        {
            // An untyped deserialize yields nested Dictionary<object, object>; a missing
            // "services", "container_name" or "ports" key throws.
            var map = deserializer.Deserialize(reader) as Dictionary<object, object>;
            var map2 = map!["services"] as Dictionary<object, object>;
            foreach (var item in map2!)
            {
                var map3 = item.Value as Dictionary<object, object>;

                var serviceInfo = new ServiceInfo();
                serviceInfo.ServiceName = item.Key.ToString()!;
                serviceInfo.ServiceContainerName = map3!["container_name"].ToString();
                // The host port is the text before the first ':' of the first ports entry, e.g.
                // "8080:80" gives 8080; non-numeric text throws FormatException.
                serviceInfo.ServicePort = int.Parse(((List<object>)map3["ports"])[0].ToString()!.Split(':')[0]);
                ServiceList.Add(serviceInfo);
            }
        }

        // Polling starts only after ServiceList is filled, because UpdateStatus iterates it. Each
        // call starts another loop.
        StartUpdateStatus();
        
        return ServiceList;
    }

    /// <inheritdoc/>
    public bool IsDockerComposeRunning()
    {
        var dockerCompose = Process.GetProcessesByName("docker-compose");
        var dockerProxy = Process.GetProcessesByName("docker-proxy");

        // Only checks that a process with either name exists, not that any container answers.
        return dockerCompose.Any() || dockerProxy.Any();
    }
    
    /// <inheritdoc/>
    private async Task<bool> IsServiceAvailable(IDravezaServiceClient client, string address, int port)
    {
        return await Task.Run(async () =>
        {
            // Each probe is cancelled after 2000 ms. The token reaches only IsAvailable, not
            // Connect.
            using var tokenSource = new CancellationTokenSource(2000);
            var token = tokenSource.Token;
            
            bool available = false;
            try
            {
                if (client.Connect(address, port))
                {
                    available = await client.IsAvailable(token);
                    _logger.LogInformation("IsAvailable for {Address}:{Port} = {Available}", address, port, available);
                }
            }
            catch (Exception e)
            {
                // Doubled braces keep {Address} and {Port} as literal template placeholders for
                // the structured logger.
                _logger.LogError(e, $"Can't connect to {{Address}}:{{Port}}", address, port);
            }
            
            // Any failure reports false, so this method does not throw for probe errors.
            return available;
        });
    }

    /// <inheritdoc/>
    public void StartUpdateStatus()
    {
        _updating = true;
        _updatingTask = Task.Run(async () =>
        {
            while (_updating)
            {
                await UpdateStatus();
                // The period is two seconds plus the whole pass, and services are probed one after
                // another.
                await Task.Delay(2000);
            }
        });
    }

    /// <inheritdoc/>
    public void StopUpdateStatus()
    {
        _updating = false;
        // Blocks the caller until the current pass and delay end, which can take several seconds.
        _updatingTask?.Wait();
    }

    /// <inheritdoc/>
    public async Task UpdateStatus()
    {
        await Task.Run(async () =>
        {
            foreach (var serviceInfo in ServiceList)
            {
                IDravezaServiceClient? client = null;

                // Matched case-sensitively against the compose service key. An unknown service is
                // skipped and keeps its last availability.
                if (serviceInfo.ServiceName.Equals("hardware"))
                {
                    client = new HardwareClient();
                }
                else if (serviceInfo.ServiceName.Equals("hotfolder"))
                {
                    client = new HotfolderClient();
                }
                else if (serviceInfo.ServiceName.Equals("receipt"))
                {
                    client = new ReceiptClient();
                }
                else if (serviceInfo.ServiceName.Equals("statistics"))
                {
                    client = new StatisticsClient();
                }
                else if (serviceInfo.ServiceName.Equals("payment"))
                {
                    client = new PaymentClient();
                }
                else if (serviceInfo.ServiceName.Equals("telemetry"))
                {
                    client = new TelemetryClient();
                }
                else if (serviceInfo.ServiceName.Equals("ui"))
                {
                    client = new UIClient();
                }
                else
                {
                    _logger.LogWarning($"Unknown service : {{Name}}", serviceInfo.ServiceName);
                    continue;
                }

                var available = false;
                try
                {
                    available = await IsServiceAvailable(client, "localhost", serviceInfo.ServicePort);
                }
                catch (Exception e)
                {
                    _logger.LogError(e, $"Error in IsServiceAvailable");
                }

                // The setter raises PropertyChanged for bound controls, so it runs on the UI
                // thread.
                await Dispatcher.UIThread.InvokeAsync(() =>
                {
                    serviceInfo.ServiceAvailability = available;
                }, DispatcherPriority.Normal);
            }
        });
    }

    /// <inheritdoc/>
    public async Task<bool> StartServices()
    {
        _logger.LogInformation($"StartServices...");
        // The ParsePath result is assumed non-null. The script gets no arguments.
        var ok = await _utils.LaunchScript(ConfigurationHelper.ParsePath(DravezaConst.StartServicesScript, _projectInformations)!, "");
        _logger.LogInformation($"StartServices - Result = {ok}");
        return ok;
    }

    /// <inheritdoc/>
    public async Task<bool> StopServices()
    {
        _logger.LogInformation("StopServices...");
        var ok = await _utils.LaunchScript(ConfigurationHelper.ParsePath(DravezaConst.StopServicesScript, _projectInformations)!, "");
        _logger.LogInformation($"StopServices - Result = {ok}");
        return ok;
    }
}
