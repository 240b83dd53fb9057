using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Net.Client;
using Grpc.Core;
using Google.Protobuf.WellKnownTypes;
using Draveza.Services;
using draveza.toolkit;
using draveza.toolkit.configuration;
using NLog;
using draveza.model.configuration.payment;
using System.Text.Json;

namespace draveza.service.client
{
    /// <summary>
    /// PaymentClient.
    /// </summary>
    public class PaymentClient : DravezaServiceClient, IPaymentClient
    {
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        private static PaymentClient _instance;


        /// <summary>
        /// Instance for singleton.
        /// </summary>
        public static PaymentClient Instance
        {
            get
            {
                // The instance is created on first access. Connect must still be called before any
                // request reaches the service.
                if (_instance == null)
                {
                    _instance = new PaymentClient();
                }
                return _instance;
            }
        }

        private ServicePayment.ServicePaymentClient _client;

        private CancellationTokenSource _tokenStatus;
        private CancellationTokenSource _tokenMoneyInsertion;
        private CancellationTokenSource _tokenMessageReceived;
        private CancellationTokenSource _tokenPaymentRefusedReceived;

        /// <summary>
        /// Event for OnMoneyInsertedEvent.
        /// </summary>
        public event OnMoneyInsertedHandler OnMoneyInsertedEvent;

        /// <summary>
        /// Event for OnStatusChangedEvent.
        /// </summary>
        public event OnStatusChangedHandler OnStatusChangedEvent;

        /// <summary>
        /// Event for OnMessageReceivedEvent.
        /// </summary>
        public event OnMessageReceivedHandler OnMessageReceivedEvent;

        /// <summary>
        /// Event for OnPaymentRefusedEvent.
        /// </summary>
        public event OnPaymentRefusedHandler OnPaymentRefusedEvent;

        /// <summary>
        /// These paths keep a {DravezaApp} placeholder and are resolved only when a restart runs.
        /// </summary>
        public const string RestartServicesScript = "{DravezaApp}/scripts/restart-service.sh";
        public const string RestartServicesDockerScript = "{DravezaApp}/scripts/restart-service_Docker.sh";
        public const string PathToQueu = "{DravezaApp}/services/payment/host_executor_queue";

        private static IProjectInformations _projectInformations = ProjectInformations.Instance;

        /// <summary>
        /// Connect to service.
        /// </summary>
        /// <param name="address"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        public override bool Connect(string address, int port = 6000)
        {
            try
            {
                _logger.Info($"Connect payment {address}:{port}");


                if (ConnectChannel(address, port))
                {
                    // The stub is built on the base class channel only when ConnectChannel
                    // succeeds. A failed Connect leaves any earlier client in place.
                    _client = new ServicePayment.ServicePaymentClient(_statusChannel);

                    return true;
                }
                else
                {
                    _logger.Fatal("Can't connect channel payment");

                    return false;
                }

            }
            catch (Exception ex)
            {
                _logger.Fatal($"Can't connect to payment : {ex}");

                return false;
            }
        }

        /// <summary>
        /// Disconnect from service.
        /// </summary>
        /// <returns></returns>
        public override async Task<bool> Disconnect()
        {
            // The four streams are cancelled before the channel is closed.
            StopListeningStatus();
            StopListeningMoneyInsertion();
            StopListeningMessage();
            StopListeningPaymentRefused();

            return await DisconnectChannel();
        }

        /// <summary>
        /// Is service available ?
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public override async Task<bool> IsAvailable(CancellationToken token = default)
        {
            // This takes two round trips: a service that answers IsAlive may still report itself
            // unavailable.
            if (!await CheckConnection(token))
            {
                return false;
            }
            try
            {
                return (await _client.IsAvailableAsync(new Empty(), cancellationToken: token)).Data;
            }
            catch (Exception ex)
            {
                _logger.Fatal($"IsAvailable failed for payment : {ex}");
                return false;
            }
        }

        /// <summary>
        /// Open session.
        /// </summary>
        /// <param name="amount"></param>
        /// <param name="paymentTypes"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<bool> OpenSession(decimal amount, List<draveza.model.Payment.EPaymentType> paymentTypes, CancellationToken token = default)
        {
            if (!await CheckConnection(token))
            {
                return false;
            }
            try
            {
                _logger.Info($"Open session of {amount}");
                // A null paymentTypes list throws here, before any stream has started, and the
                // catch turns it into false. An empty list is sent as a request with no payment
                // types.
                foreach (var paymentType in paymentTypes)
                {
                    _logger.Info($"Open session payment type: {paymentType}");
                }
                // The status stream starts before the open request, so status changes raised while
                // the session opens are seen. The money, message and refusal streams start only
                // once the service accepts the session.
                ListenStatus();

                var message = new PaymentOpenResumeMessage
                {
                    Amount = amount
                };
                message.PaymentTypes.AddRange(ConvertPaymentTypes(paymentTypes));

                var result = await _client.OpenSessionAsync(message, cancellationToken: token);

                _logger.Info($"Open session result = {result.Data}");

                if (result.Data)
                {
                    ListenMoneyInsertion();
                    ListenMessageReceived();
                    ListenPaymentRefused();
                }

                return result.Data;
            }
            catch (Exception ex)
            {
                _logger.Fatal($"OpenSession failed for payment : {ex}");
                return false;
            }
        }

        /// <summary>
        /// Close session
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<bool> CloseSession(CancellationToken token = default)
        {
            _logger.Info("Close session");
            if (!await CheckConnection(token))
            {
                return false;
            }
            try
            {
                var result = await _client.CloseSessionAsync(new Empty(), cancellationToken: token);

                _logger.Info($"Close session result = {result.Data}");

                // The listeners are stopped whenever the close call returns, even when it returns
                // false. If the call throws, the catch returns false and all four streams keep
                // running.
                StopListeningMoneyInsertion();
                StopListeningMessage();
                StopListeningPaymentRefused();
                StopListeningStatus();

                return result.Data;
            }
            catch (Exception ex)
            {
                _logger.Fatal($"CloseSession failed for payment : {ex}");
                return false;
            }
        }

        /// <summary>
        /// Suspend session
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<bool> SuspendSession(CancellationToken token = default)
        {
            _logger.Info("Suspend session");
            if (!await CheckConnection(token))
            {
                return false;
            }
            try
            {
                var result = await _client.SuspendSessionAsync(new Empty(), cancellationToken: token);

                _logger.Info($"Suspend session result = {result.Data}");

                // The same rule as CloseSession applies: the streams stop on any reply, but stay
                // open if the suspend call throws.
                StopListeningMoneyInsertion();
                StopListeningMessage();
                StopListeningPaymentRefused();
                StopListeningStatus();

                return result.Data;
            }
            catch (Exception ex)
            {
                _logger.Fatal($"SuspendSession failed for payment : {ex}");
                return false;
            }
        }

        /// <summary>
        /// Resume session
        /// </summary>
        /// <param name="amount"></param>
        /// <param name="paymentTypes"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<bool> ResumeSession(decimal amount, List<draveza.model.Payment.EPaymentType> paymentTypes, CancellationToken token = default)
        {
            if (!await CheckConnection(token))
            {
                return false;
            }
            try
            {
                _logger.Info($"Resume session of {amount}");

                // A null paymentTypes list throws here, before the status stream starts, and ends
                // in the catch as false.
                foreach (var paymentType in paymentTypes)
                {
                    _logger.Info($"Resume session payment type: {paymentType}");
                }

                // This follows OpenSession's order: the status stream starts before the request,
                // and the other three start only when ResumeSession returns true.
                ListenStatus();

                var message = new PaymentOpenResumeMessage
                {
                    Amount = amount
                };
                message.PaymentTypes.AddRange(ConvertPaymentTypes(paymentTypes));

                var result = await _client.ResumeSessionAsync(message, cancellationToken: token);

                if (result.Data)
                {
                    ListenMoneyInsertion();
                    ListenMessageReceived();
                    ListenPaymentRefused();
                }
                _logger.Info($"Resume session result = {result.Data}");

                return result.Data;
            }
            catch (Exception ex)
            {
                _logger.Fatal($"ResumeSession failed for payment : {ex}");
                return false;
            }
        }

        /// <summary>
        /// Refund.
        /// </summary>
        /// <param name="amount"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<bool> RefundSession(decimal amount, CancellationToken token = default)
        {
            if (!await CheckConnection(token))
            {
                return false;
            }
            try
            {
                _logger.Info($"Refund of {amount}");

                var message = new PaymentDecimalMessage
                {
                    Data = amount
                };

                var result = await _client.RefundAsync(message, cancellationToken: token);

                _logger.Info($"Refund result = {result.Data}");

                return result.Data;
            }
            catch (Exception ex)
            {
                _logger.Fatal($"Refund failed for payment : {ex}");
                return false;
            }
        }
        
        /// <summary>
        /// Get inserted amount.
        /// </summary>
        /// <param name="token"></param>
        /// <returns>Amount (0 in case of error)</returns>
        public async Task<decimal> GetInsertedAmount(CancellationToken token = default)
        {
            _logger.Info("GetInsertedAmount");
            if (!await CheckConnection(token))
            {
                // 0 is returned both on failure and when nothing has been inserted, so callers
                // cannot tell the two apart from this value.
                return 0.0m;
            }
            try
            {
                var result = await _client.GetInsertedAmountAsync(new Empty(), cancellationToken: token);

                _logger.Info($"GetInsertedAmount result = {result.Data}");

                return result.Data;
            }
            catch (Exception ex)
            {
                _logger.Fatal($"GetInsertedAmount failed for payment : {ex}");
                return 0.0m;
            }
        }

        public async Task<IList<DeviceData>> GetConfiguredPaymentDevices(CancellationToken token = default)
        {
            _logger.Trace("GetConfiguredPaymentDevices");
            if (!await CheckConnection(token))
            {
                return null;
            }
            try
            {
                var result = await _client.GetConfiguredPaymentDevicesAsync(new Empty(), cancellationToken: token);

                _logger.Trace("GetConfiguredPaymentDevices : result {Data}", result.Data);

                // Deserialize throws on an empty reply string. An empty result therefore ends in
                // the catch and yields null, the same value as an unreachable service.
                return JsonSerializer.Deserialize<IList<DeviceData>>(result.Data);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "GetConfiguredPaymentDevices failed for payment");
                return null;
            }
        }

        /// <summary>
        /// Get available payment devices
        /// </summary>
        /// <returns>List of available payment devices</returns>
        public async Task<List<draveza.model.Payment.EPaymentType>> GetAvailablePaymentDevices(CancellationToken token = default)
        {
            _logger.Info("GetAvailablePaymentDevices");
            if (!await CheckConnection(token))
            {
                return null;
            }
            try
            {
                var eList = new List<draveza.model.Payment.EPaymentType>();
                foreach (var e in (await _client.GetAvailablePaymentDevicesAsync(new Empty(), cancellationToken: token)).PaymentTypes)
                {
                    _logger.Info($"GetAvailablePaymentDevices: {e}");
                    // Each proto value is mapped to the model enum by name. An empty reply gives an
                    // empty list, while null means the service could not be reached or the call
                    // failed.
                    eList.Add(e.ToModel());
                }
                return eList;
            }
            catch (Exception ex)
            {
                _logger.Fatal($"GetAvailablePaymentDevices failed for payment : {ex}");
                return null;
            }
        }

        /// <summary>
        /// initCB and token are not used. Both overloads always restart the whole service
        /// container.
        /// </summary>
        public async Task<bool> ReInitializeUnavailableDevices( bool initCB, CancellationToken token = default)
        {
            return await ReinitializePaymentServiceDockerInstance();
        }

        public async Task<bool> ReInitializeUnavailableDevices(CancellationToken token = default)
        {
            return await ReinitializePaymentServiceDockerInstance();
        }

        public async Task<bool> ReinitializePaymentServiceDockerInstance()
        {
            try
            {
                // The {DravezaApp} prefix in each constant is expanded by
                // ConfigurationHelper.ParsePath against the project information before use.
                var scriptRestartService = ConfigurationHelper.ParsePath(RestartServicesScript, _projectInformations);
                var scriptRestartServiceDocker = ConfigurationHelper.ParsePath(RestartServicesDockerScript, _projectInformations);
                var pathToQueu = ConfigurationHelper.ParsePath(PathToQueu, _projectInformations);

                _logger.Info($"Restarting service payment Docker container using docker script at {scriptRestartServiceDocker} and queue at {pathToQueu} and script at {scriptRestartService}");
                // The script receives the service name, the restart script and the queue path as
                // one space-separated argument string. A false result is turned into an exception,
                // so it shares the logging and false return below.
                if (await draveza.toolkit.Utils.FileUtils.LaunchScript(scriptRestartServiceDocker, "payment " + scriptRestartService + " " + pathToQueu, 60000))
                {
                    _logger.Info($"Restarting service payment done");
                }
                else
                {
                    throw new Exception($"error during ReinitializePaymentServiceDockerInstance");
                }
                return true;
            }
            catch (Exception ex)
            {
                _logger.Fatal($"An Exception occured during payment service restart: {ex}");
                return false;
            }
        }


        /// <summary>
        /// Set language
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        public async Task SetLanguage(string language, CancellationToken token = default)
        {
            if (!await CheckConnection(token))
            {
                return;
            }
            try
            {
                _logger.Info("SetLanguage of " + language);

                var message = new PaymentStringMessage
                {
                    Data = language
                };

                // Failures are only logged; the caller gets no sign that the language was not
                // applied.
                await _client.SetLanguageAsync(message, cancellationToken: token);
            }
            catch (Exception ex)
            {
                _logger.Fatal($"SetLanguage failed for payment : {ex}");
            }
        }

        /// <summary>
        /// SendInfo
        /// </summary>
        /// <param name="infos"></param>
        /// <returns></returns>
        public async Task SendInfo(string infos, CancellationToken token = default)
        {
            if (!await CheckConnection(token))
            {
                return;
            }
            try
            {
                _logger.Info("SendInfo of " + infos);

                var message = new PaymentStringMessage
                {
                    Data = infos
                };

                // Failures are only logged; the caller gets no sign that the info was not
                // delivered.
                await _client.SendInfoAsync(message, cancellationToken: token);
            }
            catch (Exception ex)
            {
                _logger.Fatal($"SendInfo failed for payment : {ex}");
            }
        }

        /// <summary>
        /// GetMinMaxAmount.
        /// </summary>
        /// <param name="paymentType"></param>
        /// <param name="token"></param>
        /// <returns>(0,0) if failed in case of error</returns>
        public async Task<(decimal minAmount, decimal maxAmount)> GetMinMaxAmount(draveza.model.Payment.EPaymentType paymentType, CancellationToken token = default)
        {
            if (!await CheckConnection(token))
            {
                // (0, 0) is also the failure value, so a zero range cannot be told apart from an
                // error.
                return (0.0m, 0.0m);
            }
            try
            {
                _logger.Info("GetMinMaxAmount for {Type}", paymentType);

                var message = new PaymentType
                {
                    PaymentType_ = paymentType.ToProto()
                };

                var result = await _client.GetMinMaxAmountAsync(message, cancellationToken: token);

                _logger.Info($"GetMinMaxAmount = {result.Min} => {result.Max}");

                return (result.Min, result.Max);
            }
            catch (Exception ex)
            {
                _logger.Fatal($"GetMinMaxAmount failed for payment : {ex}");
                return (0.0m, 0.0m);
            }
        }

        /// <summary>
        /// Get status
        /// </summary>
        /// <param name="token"></param>
        /// <returns>Status (Unavailable in case of error)</returns>
        public async Task<draveza.model.Payment.EPaymentStatus> GetStatus(CancellationToken token = default)
        {
            if (!await CheckConnection(token))
            {
                // Unavailable is also reported when the service cannot be reached, not only when
                // it says so itself.
                return draveza.model.Payment.EPaymentStatus.Unavailable;
            }
            try
            {
                _logger.Info("GetStatus");

                var result = await _client.GetStatusAsync(new Empty(), cancellationToken: token);

                _logger.Info($"GetStatus = {result.Status}");

                return result.Status.ToModel();
            }
            catch (Exception ex)
            {
                _logger.Fatal($"GetStatus failed for payment : {ex}");
                return draveza.model.Payment.EPaymentStatus.Unavailable;
            }
        }

        /// <summary>
        /// IsInternetNeeded
        /// </summary>
        /// <param name="paymentType"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<bool> IsInternetNeeded(draveza.model.Payment.EPaymentType paymentType, CancellationToken token = default)
        {
            if (!await CheckConnection(token))
            {
                return false;
            }
            try
            {
                var message = new PaymentInternetNeededMessage
                {
                    PaymentType = paymentType.ToProto()
                };

                // false is also returned when the call fails, so "no internet needed" and failure
                // look alike.
                return (await _client.IsInternetNeededAsync(message, cancellationToken: token)).Data;
            }
            catch (Exception ex)
            {
                _logger.Fatal($"IsInternetNeeded failed for payment : {ex}");
                return false;
            }
        }  
        
        /// <summary>
        /// Ask if ticket missing
        /// </summary>
        /// <param name="paymentTypes"></param>
        /// <param name="token"></param>
        /// <returns>Is ticket missing</returns>
        public async Task<bool> AskIfTicketMissing(List<draveza.model.Payment.EPaymentType> paymentTypes, CancellationToken token = default)
        {
            if (!await CheckConnection(token))
            {
                return false;
            }
            try
            {
                var message = new PaymentTicketMissingMessage();
                message.PaymentTypes.AddRange(ConvertPaymentTypes(paymentTypes));

                // false is also returned when the call fails, so "no ticket missing" and failure
                // look alike.
                return (await _client.AskIfTicketMissingAsync(message, cancellationToken: token)).Data;
            }
            catch (Exception ex)
            {
                _logger.Fatal($"AskIfTicketMissinged for payment : {ex}");
                return false;
            }
        }

        public async Task<IList<draveza.model.Payment.PaymentDevices>> GetDevices(CancellationToken token = default)
        {
            IList<draveza.model.Payment.PaymentDevices> result = null;

            if (!await CheckConnection(token))
            {
                return null;
            }

            try
            {
                string jsonRes = (await _client.GetDevicesAsync(new Empty())).Data;

                // An empty reply yields null without an error log. Callers get the same value for
                // "no devices data", "unreachable" and "failed".
                if (!String.IsNullOrEmpty(jsonRes)) {
                    result = JsonSerializer.Deserialize<IList<draveza.model.Payment.PaymentDevices>>(jsonRes);
                }

                return result;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "GetDevices for payment");
                return null;
            }
        }
        /// <summary>
        /// Get Total counter value on session
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<decimal> GetTotalCounterValue(CancellationToken token = default)
        {
            // -1 marks failure, so a real counter of 0 can still be told apart from an unreachable
            // service.
            decimal result = -1;

            if (!await CheckConnection(token))
            {
                return -1;
            }

            try
            {
                result = (await _client.GetTotalCounterValueAsync(new Empty(), cancellationToken: token)).Data;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "GetTotalCounterValue for payment");
                result = -1;
            }

            return result;
        }

        /// <summary>
        /// get the counter value payment 
        /// </summary>
        /// <param name="paymentType"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<decimal> GetCounterValue(draveza.model.Payment.EPaymentType paymentType, CancellationToken token = default)
        {
            // -1 marks failure, as in GetTotalCounterValue.
            decimal res = -1;

            if (!await CheckConnection(token))
            {
                return -1;
            }

            try
            {
                res = (await _client.GetCounterValueAsync(new PaymentTypeMessage() { PaymentType = paymentType.ToProto() }, cancellationToken: token)).Data;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "GetCounterValue for payment");
                res = -1;
            }

            return res;
        }

        /// <summary>
        /// set the counter value payment 
        /// </summary>
        /// <param name="paymentType"></param>
        /// <param name="value"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<bool> SetCounterValue( draveza.model.Payment.EPaymentType paymentType, decimal value, CancellationToken token = default)
        {
            // Starting at false means an unreachable service and a rejected update both report
            // false.
            bool res = false;

            if (!await CheckConnection(token))
            {
                return res;
            }

            try
            {
                var setCounterMessage = new SetCounterMessage(){ PaymentType = paymentType.ToProto(), Amount = value };
                PaymentBoolMessage result = await _client.SetCounterValueAsync(setCounterMessage, cancellationToken: token);
                res = result.Data;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "SetCounterValue for payment");
                res = false;
            }

            return res;
        }

        /// <summary>
        /// DisableCounterForOneSession
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<bool> DisableCounterForOneSession( CancellationToken token = default)
        {
            // Starting at false means an unreachable service and a refused request both report
            // false.
            bool result = false;

            if (!await CheckConnection(token))
            {
                return result;
            }

            try
            {
                PaymentBoolMessage res = await _client.DisableCounterForOneSessionAsync(new Empty(), cancellationToken: token);
                result = res.Data;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Error in DisableCounterForOneSession for payment");
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Dummy alive from IAService
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public Task<bool> IsAlive(CancellationToken token = default)
        {
            // This is only the connection probe; it makes no further request to the service.
            return CheckConnection(token);
        }

        /// <summary>
        /// CanRefund
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<bool> CanRefund(CancellationToken token = default)
        {
            // There is no CheckConnection step here. Before Connect, the null _client throws
            // inside the try block, and false is returned.
            try
            {
                return (await _client.CanRefundAsync(new Empty(), cancellationToken: token)).Data;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "CanRefund failed for payment");
                return false;
            }
        }

        /// <summary>
        /// CanSessionBeClosed
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<bool> CanSessionBeClosed(CancellationToken token = default)
        {
            // There is no CheckConnection step here either. Any failure, including a missing
            // client, gives false, the same as a service that refuses closing.
            try
            {
                return (await _client.CanSessionBeClosedAsync(new Empty(), cancellationToken: token)).Data;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "CanSessionBeClosed failed for payment");
                return false;
            }
        }

        #region Protected

        /// <summary>
        /// Every public call that goes through here spends one IsAlive round trip, bounded by a
        /// 60-second deadline, before its real request. Before Connect, _client is null, and the
        /// resulting exception is caught here, so callers get their failure value instead of an
        /// exception.
        /// </summary>
        protected override async Task<bool> CheckConnection(CancellationToken token = default)
        {
            try
            {
                return (await _client.IsAliveAsync(new Empty(), deadline: DateTime.UtcNow.AddSeconds(60), cancellationToken: token)).Data;
            }
            catch (Exception ex2)
            {
                _logger.Error(ex2, "CheckConnection failed for payment");

                return false;
            }
        }

        #endregion

        #region Private
        private IEnumerable<ProtoEPaymentType> ConvertPaymentTypes(List<draveza.model.Payment.EPaymentType> paymentTypes)
        {
            List<ProtoEPaymentType> list = new List<ProtoEPaymentType>();

            foreach(draveza.model.Payment.EPaymentType paytype in paymentTypes)
            {
                // Each model value is added as ProtoEPaymentType in the given order, with
                // duplicates kept.
                list.Add(paytype.ToProto());
            }
            return list;
        }


        private void StopListeningMoneyInsertion()
        {
            // This does nothing before the first successful open or resume, because the source is
            // still null then.
            _tokenMoneyInsertion?.Cancel();
        }

        private void StopListeningStatus()
        {
            _logger.Trace("StopListeningStatus");
            _tokenStatus?.Cancel();
        }

        private void StopListeningMessage()
        {
             _tokenMessageReceived?.Cancel();
        }

        private void StopListeningPaymentRefused()
        {
            _tokenPaymentRefusedReceived?.Cancel();
        }

        private void ListenStatus()
        {

            // The body runs on a thread-pool thread, so OnStatusChangedEvent handlers are called
            // off the caller's context and must marshal to any UI themselves.
            System.Threading.Tasks.Task.Run(async () =>
            {
                try
                {
                    _logger.Debug("ListenStatus");
                    // Each start replaces this field, so StopListeningStatus can reach only the
                    // most recently started status stream.
                    _tokenStatus = new CancellationTokenSource();
                    var t = _tokenStatus.Token;
                    using AsyncServerStreamingCall<PaymentStatusMessage> call = _client.ListenStatusChanged(new Empty(), cancellationToken: t);

                    // The loop ends when the service completes the stream; cancelling the token
                    // ends it by throwing.
                    await foreach (var response in call.ResponseStream.ReadAllAsync(t))
                    {
                        _logger.Trace("StatusChanged : {Status}", response.Status);

                        OnStatusChangedEvent?.Invoke(status: response.Status.ToModel());
                    }
                }
                catch (RpcException ex)
                {
                    _logger.Error(ex, "Error in ListenStatus");
                    throw;
                }
            });
        }

        private void ListenMoneyInsertion()
        {
            System.Threading.Tasks.Task.Run(async () =>
            {
                // The cancellation token is passed to the enumeration below, not to this streaming
                // call.
                var call = _client.ListenMoneyInserted(new Empty());
                // Each successful open or resume replaces this source, so
                // StopListeningMoneyInsertion reaches only the latest stream.
                _tokenMoneyInsertion = new CancellationTokenSource();
                var t = _tokenMoneyInsertion.Token;
                var stream = call.ResponseStream;

                await foreach (var response in stream.AsAsyncEnumerable(t))
                {
                    // Amount is converted to decimal before being handed on. Handlers run on a
                    // thread-pool thread.
                    OnMoneyInsertedEvent?.Invoke(paymentType: response.PaymentType.ToModel(), deviceId: response.DeviceId, amount: (decimal)response.Amount);
                }
            });
        }
        private void ListenMessageReceived()
        {
            System.Threading.Tasks.Task.Run(async () =>
            {
                var call = _client.ListenMessageReceived(new Empty());
                // As with money insertion, the token goes to the enumeration only, and each start
                // replaces the source the stop method cancels.
                _tokenMessageReceived = new CancellationTokenSource();
                var t = _tokenMessageReceived.Token;
                var stream = call.ResponseStream;

                await foreach (var response in stream.AsAsyncEnumerable(t))
                {
                    OnMessageReceivedEvent?.Invoke(paymentType: response.PaymentType.ToModel(), deviceId: response.DeviceId, message: response.Message);
                }
            });
        }

        private void ListenPaymentRefused()
        {
            System.Threading.Tasks.Task.Run(async () =>
            {
                var call = _client.ListenPaymentRefused(new Empty());
                // As with money insertion, the token goes to the enumeration only, and each start
                // replaces the source the stop method cancels.
                _tokenPaymentRefusedReceived = new CancellationTokenSource();
                var t = _tokenPaymentRefusedReceived.Token;
                var stream = call.ResponseStream;

                await foreach (var response in stream.AsAsyncEnumerable(t))
                {
                    OnPaymentRefusedEvent?.Invoke(paymentType: response.PaymentType.ToModel(), deviceId: response.DeviceId);
                }
            });
        }

        #endregion
    }
}
