using System.Collections.Generic;

namespace draveza.model.configuration.payment
{
    public class PaymentConfigurationCoinVelbetro : DravezaConfigurationModelBase
    {
        public Global Global { get; set; }
        public CoinAcceptorVelbetro CoinAcceptor { get; set; }
    }

    /// <summary>
    /// Unlike CoinAcceptor, this has no port, baud rate or inhibit list, only PrimaryBoard and
    /// ChannelValue.
    /// </summary>
    public class CoinAcceptorVelbetro
    {
        public CoinAcceptorVelbetro() { }

        public CoinAcceptorVelbetro(string primaryBoard, List<uint> channelValue)
        {
            PrimaryBoard = primaryBoard;
            ChannelValue = channelValue;
        }

        public string PrimaryBoard { get; set; }

        public List<uint> ChannelValue { get; set; } = new List<uint>();
    }
}
