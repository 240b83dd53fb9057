namespace draveza.service.client.ui
{
    /// <summary>
    /// Client of the UI service, which only answers whether it is alive and available.
    /// </summary>
    public interface IUIClient : IDravezaServiceClient
    {
    }
}
