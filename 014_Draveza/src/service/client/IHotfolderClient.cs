using System.Threading;
using System.Threading.Tasks;

namespace draveza.service.client
{
    /*-----------------------------------------------------------------------------------*/
    /// <summary>
    /// Send email and sms using the Hotfolder service under the hood.
    /// </summary>
    public interface IHotfolderClient : IDravezaServiceClient
    {

        /// <summary>
        /// <see cref="IDravezaServiceClient.IsAvailable"/>
        /// </summary>
        /// <param name="serviceName">Service name to check availability for</param>
        /// <param name="token"></param>
        /// <returns></returns>
        public Task<bool> IsAvailable(string serviceName, CancellationToken token = default);

        /// <summary>
        /// Creates a task to send a request to the Hotfolder service. <b/>
        /// </summary>
        /// <param name="phoneNumber">Destination phone number</param>
        /// <param name="messageToSend">SMS message</param>
        /// <param name="delayMinuteDuration">Duration the message has to be send in case of error</param>
        /// <param name="token">Task cancellation token</param>
        /// <remarks>Uses Hotfolder to transfer the sms request</remarks>
        /// <returns>True if the client succesfully created the request.</returns>
        public Task<bool> SendSms(string phoneNumber, string messageToSend, int delayMinuteDuration, CancellationToken token = default);

        /// <summary>
        /// Creates a task to send a request to the Hotfolder service to send email.<br />
        /// The Hotfolder will automaticly create the email according to the mail file specification. <br />
        /// Invoice attachment are optionnal
        /// </summary>
        /// <param name="address">Email address</param>
        /// <param name="subject">Subject</param>
        /// <param name="message">Message to send</param>
        /// <param name="isHtml">Depending on this the Html utf-8 format is used. Otherwise the plain text ut-f format is used</param>
        /// <param name="attachments">pathes of the files to attach</param>
        /// <param name="token">Task cancellation token</param>
        /// <returns>True if the client succesfully created the request.</returns>
        public Task<bool> SendEmail(string address, string subject, string message, bool isHtml = false, string[] attachments = null, CancellationToken token = default);

    }
    /*-----------------------------------------------------------------------------------*/
}
