using System.Threading;
using System.Threading.Tasks;

namespace draveza.toolkit.Notifier
{
    /// <summary>
    /// Pairs a bool completion source with a cancellation token; as a record, two entries are equal
    /// when both members are equal.
    /// </summary>
    internal record TaskEntry(TaskCompletionSource<bool> Task, CancellationToken CancellationToken);
}
