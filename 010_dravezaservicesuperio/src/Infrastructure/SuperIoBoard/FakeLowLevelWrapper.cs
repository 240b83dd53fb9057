using System;
using draveza.service.superio.Infrastructure.superIoBoard;

namespace draveza.service.superio.Infrastructure.SuperIoBoard
{
    public class FakeLowLevelWrapper : ILowLevelWrapper
    {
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
            // Only the first two overloads write their ref parameters, setting each to 1. The
            // others leave the caller's values unchanged.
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
            return 1;
        }

        public int PubWaitSwitchSWGND(IntPtr hExitEvt)
        {
            return 1;
        }
    }
}
