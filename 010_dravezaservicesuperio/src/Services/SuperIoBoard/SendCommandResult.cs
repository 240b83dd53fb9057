using System.Collections.Generic;

namespace draveza.service.superio.Services.SuperIoBoard
{
    /// <summary>
    /// Pairs an integer command result with named integer result parameters.
    /// </summary>
    internal record SendCommandResult(int CmdRes, IDictionary<string, int> ParametersRes);
}
