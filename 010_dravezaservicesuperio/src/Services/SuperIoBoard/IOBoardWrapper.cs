using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Draveza.Protos.CustomTypes;
using draveza.service.superio.Infrastructure.Exceptions;
using draveza.service.superio.Infrastructure.superIoBoard;
using Microsoft.Extensions.Logging;

namespace draveza.service.superio.Services.SuperIoBoard
{
    /// <summary>
    /// Drives the board through the low-level wrapper. Every board call goes through Task.Run so it
    /// runs on the thread pool. A token only stops a call that has not started yet.
    /// </summary>
    public class IOBoardWrapper : DravezaServiceCore, IIOBoardWrapper
    {
        /// <summary>
        /// Also used as the back-off delay in milliseconds after each failed switch wait.
        /// </summary>
        private const int MAX_NB_CONSECUTIVE_FAILED_WAIT = 100;
        
        private static int _;
        
        private CancellationTokenSource? _listenersToken;
        private bool disposedValue;
        private readonly ILogger<IOBoardWrapper> _logger;
        private readonly ILowLevelWrapper _lowLevelWrapper;

        public event EventHandler<InputRelayValueChangedArgs>? InputRelayValueChanged;

        public IOBoardWrapper(ILogger<IOBoardWrapper> logger, ILowLevelWrapper lowLevelWrapper)
        {
            _logger = logger;
            _lowLevelWrapper = lowLevelWrapper;
        }

        /// <summary>
        /// The board counts as started if the init call returns 1 or a later status query succeeds.
        /// It throws only when both fail. Switch listening starts only after that.
        /// </summary>
        public async Task InitializeAsync(CancellationToken token = default)
        {
            ServiceStatus = EServiceStatus.Starting;
            int iResult = await Task.Run(() => _lowLevelWrapper.PubWaitForInit(false, DiscardCallBack, IntPtr.Zero), token);

            if(iResult != 1 && !await IsIOBoardAvailableAsync(token))
            {
                ServiceStatus = EServiceStatus.Error;
                throw new SuperIoBoardException("Cannot initialize IOBoardWrapper");
            }

            StartListeningChanges();
            ServiceStatus = EServiceStatus.Ok;
        }

        public async Task<bool> IsIOBoardAvailableAsync(CancellationToken token = default)
        {
            int iRes = await SendCommandAsync(EIOCommand.eCMD_GetGlobalStatus, token);
            _logger.LogDebug("GetGlobalStatus result : {Result}", iRes);
            // Only result codes 1 and 18 count as available.
            return iRes is 1 or 18;
        }

        public async Task IncrementCashCounterAsync(int nbIncrement, CancellationToken token = default)
        {
            const EIOCommand command = EIOCommand.eCMD_PulseMoneyCounter;
            SendCommandResult res = await SendCommandAsync(command, nbIncrement, token);
            _logger.LogDebug("IncrementCashCounterAsync {Command} -> {Result}", command, JsonSerializer.Serialize(res));

            // The board's reply comes back in the by-ref parameter. A missing reply or any value
            // other than 1 is treated as a failed pulse.
            if (!res.ParametersRes.Any())
            {
                throw new SuperIoBoardCommandException(command, res);
            }
            int iRes = res.ParametersRes.First().Value;

            if (iRes != 1)
            {
                throw new SuperIoBoardCommandException(command, res);
            }
        }

        public async Task SetOutputRelayValueAsync(EIOCommand relay, bool newValue, CancellationToken token = default)
        {
            EIOCommand command = relay;
            int newValueInt = newValue ? 1 : 0;
            // The result is only logged. This method never throws for a board-side failure.
            SendCommandResult res = await SendCommandAsync(command, newValueInt, token);
            _logger.LogDebug("SetOutputRelayValueAsync {Command} {Value} -> {Result}", command, newValueInt, JsonSerializer.Serialize(res));
        }
        public async Task<InputRelayValueChangedArgs> GetInputRelayValueAsync(EIOCommand relay, CancellationToken token = default)
        {
            EIOCommand command = relay;
            // Sends 0 and reads the value the board writes back. 1 means on.
            SendCommandResult res = await SendCommandAsync(command, 0, token);
            if (!res.ParametersRes.Any())
            {
                throw new SuperIoBoardCommandException(command, res);
            }
            int iRes = res.ParametersRes.First().Value;
            
            _logger.LogDebug("GetInputRelayValueAsync {Command} -> {Result}", command, JsonSerializer.Serialize(res));
            return new InputRelayValueChangedArgs(command.ToString(),iRes == 1, iRes);
        }

        public async Task PulseRelay(EIOCommand relay, int nbPulses, int pulsesWidthMs, int pulsesSeparationMs, CancellationToken token = default)
        {
            _logger.LogDebug("Executing : PulseRelay {Command}; nbPulses : {NbPulses}; pulsesWidthMs : {pulsesWidthMs}; pulsesSeparationMs : {pulsesSeparationMs}", relay, nbPulses, pulsesWidthMs, pulsesSeparationMs);
            // Each pulse is on for the width, then off for the separation, so the time adds up.
            // Example: 3 pulses of 100 ms with 200 ms gaps take about 900 ms.
            for (int i = 0; i < nbPulses; i++)
            {
                await SetOutputRelayValueAsync(relay, true, token);
                await Task.Delay(pulsesWidthMs, token);
                await SetOutputRelayValueAsync(relay, false, token);
                await Task.Delay(pulsesSeparationMs, token);
            }
        }
        
        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    ServiceStatus = EServiceStatus.Stopping;
                    // Cancelling makes both listener loops exit. Each loop then sets and closes
                    // its own event handle.
                    _listenersToken?.Cancel();
                    _listenersToken?.Dispose();
                    ServiceStatus = EServiceStatus.Stopped;
                }
                _listenersToken = null;
                disposedValue = true;
            }
            
            base.Dispose(disposing);
        }

        private async Task<int> SendCommandAsync(EIOCommand command, CancellationToken token)
        {
            // The static field is never assigned, so it is always 0 here.
            SendCommandResult res = await SendCommandAsync(command, _, token);
            return res.CmdRes;
        }

        private Task<SendCommandResult> SendCommandAsync(EIOCommand command, int param1, CancellationToken token)
        {
            return Task.Run(() =>
            {
                // The ref argument needs a local variable. The value the board writes back is
                // returned under the key "param1".
                int localParam1 = param1;
                int result = _lowLevelWrapper.PubSendCommand((byte)command, ref localParam1, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
                return new SendCommandResult(result, new Dictionary<string, int>()
                {
                    { nameof(param1), localParam1 }
                });
            }, token);
        }

        private static void DiscardCallBack(int n, IntPtr arg)
        {
            
        }

        private void StartListeningChanges()
        {
            _listenersToken = new CancellationTokenSource();
            // Not awaited. Each loop catches its own exceptions, so nothing escapes the returned
            // task.
            ListenSwChangesAsync(false, _listenersToken.Token);
            ListenSwChangesAsync(true, _listenersToken.Token);
        }

        private async Task ListenSwChangesAsync(bool isGndSwitches, CancellationToken token)
        {
            try
            {
                IntPtr eventId = await Task.Run(() => _lowLevelWrapper.PubCreateEvent(IntPtr.Zero, false, false, null));

                if (eventId == IntPtr.Zero)
                {
                    _logger.LogCritical("Error when creating Sw changes event");
                    return;
                }
                
                int nbConsecutiveFails = 0;
                bool stopListening = false;
                // One loop for the SW switches and one for the SWGND switches, each with its own
                // event handle.
                while (!token.IsCancellationRequested && !stopListening)
                {
                    try
                    {
                        int relay = await Task.Run(() => isGndSwitches ? _lowLevelWrapper.PubWaitSwitchSWGND(eventId) : _lowLevelWrapper.PubWaitSwitchSW(eventId), token);
                        

                        InputRelayValueChangedArgs e = ConvertSwChangeCodeToEventArgs(relay, isGndSwitches);
                        // The counter is reset before subscribers run. An exception thrown by a
                        // subscriber lands in the catch and counts as a failed wait.
                        nbConsecutiveFails = 0;
                        InputRelayValueChanged?.Invoke(this, e);
                    }
                    catch (Exception e)
                    {
                        _logger.LogError(e, "Error while waiting for switch change. Nb of consecutive error : {Nb}/{Max}", nbConsecutiveFails, MAX_NB_CONSECUTIVE_FAILED_WAIT);
                        // The check runs after the increment, so listening stops on the 101st
                        // consecutive failure.
                        if (++nbConsecutiveFails > MAX_NB_CONSECUTIVE_FAILED_WAIT)
                        {
                            stopListening = true;
                            _logger.LogCritical("Maximum number of consecutive error reached. Stopping switch change listening");
                        }
                        try
                        {
                            // When cancelled, the delay exception is caught here and the loop
                            // condition then ends the loop.
                            await Task.Delay(MAX_NB_CONSECUTIVE_FAILED_WAIT, token);
                        }
                        catch (TaskCanceledException ce)
                        {
                            _logger.LogDebug(ce,"Listening for sw change canceled. Is Gnd ? {IsGnd}", isGndSwitches);
                        }
                    }
                }
                bool res = await Task.Run(() => _lowLevelWrapper.PubSetEvent(eventId));
                if (!res)
                    _logger.LogCritical("Cannot set event {EventId}", eventId);
                
                bool res2 = await Task.Run(() => _lowLevelWrapper.PubCloseHandle(eventId));
                if (!res2)
                    _logger.LogCritical("Cannot close handle for event {EventId}", eventId);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error while listening for sw change. Is Gnd ? {IsGnd}", isGndSwitches);
            }
        }

        private static InputRelayValueChangedArgs ConvertSwChangeCodeToEventArgs(int switchChangeCode, bool isGndSwitch)
        {
            // Even codes are presses and odd codes are releases. Each relay uses two codes.
            // Example: 3 is SW2 released, 4 is SW2 pressed. With the GND loop, 4 gives "SW2GND".
            bool isPressed = switchChangeCode % 2 == 0;
            int relayNo = (switchChangeCode + 1) / 2;

            string name = GetSwId(relayNo, isGndSwitch);

            return new InputRelayValueChangedArgs(name, isPressed, switchChangeCode);
        }

        private static string GetSwId(int relayId, bool isGndSwitch) => $"SW{relayId}{(isGndSwitch?"GND":"")}";
    }
}
