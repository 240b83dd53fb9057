using System;
using System.ComponentModel;
using System.IO.Ports;

namespace draveza.toolkit.Devices
{
    /// <summary>
    /// Every member forwards to SerialPortImpl. The only state of its own is the dispose flag.
    /// </summary>
    public class ConcreteSerialPort : ISerialPort
    {
        public bool CDHolding => SerialPortImpl.CDHolding;
        public string PortName {
            get => SerialPortImpl.PortName;
            set => SerialPortImpl.PortName=value; 
        }
        public bool IsOpen => SerialPortImpl.IsOpen;
        public int BytesToRead => SerialPortImpl.BytesToRead;
        public int BaudRate { 
            get => SerialPortImpl.BaudRate;
            set => SerialPortImpl.BaudRate = value;
        }
        public Parity Parity { 
            get => SerialPortImpl.Parity;
            set => SerialPortImpl.Parity = value;
        }
        public StopBits StopBits { 
            get => SerialPortImpl.StopBits;
            set => SerialPortImpl.StopBits = value;
        }
        public int DataBits { 
            get => SerialPortImpl.DataBits;
            set => SerialPortImpl.DataBits = value;
        }
        public bool RtsEnable { 
            get => SerialPortImpl.RtsEnable;
            set => SerialPortImpl.RtsEnable= value;
        }
        public bool DtrEnable { 
            get => SerialPortImpl.DtrEnable;
            set => SerialPortImpl.DtrEnable= value;
        }
        public int ReadBufferSize { 
            get => SerialPortImpl.ReadBufferSize;
            set => SerialPortImpl.ReadBufferSize= value;
        }
        public int WriteBufferSize { 
            get => SerialPortImpl.WriteBufferSize;
            set => SerialPortImpl.WriteBufferSize= value;
        }
        public int ReadTimeout { 
            get => SerialPortImpl.ReadTimeout;
            set => SerialPortImpl.ReadTimeout = value;
        }
        public int WriteTimeout { 
            get => SerialPortImpl.WriteTimeout;
            set => SerialPortImpl.WriteTimeout= value;
        }
        public Handshake Handshake { 
            get => SerialPortImpl.Handshake;
            set => SerialPortImpl.Handshake= value;
        }

        /// <summary>
        /// Handlers attach to the port held at subscription time. After SerialPortImpl is replaced
        /// they stay on the old port, and a later remove targets the new one.
        /// </summary>
        public event SerialDataReceivedEventHandler DataReceived
        {
            add => SerialPortImpl.DataReceived += value;
            remove => SerialPortImpl.DataReceived -= value;
        }
        /// <summary>
        /// Replacing this does not close or dispose the previous port, and Dispose only reaches the
        /// port held at that moment.
        /// </summary>
        public SerialPort SerialPortImpl { get; set; }

        public ConcreteSerialPort()
        {
            SerialPortImpl = new SerialPort();
        }
        
        public ConcreteSerialPort(IContainer container)
        {
            SerialPortImpl = new SerialPort(container);
        }
        
        public ConcreteSerialPort(string portName)
        {
            SerialPortImpl = new SerialPort(portName);
        }
        
        public ConcreteSerialPort(string portName, int baudRate)
        {
            SerialPortImpl = new SerialPort(portName, baudRate);
        }
        
        public ConcreteSerialPort(string portName, int baudRate, Parity parity)
        {
            SerialPortImpl = new SerialPort(portName, baudRate, parity);
        }
        
        public ConcreteSerialPort(string portName, int baudRate, Parity parity, int dataBits)
        {
            SerialPortImpl = new SerialPort(portName, baudRate, parity, dataBits);
        }
        
        public ConcreteSerialPort(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            SerialPortImpl = new SerialPort(portName, baudRate, parity, dataBits, stopBits);
        }

        /// <summary>
        /// Blocks until a byte arrives and throws TimeoutException once ReadTimeout elapses.
        /// </summary>
        public int ReadByte()
        {
            return SerialPortImpl.ReadByte();
        }

        public void Open()
        {
            SerialPortImpl.Open();
        }

        public void Close()
        {
            SerialPortImpl.Close();
        }

        /// <summary>
        /// Returns the number of bytes actually read, which can be fewer than count.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            return SerialPortImpl.Read(buffer, offset, count);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            SerialPortImpl.Write(buffer, offset, count);
        }
        #region IDisposable Support
        private bool disposedValue = false; // Pour détecter les appels redondants

        /// <summary>
        /// The flag turns repeated Dispose calls into no-ops. The port is released only when
        /// disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    SerialPortImpl.Dispose();
                }

                disposedValue = true;
            }
        }

        // Ce code est ajouté pour implémenter correctement le modèle supprimable.
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
