using System;

namespace draveza.toolkit.Devices
{
    /// <summary>
    /// A serial port, implemented by <see cref="ConcreteSerialPort"/>.
    /// </summary>
    public interface ISerialPort : IDisposable
    {
    }
}
