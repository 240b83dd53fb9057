using System;

namespace draveza.toolkit.Devices.Gpio
{
    /// <summary>
    /// A GPIO controller, implemented by <see cref="ConcreteGpioController"/>.
    /// </summary>
    public interface IGpioController : IDisposable
    {
    }
}
