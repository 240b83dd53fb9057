using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using draveza.service.superio.Infrastructure.superIoBoard;

namespace draveza.service.superio.Infrastructure.SuperIoBoard
{
    public class FakeLowLevelWrapper : ILowLevelWrapper
    {
        // The value each command last set. The outputs S1 to S4 are wired to the inputs SW1 to SW4:
        // a change of one queues the switch code (2n pressed, 2n-1 released) that PubWaitSwitchSW
        // waits for. Nothing is wired to the SWGND inputs, so PubWaitSwitchSWGND never returns.
        private readonly ConcurrentDictionary<EIOCommand, int> _values = new();
        private readonly BlockingCollection<int> _swChanges = new();
        private readonly BlockingCollection<int> _swGndChanges = new();

        public bool PubCloseHandle(IntPtr hObject)
        {
            return true;
        }

        public IntPtr PubCreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName)
        {
            // Returns a nonzero handle so callers that test for zero see success. No OS event
            // exists behind it, and PubSetEvent and PubCloseHandle simply accept it.
            return new IntPtr(1);
        }

        public IntPtr PubOpenEvent(uint dwDesiredAccess, bool bInheritHandle, string lpName)
        {
            // Zero is the "no such event" result, so opening a named event never finds one.
            return IntPtr.Zero;
        }

        public int PubRegisterEventName(int nEventType, string sEventName)
        {
            return 1;
        }

        public int PubSendCommand(byte byCommandCode, ref int param1, IntPtr param2, IntPtr param3, IntPtr param4, IntPtr param5, IntPtr param6)
        {
            // A status read (the +12V outputs, SW1 to SW4) writes back the value last set on what it
            // reads; any other command keeps param1 as its value and writes back 1. Only the first
            // two overloads write their ref parameters; the others leave them unchanged.
            var command = (EIOCommand)byCommandCode;
            EIOCommand? readOutput = command switch
            {
                >= EIOCommand.eCMD_GetPwr12VCAMStatus and <= EIOCommand.eCMD_GetPwrPWR2Status => command - 3,
                >= EIOCommand.eCMD_GetSW1State and <= EIOCommand.eCMD_GetSW4State => command + (EIOCommand.eCMD_UseOutputS1 - EIOCommand.eCMD_GetSW1State),
                _ => null,
            };
            if (readOutput is EIOCommand output)
            {
                param1 = _values.GetValueOrDefault(output);
                return 1;
            }
            if (command >= EIOCommand.eCMD_UseOutputS1 && command <= EIOCommand.eCMD_UseOutputS4 && _values.GetValueOrDefault(command) != param1)
            {
                _swChanges.Add((command - EIOCommand.eCMD_UseOutputS1 + 1) * 2 - (param1 == 1 ? 0 : 1));
            }
            _values[command] = param1;
            param1 = 1;
            return 1;
        }

        public int PubSendCommand(byte byCommandCode, ref int param1, ref int param2, IntPtr param3, IntPtr param4, IntPtr param5, IntPtr param6)
        {
            param1 = 1;
            param2 = 1;
            return 1;
        }

        public int PubSendCommand(byte byCommandCode, ref int param1, ref int param2, ref int param3, IntPtr param4, IntPtr param5, IntPtr param6)
        {
            return 1;
        }

        public int PubSendCommand(byte byCommandCode, ref int param1, ref int param2, ref int param3, ref int param4, IntPtr param5, IntPtr param6)
        {
            return 1;
        }

        public int PubSendCommand(byte byCommandCode, ref int param1, ref int param2, ref int param3, ref int param4, ref int param5, IntPtr param6)
        {
            return 1;
        }

        public int PubSendCommand(byte byCommandCode, ref int param1, ref int param2, ref int param3, ref int param4, ref int param5, ref int param6)
        {
            return 1;
        }

        public int PubSendCommandForMotor(byte byCommandCode, ref int param1, ref int param2, ref int param3, ref int param4, ref int param5)
        {
            return 1;
        }

        public bool PubSetEvent(IntPtr hEvent)
        {
            return true;
        }

        public int PubWaitForCompletion(byte byCommandCode, byte byParameter, bool bAsync)
        {
            return 1;
        }

        public int PubWaitForInit(bool bAsync, ILowLevelWrapper.CBK_RETURNCODE cbk, IntPtr arg)
        {
            // Returns at once without calling cbk, so any code that waits for that callback gets
            // no notification.
            return 1;
        }

        public int PubWaitSwitchSW(IntPtr hExitEvt)
        {
            return _swChanges.Take();
        }

        public int PubWaitSwitchSWGND(IntPtr hExitEvt)
        {
            return _swGndChanges.Take();
        }
    }
}
