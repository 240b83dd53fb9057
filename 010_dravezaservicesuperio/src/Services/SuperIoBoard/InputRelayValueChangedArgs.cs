namespace draveza.service.superio.Services.SuperIoBoard
{
    /// <summary>
    /// Holds both the boolean state and the integer raw value of the named relay input.
    /// </summary>
    public record InputRelayValueChangedArgs(string RelayName, bool NewValue, int RawValue);
}
