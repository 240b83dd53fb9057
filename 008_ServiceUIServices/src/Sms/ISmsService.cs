using System.Threading;
using System.Threading.Tasks;

namespace ServiceUI.Services.Sms
{
    /// <summary>
    /// End-of-cycle SMS, implemented by <see cref="SmsService"/>.
    /// </summary>
    public interface ISmsService
    {
        Task InitializeAsync(CancellationToken token = default);
    }
}
