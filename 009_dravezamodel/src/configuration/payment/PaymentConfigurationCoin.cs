using System.Collections.Generic;

namespace draveza.model.configuration.payment
{
    public class PaymentConfigurationCoin : DravezaConfigurationModelBase
    {
        public Global Global { get; set; }
        public CoinAcceptor CoinAcceptor { get; set; }
    }

    /// <summary>
    /// Shared by the coin, Velbetro coin and note configurations. The parameterless constructor lets
    /// serializers create it.
    /// </summary>
    public class Global
    {
        public Global() { }
        /// <summary>
        /// All three parameters are int, so swapping minAmount and maxAmount still compiles.
        /// LogFilePath and TicketPath stay null.
        /// </summary>
        public Global(int logLevel, int minAmount, int maxAmount)
        {
            LogLevel = logLevel;
            MinAmount = minAmount;
            MaxAmount = maxAmount;
        }

        public string LogFilePath { get; set; }
        public string TicketPath { get; set; }

        public int LogLevel { get; set; }

        public int MinAmount { get; set; }

        public int MaxAmount { get; set; }
    }

    public class CoinAcceptor
    {
        public CoinAcceptor() { }

        public CoinAcceptor(string portName, uint baudRate, int deviceAddress, List<bool> inhibitChannel, List<uint> channelValue)
        {
            PortName = portName;
            BaudRate = baudRate;
            DeviceAddress = deviceAddress;
            InhibitChannel = inhibitChannel;
            ChannelValue = channelValue;
        }

        public string PortName { get; set; }

        public uint BaudRate { get; set; }

        public int DeviceAddress { get; set; }

        /// <summary>
        /// Both lists start empty. The constructor replaces them with the caller's list objects
        /// directly.
        /// </summary>
        public List<bool> InhibitChannel { get; set; } = new List<bool>();

        public List<uint> ChannelValue { get; set; } = new List<uint>();
    }
}
