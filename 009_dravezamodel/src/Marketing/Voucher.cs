namespace draveza.model.Marketing
{
    /// <summary>
    /// Holds only a code and an amount. BoVoucher adds an id and a status.
    /// </summary>
    public class Voucher
    {
        public string Code { get; set; }
        public decimal Amount { get; set; }
    }
}
