namespace draveza.service.superio.debugApp.commands
{
    /// <summary>
    /// Verbs of the main menu: loaded at start and by menu.
    /// </summary>
    public interface IMainCommand
    {
    }

    /// <summary>
    /// Verbs of the superIo menu (the relay board).
    /// </summary>
    public interface ISuperIoServiceCommand
    {
    }
}

namespace draveza.service.superio.debugApp.Commands
{
    /// <summary>
    /// Verbs of the payment menu (the payment devices).
    /// </summary>
    public interface ISuperIoMarsCommand
    {
    }
}
