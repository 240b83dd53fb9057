// Stand-in for MARSLib.CashingStatus, the cashing state of the Mars CF330 coin acceptor library
// (not served here). Only the members 010 names; 010 maps them by name, not by value.
namespace MARSLib
{
    public enum CashingStatus
    {
        CashingStatusUnknow,
        CashingStatusDisabled,
        CashingStatusReady,
        CashingStatusWorking,
        CashingStatusDone
    }
}
