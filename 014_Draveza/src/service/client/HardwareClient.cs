using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using draveza.model;
using Draveza.Services;
using static Draveza.Services.ServiceHardware;
using NLog;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace draveza.service.client
{
    /// <summary>
    /// gRPC client for the hardware service. Instance lazily creates one shared client, which still
    /// needs Connect before use. Failures are logged and turned into false, null or -1, never
    /// thrown.
    /// </summary>
    public class HardwareClient : DravezaServiceClient, IHardwareClient
    {
        private static HardwareClient _instance;
        public static HardwareClient Instance => _instance ?? (_instance = new HardwareClient());

        private ServiceHardwareClient _client;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        #region Interfaces
        public override bool Connect(string address, int port = 6000)
        {
            try
            {
                if (!ConnectChannel(address, port))
                {
                    _logger.Fatal($"Can't connect channel hardware");
                    return false;
                }

                _client = new ServiceHardwareClient(_statusChannel);

                return true;
            }
            catch (Exception ex)
            {
                _logger.Fatal($"Can't connect to hardware : {ex}");
                return false;
            }
        }

        /// <summary>
        /// "Alive" and "available" are separate questions. Liveness is checked first with a
        /// deadline, then availability is asked with only the token.
        /// </summary>
        public override async Task<bool> IsAvailable(CancellationToken token = default)
        {
            _logger.Debug("IsAvailable - CheckConnection");
            if (!await CheckConnection(token))
            {
                return false;
            }

            try
            {
                _logger.Debug("CheckConnection OK");
                var availableMessage = await _client.IsAvailableAsync(new(), cancellationToken: token);
                _logger.Debug($"IsAvailable = {availableMessage.Data}");
                return availableMessage.Data;
            }
            catch (Exception ex)
            {
                _logger.Fatal($"IsAvailable failed for hardware : {ex}");
                return false;
            }
        }

        protected override async Task<bool> CheckConnection(CancellationToken token = default)
        {
            try
            {
                bool result = false; ;
                // Calling this before Connect returns false with an error logged instead of
                // throwing.
                if (_client == null)
                {
                    _logger.Error("CheckConnection called before Connect !");
                }
                else
                {
                    // AliveRequestTimeout is in seconds. With a UTC deadline 60 s ahead, a stalled
                    // service fails with DeadlineExceeded, which is caught below and gives false.
                    // The other calls here carry no deadline, only the token.
                    var response = await _client.IsAliveAsync(new(), deadline: DateTime.UtcNow.AddSeconds(DravezaServiceClient.AliveRequestTimeout), cancellationToken: token);
                    if (response != null)
                    {
                        result = response.Data;
                    }
                    else
                    {
                        _logger.Warn("_client.IsAliveAsync : null response");
                    }
                }

                return result;

            }
            catch (Exception ex)
            {
                _logger.Error(ex, $"IsAlive failed for hardware");
                return false;
            }
        }

        /// <summary>
        /// False covers both a refusal by the service and an unreachable service, so callers cannot
        /// tell them apart.
        /// </summary>
        public async Task<bool> ActivateWasher(string machineId, string programId, CancellationToken token = default)
        {
            _logger.Info($"ActivateWasher({machineId},{programId})");
            if (!await CheckConnection(token))
            {
                return false;
            }

            try
            {
                var availableMessage = await _client.ActivateWasherAsync(new() { MachineId = machineId, ProgramId = programId }, cancellationToken: token);
                _logger.Info($"ActivateWasher({machineId},{programId}) = {availableMessage.Data}");
                return availableMessage.Data;
            }
            catch (Exception ex)
            {
                _logger.Fatal($"ActivateWasher failed for hardware : {ex}");
                return false;
            }
        }

        public async Task<bool> ActivateWasherOption(string machineId, string programId, string optionName, bool enable, CancellationToken token = default)
        {
            _logger.Info($"ActivateWasherOption({machineId},{programId},{optionName},{enable})");
            if (!await CheckConnection(token))
            {
                return false;
            }

            try
            {
                var availableMessage = await _client.ActivateWasherOptionAsync(new() { MachineId = machineId, ProgramId = programId, OptionName = optionName, Enable = enable }, cancellationToken: token);
                _logger.Info($"ActivateWasherOption({machineId},{programId},{optionName},{enable}) = {availableMessage.Data}");
                return availableMessage.Data;
            }
            catch (Exception ex)
            {
                _logger.Fatal($"ActivateWasherOption failed for hardware : {ex}");
                return false;
            }
        }

        /// <summary>
        /// Minutes and addTime are passed unchanged; the service decides how they apply.
        /// </summary>
        public async Task<bool> ActivateDryer(string machineId, string programId, int minutes, bool addTime = false, CancellationToken token = default)
        {
            _logger.Info($"ActivateDryer({machineId},{programId},{minutes},{addTime})");
            if (!await CheckConnection(token))
            {
                return false;
            }

            try
            {
                var availableMessage = await _client.ActivateDryerAsync(new() { MachineId = machineId, ProgramId = programId, Minutes = minutes, AddTime = addTime }, cancellationToken: token);
                _logger.Info($"ActivateDryer({machineId},{programId},{minutes},{addTime}) = {availableMessage.Data}");
                return availableMessage.Data;
            }
            catch (Exception ex)
            {
                _logger.Fatal($"ActivateDryer failed for hardware : {ex}");
                return false;
            }
        }

        public async Task<bool> IsMachineAvailable(string machineId, CancellationToken token = default)
        {
            _logger.Debug($"IsMachineAvailable({machineId})");
            if (!await CheckConnection(token))
            {
                return false;
            }

            try
            {
                var availableMessage = await _client.IsMachineAvailableAsync(new() { MachineId = machineId }, cancellationToken: token);
                _logger.Debug($"IsMachineAvailable({machineId}) = {availableMessage.Data}");
                return availableMessage.Data;
            }
            catch (RpcException rpcException)
            when (rpcException.StatusCode == StatusCode.Unavailable)
            {
                return false;
            }
            catch (Exception ex)
            {
                _logger.Fatal($"IsMachineAvailable failed for hardware : {ex}");
                return false;
            }
        }

        public async Task<HardwareInfo> GetMachineInfos(string machineId, CancellationToken token = default)
        {
            _logger.Debug($"GetMachineInfos({machineId})");
            if (!await CheckConnection(token))
            {
                return null;
            }

            try
            {
                var infos = await _client.GetMachineInfosAsync(new HardwareStringMessage { Data = machineId }, cancellationToken: token);
                _logger.Debug($"GetMachineInfos({machineId}) = {infos.Data}");
                // A null or empty payload means no information, and the method returns null.
                if (string.IsNullOrEmpty(infos.Data))
                {
                    _logger.Warn($"GetMachineInfos({machineId}): return null");
                    return null;
                }
                // The payload is JSON text. Malformed JSON throws JsonException, which is logged
                // as fatal and gives null.
                return JsonSerializer.Deserialize<HardwareInfo>(infos.Data);
            }
            catch (TaskCanceledException)
            {
                _logger.Debug("Cancel task GetMachineInfos");
                return null;
            }
            catch (RpcException rpcException)
            when (rpcException.StatusCode == StatusCode.Unavailable)
            {
                return null;
            }
            catch (Exception ex)
            {
                _logger.Fatal($"GetMachineInfos failed for hardware : {ex}");
                return null;
            }
        }

        /// <summary>
        /// -1 means the value could not be obtained: the service is unreachable or the call failed.
        /// A real value from the service is returned unchanged.
        /// </summary>
        public async Task<int> GetDryerAvailableRemainingTime(string machineId, CancellationToken token = default)
        {
            _logger.Debug($"GetDryerAvailableRemainingTime({machineId})");
            if (!await CheckConnection(token))
            {
                return -1;
            }

            try
            {
                var remainingTime = (await _client.GetDryerAvailableRemainingTimeAsync(new HardwareStringMessage { Data = machineId }, cancellationToken: token)).Data;
                _logger.Debug($"GetDryerAvailableRemainingTimeAsync({machineId}) = {remainingTime}");
                return remainingTime;
            }
            catch (RpcException rpcException)
            when (rpcException.StatusCode == StatusCode.Unavailable)
            {
                return -1;
            }
            catch (Exception ex)
            {
                _logger.Fatal($"GetMachineInfos failed for hardware : {ex}");
                return -1;
            }
        }

        /// <summary>
        /// Null covers an unreachable service, an empty payload and a failure. An empty sequence is
        /// returned only when the service sends an empty JSON array.
        /// </summary>
        public async Task<IEnumerable<HardwareInfo>> GetMachinesInfo(CancellationToken token = default)
        {
            _logger.Trace($"GetMachinesInfo()");
            if (!await CheckConnection(token))
            {
                return null;
            }

            try
            {
                var infos = await _client.GetMachinesInfoAsync(new(), cancellationToken: token);
                _logger.Debug($"GetMachinesInfo() = {infos.Data}");
                if (string.IsNullOrEmpty(infos.Data))
                {
                    _logger.Warn($"GetMachinesInfo(): return null");
                    return null;
                }
                return JsonSerializer.Deserialize<IEnumerable<HardwareInfo>>(infos.Data);
            }
            catch (RpcException rpcException)
            when (rpcException.StatusCode == StatusCode.Unavailable)
            {
                return null;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, $"GetMachinesInfo failed");
                return null;
            }
        }

        /// <summary>
        /// IsAlive is sent twice: once inside CheckConnection with the deadline, then again here
        /// with only the token.
        /// </summary>
        public async Task<bool> IsAlive(CancellationToken token = default)
        {
            _logger.Trace("IsAlive()");
            if (!await CheckConnection(token))
            {
                return false;
            }

            try
            {
                var availableMessage = await _client.IsAliveAsync(new(), cancellationToken: token);
                _logger.Debug("IsAlive() = {Data}", availableMessage.Data);
                return availableMessage.Data;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, $"IsAlive failed");
                return false;
            }
        }

        /// <summary>
        /// Nothing is logged on success. A failure is logged and returns false.
        /// </summary>
        public async Task<bool> SetMachineOutOfOperation(string machineId, bool outOfOperation, CancellationToken token = default)
        {
            if (!await CheckConnection(token))
            {
                return false;
            }

            try
            {
                return (await _client.SetMachineOutOfOperationAsync(new() { MachineId = machineId, OutOfOperation = outOfOperation }, cancellationToken: token)).Data;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, $"SaveWorkingMachine failed");
                return false;
            }
        }

        public async Task<bool> SetTextMessageOnMachine(string machineId, EHardwareTextMessageType messageType, CancellationToken token = default)
        {
            if (!await CheckConnection(token))
            {
                return false;
            }

            try
            {
                return (await _client.SetTextMessageOnMachineAsync(new() { MachineId = machineId, MessageType = messageType }, cancellationToken: token)).Data;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, $"SaveWorkingMachine failed");
                return false;
            }
        }
        #endregion
    }
}
