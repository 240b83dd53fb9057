namespace draveza.service.superio.Configuration
{
    public class IoBoardConfiguration
    {
        /// <summary>
        /// Initialized so nested access works when the section omits PowerLineDefault.
        /// </summary>
        public PowerLineDefault PowerLineDefault { get; set; } = new PowerLineDefault();
        public bool PresenceSensor { get; set; }
        public int UsbBluetoothPort { get; set; }
        public int UsbCustomerKeyPort { get; set; }
    }

    

}
