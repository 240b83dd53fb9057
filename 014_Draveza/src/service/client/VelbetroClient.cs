using Grpc.Core;
using draveza.model.Velbetro;
using Draveza.Services;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using static System.String;

namespace draveza.service.client
{
    public class VelbetroClient : DravezaServiceClient, IVelbetroClient
    {
        private static VelbetroClient _instance; // singleton

        /// <summary>
        /// Created on first access and shared by every caller.
        /// </summary>
        public static VelbetroClient Instance => _instance ?? (_instance = new VelbetroClient());

        private Draveza.Services.ServiceVelbetro.ServiceVelbetroClient _client;

        private CancellationTokenSource _tokenMoneyInsertion;

        private readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

        public event OnCoinInsertionHandler OnCoinInsertionEvent;
        public event OnBillInsertionHandler OnBillInsertionEvent;
        public event OnInputChangedHandler OnInputChangedEvent;
        public event OnVelbeTroNotificationHandler OnVelbeTroNotificationEvent;

        public override bool Connect(string address, int port = 6000)
        {
            try
            {
                // On failure the previous _client, if any, stays in place.
                if (!ConnectChannel(address, port))
                {
                    _logger.Fatal($"Can't connect to velbetro address: {address}  port :{port}");
                    return false;
                }
               
                // The stub is bound to _statusChannel, which ConnectChannel is expected to have
                // set. A later successful Connect replaces it.
                _client = new Draveza.Services.ServiceVelbetro.ServiceVelbetroClient(_statusChannel);
                return true;
            }
            catch (Exception e)
            {
                _logger.Fatal($"Can't connect to velbetro : {e}");
                return false;
            }
        }

        public override async Task<bool> IsAvailable(CancellationToken token = default(CancellationToken))
        {
            _logger.Debug("IsAvailable - CheckConnection");
            // This costs two round trips: IsAlive first, then IsAvailable.
            if (await CheckConnection(token) == false) return false;

            try
            {
                _logger.Debug("CheckConnection OK");
                var reply = await _client.IsAvailableAsync(new Google.Protobuf.WellKnownTypes.Empty(), null, null, token);
                _logger.Debug($"IsAvailable = {reply.Data}");
                return (reply.Data);
            }
            catch (Exception e)
            {
                _logger.Fatal($"IsAvailable failed for velbetro : {e}");
                return false;
            }
        }

        protected override async Task<bool> CheckConnection(CancellationToken token = default(CancellationToken))
        {
            try
            {
                bool ret = false;
                // Connect must have succeeded first. Until then every public call returns false or
                // null, except StartOption and IncrementCounter.
                if (_client == null)
                {
                    _logger.Error("CheckConnection called before Connect !");
                }
                else
                {
                    // The gRPC deadline is an absolute UTC time, here 60 s from now. When it
                    // expires, an RpcException is caught below and the check yields false. The
                    // other calls pass no deadline, so only the token bounds them.
                    var reply = await _client.IsAliveAsync(new Google.Protobuf.WellKnownTypes.Empty(), null, DateTime.UtcNow.AddSeconds(60), token);
                    if (reply != null)
                        ret = reply.Data;
                    else _logger.Warn($"_client.IsAliveAsync : null response");
                }

                return ret;

            }
            catch (Exception e)
            {
                _logger.Error(e, "IsAlive failed for velbetro");
                return false;
            }
        }

        public async Task<bool> IsAlive(CancellationToken token = default(CancellationToken))
        {
            _logger.Trace("IsAlive()");
            // CheckConnection has already sent IsAlive, so a true result means the server answered
            // twice.
            if (await CheckConnection(token) == false) return false;

            try
            {
                var reply = await _client.IsAliveAsync(new Google.Protobuf.WellKnownTypes.Empty(),null, null, token);
                _logger.Debug("IsAlive() = {Data}", reply.Data);
                return (reply.Data);
            }
            catch (Exception e)
            {
                _logger.Error(e, "IsAlive failed");
                return false;
            }
        }

        public async Task<bool> Initialize(CancellationToken token = default(CancellationToken))
        {
            _logger.Debug("Initialize - CheckConnection");
            if (await CheckConnection(token) == false) return false;

            try
            {
                _logger.Debug("CheckConnection OK");
                var reply = await _client.InitializeAsync(new Google.Protobuf.WellKnownTypes.Empty(), null, null, token);
                _logger.Debug($"Initialize = {reply.Data}");
                return (reply.Data);
            }
            catch (Exception e)
            {
                _logger.Fatal($"Initialize failed for velbetro : {e}");
                return false;
            }
        }

        public async Task<bool> Close(CancellationToken token = default(CancellationToken))
        {
            _logger.Debug("Close - CheckConnection");
            if (await CheckConnection(token) == false) return false;

            try
            {
                _logger.Debug("CheckConnection OK");
                var reply = await _client.CloseAsync(new Google.Protobuf.WellKnownTypes.Empty(), null, null, token);
                _logger.Debug($"Close = {reply.Data}");
                return (reply.Data);
            }
            catch (Exception e)
            {
                _logger.Fatal($"Close failed for velbetro : {e}");
                return false;
            }
        }

        public async Task<VelbetroBoardInformation> GetBoardInformation(VelbetroBoardType boardId, CancellationToken token = default(CancellationToken))
        {
            _logger.Debug("GetBoardInformation- CheckConnection");
            if (await CheckConnection(token) == false) return null;

            try
            {
                _logger.Debug("CheckConnection OK");
                // The board enum goes over the wire as its member name, as it does in every
                // BoardId field below.
                var velbetroBoardInformationMessage = await _client.GetBoardInformationAsync(new VelbetroStringMessage() {Data = boardId.ToString() }, null, null, token);
                _logger.Debug($"Close = {velbetroBoardInformationMessage}");
                return new VelbetroBoardInformation() { BoardId = velbetroBoardInformationMessage.BoardId, Version = velbetroBoardInformationMessage.Version };
            }
            catch (Exception e)
            {
                _logger.Fatal($"Close failed for velbetro : {e}");
                return null;
            }
        }

        /// <summary>
        /// This call has no catch, so an RpcException or cancellation propagates to the caller
        /// instead of becoming false.
        /// </summary>
        public async Task<bool> IncrementCounter(int nbPulsesAmount, CancellationToken token = default(CancellationToken))
        {
            _logger.Debug("IncrementCounter- CheckConnection");
            if (await CheckConnection(token) == false)
            {
                _logger.Debug("IncrementCounter- CheckConnection failed");
                return false;
            }
            _logger.Debug(" IncrementCounter -  nbPulses={0}", nbPulsesAmount);
            VelbetroIncrementCounterMessage message = new VelbetroIncrementCounterMessage() { NbPulsesAmount = nbPulsesAmount  };
            var reply = await _client.IncrementCounterAsync(message, null, null, token);
            _logger.Debug($" IncrementCounter - Result = {reply.Data}");
            return (reply.Data);
        }

        public async Task<bool> StartWasher(VelbetroBoardType boardId, int relayId, int period10ms, int nbPulses, CancellationToken token = default(CancellationToken))
        {
            _logger.Debug("StartWasher- CheckConnection");
            if (await CheckConnection(token) == false)
            {
                _logger.Debug("StartWasher- CheckConnection failed");
                return false;
            }
            _logger.Debug(" StartWasher - BoardId = {0}, RelayId = {1}, Period10ms = {2}, nbPulses={3}", boardId, relayId, period10ms, nbPulses);
            Draveza.Services.VelbetroStartMachineMessage message = new VelbetroStartMachineMessage() { BoardId = boardId.ToString(), RelayId = relayId, Period10Ms = period10ms, NbPulses  = nbPulses };
            var reply = await _client.StartWasherAsync(message, null, null, token);
            _logger.Debug($" StartWasher - Result = {reply.Data}");
            return (reply.Data);
        }

        public async Task<Dictionary<int, bool>> GetWasherStatus(VelbetroBoardType boardId, int[] relays, CancellationToken token = default(CancellationToken))
        {
            _logger.Debug("GetWasherStatus- CheckConnection");
            if (await CheckConnection(token) == false)
            {
                _logger.Debug("GetWasherStatus- CheckConnection failed");
                // A failed link check gives null, while a reply with no entries gives an empty
                // dictionary. Callers must handle both.
                return null;
            }
            _logger.Debug(" GetWasherStatus - BoardId = {0}", boardId);

            var message = new Draveza.Services.VelbetroWasherStatusMessage() {BoardId = boardId.ToString()};
            // relays must not be null. An empty array sends no relay ids.
            message.RelayIds.AddRange(relays);
            VelbetroWasherStatusResponseMessage reply = await _client.GetWasherStatusAsync(message, null, null, token);
            Dictionary<int, bool> statuses = new Dictionary<int, bool>();
            if(reply.Status != null)
                foreach (KeyValuePair<int, bool> keyValuePair in reply.Status)
                {
                    // Protobuf map keys are unique, so Add cannot hit a duplicate key.
                    statuses.Add(keyValuePair.Key, keyValuePair.Value);
                    _logger.Debug($" GetWasherStatus - Relay Id = {keyValuePair.Key}, State = {keyValuePair.Value}");
                }
            return (statuses);
        }

        /// <summary>
        /// Pulses come before the period here, the reverse of StartWasher, but both fill the same
        /// message fields.
        /// </summary>
        public async Task<bool> StartDryer(VelbetroBoardType boardId, int relayId, int pulseNumber, int period10ms, CancellationToken token = default(CancellationToken))
        {
            _logger.Debug("StartDryer- CheckConnection");
            if (await CheckConnection(token) == false)
            {
                _logger.Debug("StartDryer- CheckConnection failed");
                return false;
            }
            _logger.Debug("StartDryer - BoardId = {0}, RelayId = {1}, Pulses = {2}, Period10ms = {3}", boardId, relayId, pulseNumber, period10ms);
            Draveza.Services.VelbetroStartMachineMessage message = new VelbetroStartMachineMessage() { BoardId = boardId.ToString(), RelayId = relayId, Period10Ms = period10ms, NbPulses = pulseNumber };
            var reply = await _client.StartDryerAsync(message, null, null, token);
            _logger.Debug($" StartDryer - Result = {reply.Data}");
            return (reply.Data);
        }

        /// <summary>
        /// This skips CheckConnection and has no catch. Before Connect, _client is null and the
        /// call throws.
        /// </summary>
        public async Task<bool> StartOption(VelbetroBoardType boardId, int relayId, int period10ms, bool state, CancellationToken token = default(CancellationToken))
        {
            _logger.Debug("StartOption - BoardId = {0}, RelayId = {1}, Period10ms = {2}", boardId, relayId, period10ms);
            Draveza.Services.VelbetroStartOptionMessage message = new VelbetroStartOptionMessage() { BoardId = boardId.ToString(), RelayId = relayId, Period10Ms = period10ms, State = state };
            var reply = await _client.StartOptionAsync(message, null, null, token);
            _logger.Debug($"StartOption - Result = {reply.Data}");
            return (reply.Data);
        }

        public async Task<bool> ActivateCoinAcceptor(VelbetroBoardType boardId, bool on, CancellationToken token = default(CancellationToken))
        {
            _logger.Debug("ActivateCoinAcceptor - CheckConnection");
            if (await CheckConnection(token) == false) return false;

            try
            {
                _logger.Debug("ActivateCoinAcceptor -CheckConnection OK");
               
                // Listening is set up before the board is asked to switch the acceptor, while
                // ActivateBillValidator does it after the reply. Each call with on replaces the
                // running stream.
                if(on)
                    ListenMoneyInsertion();
                else
                {
                    StopListeningMoneyInsertion();
                }

                var request = new VelbetroMoneyMessage() {BoardId = boardId.ToString(), On = on};
                var reply = await _client.ActivateCoinAcceptorAsync(request, null, null, token);

                _logger.Debug($"ActivateCoinAcceptor = {reply.Data}");
                return (reply.Data);
            }
            catch (Exception e)
            {
                _logger.Fatal($"ActivateCoinAcceptor failed for velbetro : {e}");
                return false;
            }
        }

        public async Task<bool> ActivateBillValidator(VelbetroBoardType boardId, bool on, CancellationToken token = default(CancellationToken))
        {
            _logger.Debug("ActivateBillValidator - CheckConnection");
            if (await CheckConnection(token) == false) return false;

            try
            {
                _logger.Debug("ActivateBillValidator -CheckConnection OK");
                var request = new VelbetroMoneyMessage() { BoardId = boardId.ToString(), On = on };
                var reply = await _client.ActivateBillValidatorAsync(request, null, null, token);

                _logger.Debug($"ActivateBillValidator = {reply.Data}");
                // The listener is started or stopped whatever reply.Data says. It is skipped only
                // when the call throws.
                if (on)
                {
                    _logger.Debug("waiting for Coin insertion");
                    ListenMoneyInsertion();
                }
                else
                {
                    StopListeningMoneyInsertion();
                }
                return (reply.Data);
            }
            catch (Exception e)
            {
                _logger.Fatal($"ActivateBillValidator failed for velbetro : {e}");
                return false;
            }
        }

        private void ListenMoneyInsertion()
        {
            // The stream is read on a thread-pool task that nobody awaits, so this returns at
            // once. Events fire on that thread. Exceptions from the stream stay inside the task
            // and never reach the Activate caller.
            _tokenMoneyInsertion?.Cancel();
            var source = new CancellationTokenSource();
            _tokenMoneyInsertion = source;
            var t = Task.Run(
                async () =>
                {
                    var call = _client.ListenMoneyInserted(new Google.Protobuf.WellKnownTypes.Empty());

                    // Each new listen cancels and replaces the source, so only the stream started
                    // most recently keeps running.
                    CancellationToken token = source.Token;
                    await foreach (var m in call.ResponseStream.AsAsyncEnumerable(token))
                    {
                        // A device id containing "coin" in any letter case raises the coin event.
                        // Every other id, including an empty one, raises the bill event. m.Data is
                        // passed on unchanged.
                        if (m.DeviceId.ToLower().IndexOf("coin") >= 0)
                        {
                            OnCoinInsertionEvent?.Invoke(m.Data);
                            _logger.Debug($"Coin inserted , value={m.Data}");
                        }
                        else
                        {
                            OnBillInsertionEvent?.Invoke(m.Data);
                            _logger.Debug($"Bill inserted , value={m.Data}");
                        }
                    }
                });
            t.ContinueWith(task =>
            {
                if (!source.IsCancellationRequested)
                    _logger.Error(task.Exception, "Money insertion listening ended on an error");
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        private void StopListeningMoneyInsertion()
        {
            // With no listen started yet, this does nothing. Cancelling ends the await foreach
            // inside the background task.
            _tokenMoneyInsertion?.Cancel();
            _logger.Debug("Money listenning Insertion Stopped");
        }
    }
}
