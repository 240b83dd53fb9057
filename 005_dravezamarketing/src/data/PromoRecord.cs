using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace draveza.marketing.data
{
    /// <summary>
    /// Maps the root &lt;Promotion&gt; element.
    /// </summary>
    [XmlRoot(ElementName = "Promotion")]
    public class PromoRecord
    {
        [XmlElement(ElementName = "EncodingVersion")]
        public int EncodingVersion { get; set; }
        [XmlElement(ElementName = "StartDate")]
        public DateTime StartDate { get; set; }
        [XmlElement(ElementName = "EndDate")]
        public DateTime EndDate { get; set; }

        [XmlElement(ElementName = "VoucherCode")]
        public string VoucherCode { get; set; }

        [XmlElement(ElementName = "MachineType")]
        public string MachineType { get; set; }

        [XmlElement(ElementName = "MachineModel")]
        public string MachineModel { get; set; }
        
        [XmlElement(ElementName = "MachineName")]
        public string MachineName { get; set; }
        [XmlElement(ElementName = "PromotionType")]
        public string PromotionType { get; set; }

        /// <summary>
        /// The &lt;Discount&gt; element wraps repeated &lt;Discount&gt; children.
        /// </summary>
        [XmlElement(ElementName = "Discount")]
        public DiscountList DiscountList { get; set; }
    }

    public class DiscountList
    {
        [XmlElement(ElementName = "Discount")]
        public List<DiscountRecord> DiscountItem { get; set; }
    }

    public class DiscountRecord
    {
        /// <summary>
        /// The element text is parsed as a decimal. Text that does not parse makes the whole file
        /// unreadable.
        /// </summary>
        [XmlText]
        public decimal Discount { get; set; }

        [XmlAttribute("type")]
        public string DiscountItemType { get; set; }
        /// <summary>
        /// Must match an EDiscountType name. A missing attribute leaves Undefined.
        /// </summary>
        [XmlAttribute("discountType")]
        public EDiscountType DiscountType { get; set; }
    }
}
