using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using draveza.service.superio.Services.SuperIoBoard;
using draveza.toolkit.Notifier;
using Draveza.Protos.CustomTypes;
using Draveza.Services;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace draveza.service.superio.ApiEntries
{
    /// <summary>
    /// Exposes the I/O board wrapper over gRPC. It converts between protocol enums and board
    /// commands, and queues the wrapper's input-change events for the ListenInputChanged stream.
    /// </summary>
    public class SuperIoGrpcService : ServiceSuperIo.ServiceSuperIoBase, IDisposable
    {
        private readonly IIOBoardWrapper _iOBoardWrapper;
        private readonly ILogger<SuperIoGrpcService> _logger;
        private bool disposedValue;
        /// <summary>
        /// Signalled once per queued change. It wakes the waiting stream loop so the loop never has
        /// to poll the queue.
        /// </summary>
        private readonly AsyncAutoResetEvent _listenLock = new AsyncAutoResetEvent();
        /// <summary>
        /// Filled by the board event handler and drained by the stream loop, which can run on
        /// different threads; hence a concurrent queue.
        /// </summary>
        private readonly ConcurrentQueue<InputRelayValueChangedArgs> _relayChanges = new ConcurrentQueue<InputRelayValueChangedArgs>();

        #region Ctors
        public SuperIoGrpcService(IIOBoardWrapper iOBoardWrapper, ILogger<SuperIoGrpcService> logger)
        {
            _iOBoardWrapper = iOBoardWrapper;
            _logger = logger;
            // Subscribing here means changes are queued from construction on, not from the first
            // ListenInputChanged call. Dispose removes the handler so the wrapper stops holding
            // this instance.
            _iOBoardWrapper.InputRelayValueChanged += IOBoardWrapper_InputRelayValueChanged;
        }
        #endregion Ctors

        #region Methods

        #region Private event methods
        /// <summary>
        /// Runs on whatever thread the wrapper raises the event on. Changes queue up even while no
        /// client is listening, and the next listener receives them.
        /// </summary>
        private void IOBoardWrapper_InputRelayValueChanged(object sender, InputRelayValueChangedArgs e)
        {
            // Enqueue before Set, so a loop woken by the signal can already find the change in the
            // queue.
            _relayChanges.Enqueue(e);
            _listenLock.Set();
        }
        #endregion Private evnet methods

        #region gRpcMethods
        /// <summary>
        /// The reply echoes the requested id instead of converting the board answer back, so any
        /// input id accepted by ConvertProtoInputRelay can be queried. That includes ids that
        /// ConvertToProtoInputRelay could not name.
        /// </summary>
        public override async Task<InputRelayValueMessage> GetInputRelayValue(InputRelayIdMessage request, ServerCallContext context)
        {
            var resp = await _iOBoardWrapper.GetInputRelayValueAsync(ConvertProtoInputRelay(request.InputRelayId), context.CancellationToken);
            return new InputRelayValueMessage() { InputRelayId = request.InputRelayId, Value = resp.NewValue, RawValue = resp.RawValue };
        }

        /// <summary>
        /// The increment value is passed through as given. No range check is made here.
        /// </summary>
        public override async Task<Empty> IncrementCashCounter(IntMessage request, ServerCallContext context)
        {
            await _iOBoardWrapper.IncrementCashCounterAsync(request.Data, context.CancellationToken);
            return new Empty();
        }

        /// <summary>
        /// Always answers true without touching the board. It only shows that the service responds;
        /// IsAvailable is the call that asks the board.
        /// </summary>
        public override Task<BoolMessage> IsAlive(Empty request, ServerCallContext context)
        {
            return Task.FromResult(new BoolMessage() {Data = true });
        }

        /// <summary>
        /// Unlike IsAlive, this asks the board wrapper and honours the call's cancellation token.
        /// </summary>
        public override async Task<BoolMessage> IsAvailable(Empty request, ServerCallContext context)
        {
            return new BoolMessage() { Data = await _iOBoardWrapper.IsIOBoardAvailableAsync(context.CancellationToken) };
        }

        /// <summary>
        /// Streams input changes until the client cancels. Each wake-up drains the shared queue,
        /// and each change is dequeued once, so when several loops listen on the same instance,
        /// each change goes to only one of them.
        /// </summary>
        public override async Task ListenInputChanged(Empty request, IServerStreamWriter<InputRelayValueMessage> responseStream, ServerCallContext context)
        {
            try
            {
                while (!context.CancellationToken.IsCancellationRequested)
                {
                    // Cancellation by the client surfaces here or in WriteAsync as a
                    // TaskCanceledException, which ends the loop through the catch below.
                    await _listenLock.WaitAsync(context.CancellationToken);
                    // Several signals can merge into one wake-up, so every queued change is taken.
                    // A null entry is skipped; once the queue is empty the loop goes back to waiting.
                    while (_relayChanges.TryDequeue(out var changed))
                    {
                        if (changed == null)
                            continue;
                        // Only the SW and SWGND names convert. Any other relay name throws here,
                        // and since only TaskCanceledException is caught, the stream call then
                        // ends with an error.
                        await responseStream.WriteAsync(new InputRelayValueMessage() { InputRelayId = ConvertToProtoInputRelay(changed.RelayName), Value = changed.NewValue, RawValue = changed.RawValue }, context.CancellationToken);
                    }
                }
            }
            catch(TaskCanceledException ex)
            {
                // A cancelled stream is the normal way a listener ends, so it is logged at trace
                // level and the call completes without an error.
                _logger.LogTrace(ex, "ListenServiceStatusChanged canceled");
            }
        }

        /// <summary>
        /// Pulse count, pulse width and separation go to the wrapper unchanged. Going by the field
        /// names, width and separation are in milliseconds, so 3 pulses of 100 ms with 50 ms gaps
        /// would take about 400 ms.
        /// </summary>
        public override async Task<Empty> PulseRelay(PulseRelayMessage request, ServerCallContext context)
        {
            await _iOBoardWrapper.PulseRelay(ConvertProtoOutputRelay(request.OutputRelayId), request.NbPulses, request.PulsesWidthMs, request.PulsesSeparationhMs, context.CancellationToken);
            return new Empty();
        }

        public override async Task<Empty> SetOutputRelayValue(OutputRelayValueMessage request, ServerCallContext context)
        {
            // The value is applied as given to the converted board command.
            await _iOBoardWrapper.SetOutputRelayValueAsync(ConvertProtoOutputRelay(request.OutputRelayId), request.Value, context.CancellationToken);
            return new Empty();
        }
        #endregion gRpcMethods

        #region Conversion
        /// <summary>
        /// Maps a client-facing input id to the board command that reads it. Pwr1 and Pwr2 read the
        /// status of the outputs that ConvertProtoOutputRelay switches for Power1 and Power2.
        /// </summary>
        private static draveza.service.superio.Infrastructure.superIoBoard.EIOCommand ConvertProtoInputRelay(ProtoEInputRelay relay)
        {
            switch (relay)
            {
                case ProtoEInputRelay.Pwr1:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_GetPwrPWR1Status;
                case ProtoEInputRelay.Pwr2:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_GetPwrPWR2Status;
                case ProtoEInputRelay.RStat:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_GetStackerStatus;
                case ProtoEInputRelay.RCash:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_GetCashValue;
                case ProtoEInputRelay.Global:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_GetGlobalStatus;
                case ProtoEInputRelay.DoorS:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_GetDoorSwitchStatus;
                case ProtoEInputRelay.ECloseS:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_GetECShutterStatus;
                case ProtoEInputRelay.PWDfalt:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_GetPowerLineDfltStatus;
                case ProtoEInputRelay.ConsIn:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_GetConsoleInputStatus;
                case ProtoEInputRelay.PresS:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_GetPresenceSensorStatus;
                case ProtoEInputRelay.CameraP:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_GetCameraPositionStatus;
                case ProtoEInputRelay.TopDoor:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_GetTopDoorStatus;
                case ProtoEInputRelay.BottomLeft:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_GetBottomLeftDoorStatus;
                case ProtoEInputRelay.BottomRight:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_GetBottomRightDoorStatus;
                case ProtoEInputRelay.P12VCAM:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_GetPwr12VCAMStatus;
                case ProtoEInputRelay.SW1:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_GetSW1State;
                case ProtoEInputRelay.SW2:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_GetSW2State;
                case ProtoEInputRelay.SW3:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_GetSW3State;
                case ProtoEInputRelay.SW4:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_GetSW4State;
                case ProtoEInputRelay.Sw1Gnd:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_GetSWGND1State;
                case ProtoEInputRelay.Sw2Gnd:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_GetSWGND2State;
                case ProtoEInputRelay.Sw3Gnd:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_GetSWGND3State;
                case ProtoEInputRelay.Sw4Gnd:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_GetSWGND4State;
                case ProtoEInputRelay.Sw5Gnd:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_GetSWGND5State;
                case ProtoEInputRelay.Sw6Gnd:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_GetSWGND6State;
                case ProtoEInputRelay.Sw7Gnd:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_GetSWGND7State;
                case ProtoEInputRelay.Sw8Gnd:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_GetSWGND8State;
                case ProtoEInputRelay.Sw9Gnd:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_GetSWGND9State;
                default:
                    // Any input id missing from this switch throws. The exception is not an
                    // RpcException, so gRPC reports it to the client as an Unknown status.
                    throw new NotImplementedException($"Unsupported input relay {relay}");
            }
        }

        /// <summary>
        /// Case-sensitive exact match on the relay name carried by the change event. For example,
        /// "sw1" or "SW10GND" falls to the default case and throws.
        /// </summary>
        private static ProtoEInputRelay ConvertToProtoInputRelay(string relay)
        {
            switch (relay)
            {
                case "SW1":
                    return ProtoEInputRelay.SW1;
                case "SW2":
                    return ProtoEInputRelay.SW2;
                case "SW3":
                    return ProtoEInputRelay.SW3;
                case "SW4":
                    return ProtoEInputRelay.SW4;
                case "SW1GND":
                    return ProtoEInputRelay.Sw1Gnd;
                case "SW2GND":
                    return ProtoEInputRelay.Sw2Gnd;
                case "SW3GND":
                    return ProtoEInputRelay.Sw3Gnd;
                case "SW4GND":
                    return ProtoEInputRelay.Sw4Gnd;
                case "SW5GND":
                    return ProtoEInputRelay.Sw5Gnd;
                case "SW6GND":
                    return ProtoEInputRelay.Sw6Gnd;
                case "SW7GND":
                    return ProtoEInputRelay.Sw7Gnd;
                case "SW8GND":
                    return ProtoEInputRelay.Sw8Gnd;
                case "SW9GND":
                    return ProtoEInputRelay.Sw9Gnd;
                default:
                    throw new NotImplementedException($"Unsupported input relay {relay}");
            }
        }

        /// <summary>
        /// Maps a client-facing output id to the board command used by both SetOutputRelayValue and
        /// PulseRelay. An id with no case here makes the call fail with NotImplementedException.
        /// </summary>
        private static draveza.service.superio.Infrastructure.superIoBoard.EIOCommand ConvertProtoOutputRelay(ProtoEOutputRelay relay)
        {
            switch (relay)
            {
                case ProtoEOutputRelay.OpenConsomationShutter:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_OpenShutter;
                case ProtoEOutputRelay.CloseConsomationShutter:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_CloseShutter;
                case ProtoEOutputRelay.PhotoCR:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_PulsePhotoCounter;
                case ProtoEOutputRelay.MoneyCR:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_PulseMoneyCounter;
                case ProtoEOutputRelay.CoinCR:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_PulseCdCounter;
                case ProtoEOutputRelay.CoinValidatorEnabled:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_EnableCoinValidator;
                case ProtoEOutputRelay.CoinValidatorDisabled:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_DisableCoinValidator;
                case ProtoEOutputRelay.ConnectDevice:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_ConnectDevice;
                case ProtoEOutputRelay.DisconnectDevice:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_DisconnectDevice;
                case ProtoEOutputRelay.PullStacker:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_PullStacker;
                case ProtoEOutputRelay.EnableWatchdog:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_EnableWatchdog;
                case ProtoEOutputRelay.DisableWatchdog:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_DisableWatchdog;
                case ProtoEOutputRelay.RefreshWatchdog:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_RefreshWatchdog;
                case ProtoEOutputRelay.SendMbdCommand:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_SendMBDCommand;
                case ProtoEOutputRelay.UseMotor:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_UseMotor;
                case ProtoEOutputRelay.SwitchCamera:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_SwitchCamera;
                case ProtoEOutputRelay.SwitchFlashCapacitor:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_SwitchFlashCapacitor;
                case ProtoEOutputRelay.SwitchWBackLight:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_SwitchWhiteBackLight;
                case ProtoEOutputRelay.SwitchBlueLight:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_SwitchBlueLight;
                case ProtoEOutputRelay.SwitchHalogen:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_SwitchHalogen;
                case ProtoEOutputRelay.SwitchMonitor:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_SwitchMonitor;
                case ProtoEOutputRelay.SwitchCameraLed:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_SwitchCameraLED;
                case ProtoEOutputRelay.MoveCamera:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_MoveCamera;
                case ProtoEOutputRelay.SwitchDependentLights:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_SwitchDependentLights;
                case ProtoEOutputRelay.SwitchGreenIndicator:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_SwitchGreenIndicator;
                case ProtoEOutputRelay.SwitchRedIndicator:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_SwitchRedIndicator;
                case ProtoEOutputRelay.SwitchDocReaderLed:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_SwitchDocReaderLED;
                case ProtoEOutputRelay.SwitchSignpadLed:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_SwitchSignPadLED;
                case ProtoEOutputRelay.SwitchFingerPrintScannerLed:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_SwitchFPScannerLED;
                case ProtoEOutputRelay.SwitchAllUSBHub:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_SwitchAllUSBHubs;
                case ProtoEOutputRelay.SwitchTopLight:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_SwitchTopLight;
                case ProtoEOutputRelay.SwitchUsbLed:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_SwitchUSBLed;
                case ProtoEOutputRelay.Power12VCam:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_UsePwr12VCAM;
                case ProtoEOutputRelay.Power1:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_UsePwrPWR1;
                case ProtoEOutputRelay.Power2:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_UsePwrPWR2;
                case ProtoEOutputRelay.OutputS1:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_UseOutputS1;
                case ProtoEOutputRelay.OutputS2:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_UseOutputS2;
                case ProtoEOutputRelay.OutputS3:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_UseOutputS3;
                case ProtoEOutputRelay.OutputS4:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_UseOutputS4;
                case ProtoEOutputRelay.OutputD5:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_UseOutputD5;
                case ProtoEOutputRelay.OutputD6:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_UseOutputD6;
                case ProtoEOutputRelay.OutputD7:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_UseOutputD7;
                case ProtoEOutputRelay.OutputD8:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_UseOutputD8;
                case ProtoEOutputRelay.OutputExt1:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_UseOutputExtLed1;
                case ProtoEOutputRelay.OutputExt2:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_UseOutputExtLed2;
                case ProtoEOutputRelay.SetRStat1:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_SetRStat1;
                case ProtoEOutputRelay.SetRStat2:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_SetRStat2;
                case ProtoEOutputRelay.SetRStat3:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_SetRStat3;
                case ProtoEOutputRelay.SetExt1:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_SetExt1;
                case ProtoEOutputRelay.SetExt2:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_SetExt2;
                case ProtoEOutputRelay.SetExt3:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_SetExt3;
                case ProtoEOutputRelay.SetRStatPollingPeriodTime:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_SetStatusPollingPeriodTime;
                case ProtoEOutputRelay.SetRStatPeriodTime:
                    return draveza.service.superio.Infrastructure.superIoBoard.EIOCommand.eCMD_SetCmdSendingPeriodTime;
                default:
                    throw new NotImplementedException($"Unsupported output relay {relay}");
            }
        }
        #endregion Conversion

        #region Dispose
        /// <summary>
        /// Runs the unsubscription only once; later calls do nothing because of disposedValue.
        /// There is no finalizer, so the disposing false path has nothing to release.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _iOBoardWrapper.InputRelayValueChanged -= IOBoardWrapper_InputRelayValueChanged;
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Standard dispose pattern entry point. It removes the event handler so the board wrapper
        /// stops feeding this instance's queue.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion Dispose

        #endregion Methods
    }
}
