using System.Collections.Generic;

namespace draveza.model.configuration.receipt
{
    public class ReceiptConfiguration : DravezaConfigurationModelBase
    {
        /// <summary>
        /// This is SettingsType, not the Settings class of ReceiptStaticConfiguration in the same
        /// namespace. ReceiptFormatType is likewise distinct from ReceiptFormat.
        /// </summary>
        public SettingsType Settings { get; set; }
        public PrintersType Printers { get; set; }
    }

    public class SettingsType
    {
        public string ReceiptModelFolderPath { get; set; }
        public string NormalReceiptFileName { get; set; }
        public string CouponReceiptFileName { get; set; }
        public string CouponFileName { get; set; }
        public string EmailReceiptFileName { get; set; }
        public string SmsReceiptFileName { get; set; }
        public string OutputPluginsSchema { get; set; }
        public ReceiptFormatType ReceiptFormat { get; set; }
        public string LogLevel { get; set; }
    }

    public class ReceiptFormatType
    {
        public string SoftenerOptionName { get; set; }
        public string PromotionLineSeparator { get; set; }
        public string OptionLineSeparator { get; set; }
        public string ProductlineSeparator { get; set; }
        public string PrinterPad { get; set; }
    }

    public class PrintersType
    {
        public string PrinterPluginsFileSchema { get; set; }
        /// <summary>
        /// Starts empty, so a configuration without printers enumerates nothing instead of being
        /// null.
        /// </summary>
        public List<Printer> PrinterList { get; set; } = new List<Printer>();
    }

    public class Printer
    {
        public string PrinterId { get; set; }
        public bool RawMod { get; set; }
        public int NbBytesSentThresholdBeforePause { get; set; }
        public bool OnlyASCII { get; set; }
        public int DelayInMsForPause { get; set; }
        public CommandMappingsType CommandMappings { get; set; }
        public int MaxColumn { get; set; }
        public string PrinterFont { get; set; }
        public CodePage CodePage { get; set; }
    }

    public class CommandMappingsType
    {
        /// <summary>
        /// Starts empty, like PrinterList.
        /// </summary>
        public List<CommandMapping> CommandMappingList { get; set; } = new List<CommandMapping>();
    }

    public class CommandMapping
    {
        public string Name { get; set; }
        public string Frame { get; set; }
    }

    public class CodePage
    {
        public string Printer { get; set; }
        public string Computer { get; set; }
    }
}
