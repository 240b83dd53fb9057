namespace draveza.toolkit.configuration
{
    /// <summary>
    /// The accepted coins, bills and token, read from configurationMoney.json.
    /// </summary>
    public interface IPaymentConfiguration
    {
        string ConfFilePath { get; set; }
        AcceptedMoney GetMoneyConfiguration();
    }
}
