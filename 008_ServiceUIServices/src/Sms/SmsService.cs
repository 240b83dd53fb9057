using draveza.model.configuration.Machines;
using draveza.service.client;
using draveza.toolkit;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using ServiceUI.Models.Configuration;
using ServiceUI.Services.Clients;
using ServiceUI.Services.Clients.Abstractions;
using ServiceUI.Services.Configuration.Localization;
using ServiceUI.Services.Configuration.UiConfiguration;
using ServiceUI.Services.i18n.Abstractions;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ServiceUI.Services.Sms
{
    /// <summary>
    /// Texts the customer near the end of a cycle, but only if an SmsOrder is attached to the
    /// machine that started.
    /// </summary>
    public class SmsService : ISmsService, IDisposable
    {
        private readonly IHardwareChecker _hardwareChecker;
        private readonly ILogger<SmsService> _logger;
        private readonly II18nService _i18n;
        private readonly IProjectInformations _projectInfo;
        private readonly IHotfolderClient _hotFolderClient;
        private readonly IOptions<Localization> _localizationInformation;
        private readonly UiConfiguration _uiConfiguration;

        public SmsService(IOptions<UiConfiguration> configuration, IHardwareChecker hardwareChecker, ILogger<SmsService> logger, II18nService i18n, IProjectInformations projectInfo, IHotfolderClient hotfolderClient, IOptions<Localization> localizationInformation)
        {
            _uiConfiguration = configuration.Value;
            _hardwareChecker = hardwareChecker;
            _logger = logger;
            _i18n = i18n;
            _projectInfo = projectInfo;
            _hotFolderClient = hotfolderClient;
            _localizationInformation = localizationInformation;
        }
        public Task InitializeAsync(CancellationToken token = default)
        {
            // Unsubscribing first means repeated InitializeAsync calls never attach twice or send
            // duplicate texts.
            _hardwareChecker.OnMachineStarted -= OnMachineStart;
            _hardwareChecker.OnMachineStarted += OnMachineStart;

            return Task.CompletedTask;
        }

        #region Dispose
        #region IDisposable Support
        private bool disposedValue;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // This code added to correctly implement the disposable pattern.
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _hardwareChecker.OnMachineStarted -= OnMachineStart;
                }

                disposedValue = true;
            }
        }
        #endregion
        #endregion


        /// <summary>
        /// This is async void as an event handler, so nothing awaits it and every exception must be
        /// caught here.
        /// </summary>
        private async void OnMachineStart(object sender, MachineUI machine, draveza.model.HardwareInfo hardwareInfo)
        {
            try
            {
                SmsOrder endCycleOrder = machine.EndCycleOrder;
                _logger?.LogDebug("EndCycleOrder (null or not): {Order}", machine.EndCycleOrder);

                if (endCycleOrder != null)
                {
                    var message = _i18n.GetString("end.endcycle");
                    // A positive EstimatedRestTime is turned into minutes, e.g. 2700 / 60 = 45.
                    // Otherwise the program's configured Duration is used.
                    var programDuration = hardwareInfo.EstimatedRestTime > 0 ? hardwareInfo.EstimatedRestTime / 60 : endCycleOrder.SelectedProgram.Duration;
                    // Example: 45 − 10 = 35 minutes. If either operand is null the result is 0. A
                    // negative difference is passed on unchanged.
                    var delay = (programDuration - _uiConfiguration.NotificationDelay) ?? 0;
                    // Dial code and number are joined with no separator.
                    var internationalPhoneNumber = endCycleOrder.PhoneCode + endCycleOrder.PhoneNumber;

                    var result = await _hotFolderClient.SendSms(internationalPhoneNumber, message, delay);

                    _logger.LogInformation("Sending SMS Message: {Message} to {InternationalPhoneNumber} with a delay of {Delay} minutes", message, internationalPhoneNumber, delay);
                    _logger.LogInformation("SMS Sent result :{Result}", result);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error in OnMachineStart ");
            }
            finally
            {
                // Cleared even when sending fails, so an order is used at most once. A later start
                // with no new order sends nothing.
                machine.EndCycleOrder = null;
            }
        }
    }
}
