// Stand-in for LowLevelWrapper, the driver of the real super IO relay board (a device that can't
// be had here). It reports no board: every call fails, so 010 starts with its board status Error
// and IsAvailable false. Compiled into 010 (see its project file): it implements 010's interface.
using System;
using draveza.service.superio.Infrastructure.superIoBoard;

namespace draveza.service.superio.Infrastructure.SuperIoBoard
{
    public class LowLevelWrapper : ILowLevelWrapper
    {
        private const int NoBoard = 0;

        public bool PubCloseHandle(IntPtr hObject) => false;
        public IntPtr PubCreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName) => IntPtr.Zero;
        public IntPtr PubOpenEvent(uint dwDesiredAccess, bool bInheritHandle, string lpName) => IntPtr.Zero;
        public int PubRegisterEventName(int nEventType, string sEventName) => NoBoard;
        public int PubSendCommand(byte byCommandCode, ref int param1, IntPtr param2, IntPtr param3, IntPtr param4, IntPtr param5, IntPtr param6) => NoBoard;
        public int PubSendCommand(byte byCommandCode, ref int param1, ref int param2, IntPtr param3, IntPtr param4, IntPtr param5, IntPtr param6) => NoBoard;
        public int PubSendCommand(byte byCommandCode, ref int param1, ref int param2, ref int param3, IntPtr param4, IntPtr param5, IntPtr param6) => NoBoard;
        public int PubSendCommand(byte byCommandCode, ref int param1, ref int param2, ref int param3, ref int param4, IntPtr param5, IntPtr param6) => NoBoard;
        public int PubSendCommand(byte byCommandCode, ref int param1, ref int param2, ref int param3, ref int param4, ref int param5, IntPtr param6) => NoBoard;
        public int PubSendCommand(byte byCommandCode, ref int param1, ref int param2, ref int param3, ref int param4, ref int param5, ref int param6) => NoBoard;
        public int PubSendCommandForMotor(byte byCommandCode, ref int param1, ref int param2, ref int param3, ref int param4, ref int param5) => NoBoard;
        public bool PubSetEvent(IntPtr hEvent) => false;
        public int PubWaitForCompletion(byte byCommandCode, byte byParameter, bool bAsync) => NoBoard;
        public int PubWaitForInit(bool bAsync, ILowLevelWrapper.CBK_RETURNCODE cbk, IntPtr arg) => NoBoard;
        public int PubWaitSwitchSW(IntPtr hExitEvt) => throw new InvalidOperationException("No super IO board");
        public int PubWaitSwitchSWGND(IntPtr hExitEvt) => throw new InvalidOperationException("No super IO board");
    }
}
