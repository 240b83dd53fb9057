using System.Collections.Generic;

namespace draveza.model.configuration.payment
{
    public class PaymentConfigurationNote : DravezaConfigurationModelBase
    {
        public Global Global { get; set; }
        public NoteReader NoteReader { get; set; }
    }

    /// <summary>
    /// Unlike CoinAcceptor, none of these lists is initialised. An instance built with the
    /// parameterless constructor has null CryptKey, InhibitChannel and ChannelValue.
    /// </summary>
    public class NoteReader
    {
        public NoteReader() { }

        public NoteReader(string portName, uint baudRate, int deviceAddress, List<int> cryptKey, List<bool> inhibitChannel, List<uint> channelValue)
        {
            PortName = portName;
            BaudRate = baudRate;
            DeviceAddress = deviceAddress;
            CryptKey = cryptKey;
            InhibitChannel = inhibitChannel;
            ChannelValue = channelValue;
        }

        public string PortName { get; set; }

        public uint BaudRate { get; set; }

        public int DeviceAddress { get; set; }

        public List<int> CryptKey { get; set; }

        public List<bool> InhibitChannel { get; set; }

        public List<uint> ChannelValue { get; set; }
    }
}
