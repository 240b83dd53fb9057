using Google.Protobuf.Collections;
using Google.Protobuf.WellKnownTypes;
using Draveza.Protos.CustomTypes;
using Draveza.Services;
using static Draveza.Services.ServiceHotfolder;
using NLog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace draveza.service.client
{

    /// <summary>
    /// gRPC client for the hotfolder service, which sends SMS and e-mail. Instance lazily creates
    /// one shared client, which still needs Connect before use.
    /// </summary>
    public class HotfolderClient : DravezaServiceClient, IHotfolderClient
    {
        private static HotfolderClient _instance;
        public static HotfolderClient Instance => _instance ?? (_instance = new HotfolderClient());

        private ServiceHotfolderClient _client;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        #region Interfaces
        public override bool Connect(string address, int port = 6000)
        {
            try
            {
                _logger.Info($"Connect hotfolder {address}:{port}");
                if (!ConnectChannel(address, port))
                {
                    _logger.Fatal($"Can't connect channel hotfolder");
                    return false;
                }

                _client = new ServiceHotfolderClient(_statusChannel);

                return true;
            }
            catch (Exception ex)
            {
                _logger.Fatal($"Can't connect to hotfolder : {ex}");
                return false;
            }
        }

        /// <summary>
        /// This overload reports only liveness. It calls IsAlive again, not IsAvailable.
        /// </summary>
        public override async Task<bool> IsAvailable(CancellationToken token = default)
        {
            if (!await CheckConnection(token))
            {
                return false;
            }

            try
            {
                var availableMessage = await _client.IsAliveAsync(new(), cancellationToken: token);
                return availableMessage.Data;
            }
            catch (Exception ex)
            {
                _logger.Fatal($"IsAvailable failed for hotfolder : {ex}");
                return false;
            }
        }

        /// <summary>
        /// Asks the service whether the named service is available, after the liveness check.
        /// </summary>
        public async Task<bool> IsAvailable(string serviceName, CancellationToken token = default)
        {
            if (!await CheckConnection(token))
            {
                return false;
            }

            try
            {
                var availableMessage = await _client.IsAvailableAsync(new() { ServiceName = serviceName }, cancellationToken: token);
                return availableMessage.Data;
            }
            catch (Exception ex)
            {
                _logger.Fatal($"IsAvailable failed for hotfolder for service {serviceName} : {ex}");
                return false;
            }
        }

        protected override async Task<bool> CheckConnection(CancellationToken token = default)
        {
            try
            {
                // There is no null check on the stub. Before Connect, the resulting exception is
                // caught, logged as fatal and returns false.
                var response = await _client.IsAliveAsync(new(), deadline: DateTime.UtcNow.AddSeconds(DravezaServiceClient.AliveRequestTimeout), cancellationToken: token);

                return response.Data;

            }
            catch (Exception ex)
            {
                _logger.Fatal($"IsAlive failed for hotfolder : {ex}");
                return false;
            }
        }

        public async Task<bool> SendSms(string phoneNumber, string messageToSend, int delayMinuteDuration, CancellationToken token = default)
        {
            if (!await CheckConnection(token))
            {
                return false;
            }

            try
            {
                // delayMinuteDuration is sent as MinuteDuration; the service decides what it
                // means. Only the number and delay are logged, not the message text.
                var message = new SmsMessage() { PhoneNumber = phoneNumber, Message = messageToSend, MinuteDuration = delayMinuteDuration };
                var response = await _client.SendSmsAsync(message, cancellationToken: token);
                _logger.Info($"Sms message sent : {phoneNumber}, {delayMinuteDuration} => {response.Data}");
                return response.Data;

            }
            catch (Exception ex)
            {
                _logger.Fatal($"Sms message sent exception: {phoneNumber}, {delayMinuteDuration}, ex = {ex}");
                return false;
            }
        }

        public async Task<bool> SendEmail(string address, string subject, string message, bool isHtml = false, string[] attachments = null, CancellationToken token = default)
        {
            if (!await CheckConnection(token))
            {
                return false;
            }

            try
            {
                var emailMessage = new EmailMessage() { Address = address, Subject = subject, Message = message, IsHtml = isHtml };
                // Null means no attachments. Each entry is passed as a plain string. A null entry
                // makes protobuf throw, which is caught and reported as false.
                if (attachments != null)
                {
                    emailMessage.Attachments.AddRange(attachments);
                }
                var response = await _client.SendEmailAsync(emailMessage, cancellationToken: token);
                _logger.Info($"Email message sent : {address}, {subject} => {response.Data}");
                return response.Data;

            }
            catch (Exception ex)
            {
                _logger.Fatal($"Email message sent exception: {address}, {subject}, ex = {ex}");
                return false;
            }
        }
        #endregion
    }
}
