namespace ServiceUI.Models.Order
{
    /// <summary>
    /// PhoneCode is stored apart from the number, as in SmsOrder.
    /// </summary>
    public class CountryModel
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string PhoneCode { get; set; }
        public string Flags { get; set; }
    }
}
