using System;
using System.Collections.Generic;
using System.IO;
using draveza.marketing;
using draveza.marketing.data;
using draveza.marketing.parser;
using draveza.toolkit;
using Xunit;

namespace draveza.tests
{
    public class MarketingTests
    {
        private static PromoRecord Promo(string code, decimal discount, EDiscountType type, DateTime start, DateTime end) => new()
        {
            VoucherCode = code,
            StartDate = start,
            EndDate = end,
            DiscountList = new DiscountList { DiscountItem = new List<DiscountRecord> { new() { Discount = discount, DiscountType = type } } }
        };

        [Fact]
        public void PromoRecordIsSavedAndReadBackAsXml()
        {
            var path = Path.Combine(TestRoot.New(), "promo.xml");
            var parser = new PromoRecordParser();
            // A fixed date keeps the saved file independent of the clock.
            var start = new DateTime(2026, 1, 1);

            Assert.True(parser.SavePromoRecord(path, Promo("SPRING", 15, EDiscountType.Percentage, start, start.AddDays(30))));
            var read = parser.ReadPromoRecord(path);

            Assert.Equal("SPRING", read.VoucherCode);
            Assert.Equal(EDiscountType.Percentage, read.DiscountList.DiscountItem[0].DiscountType);
            Assert.Equal(15m, read.DiscountList.DiscountItem[0].Discount);
            // The root element is named Promotion.
            Assert.Contains("<Promotion", File.ReadAllText(path));
        }

        [Fact]
        public void PromoRecordParserGivesNullForMissingOrMalformedFile()
        {
            var root = TestRoot.New();
            var parser = new PromoRecordParser();
            Assert.Null(parser.ReadPromoRecord(Path.Combine(root, "none.xml")));
            // Malformed XML gives null, as a missing file does, instead of throwing.
            Assert.Null(parser.ReadPromoRecord(TestRoot.Write(root, "bad.xml", "<Promotion><EndDate>x")));
        }

        [Fact]
        public void VoucherFromPendingFolderGivesItsDiscount()
        {
            // This uses the marketing folder of the shared ProjectInformations.Instance, not a
            // fresh root.
            var voucherDir = Path.Combine(ProjectInformations.Instance.GetMarketingDataFolder(), "voucher");
            var parser = new PromoRecordParser();
            var now = DateTime.Now;
            Directory.CreateDirectory(Path.Combine(voucherDir, "pending"));
            parser.SavePromoRecord(Path.Combine(voucherDir, "pending", "percent.xml"), Promo("TENOFF", 15, EDiscountType.Percentage, now.AddDays(-1), now.AddDays(5)));
            parser.SavePromoRecord(Path.Combine(voucherDir, "pending", "amount.xml"), Promo("FLAT2", 2, EDiscountType.Amount, now.AddDays(-1), now.AddDays(5)));
            // Ended two days ago.
            parser.SavePromoRecord(Path.Combine(voucherDir, "pending", "old.xml"), Promo("OLD", 50, EDiscountType.Amount, now.AddDays(-10), now.AddDays(-2)));

            // Building the vouchers moves valid pending files to active and takes expired ones out
            // of pending.
            var vouchers = new DravezaVoucher();

            Assert.True(File.Exists(Path.Combine(voucherDir, "active", "percent.xml")));
            Assert.False(File.Exists(Path.Combine(voucherDir, "pending", "old.xml")));
            // Codes match regardless of case.
            Assert.True(vouchers.IsValidVoucher("tenoff"));
            Assert.False(vouchers.IsValidVoucher("OLD"));
            // 15 % of 47.30 is 7.095, rounded up to the next tenth.
            Assert.Equal(7.1m, vouchers.GetTotalDiscount(47.30m, "TENOFF"));
            Assert.Equal(2m, vouchers.GetTotalDiscount(47.30m, "flat2"));
            // An unknown code gives no discount rather than an error.
            Assert.Equal(0m, vouchers.GetTotalDiscount(47.30m, "UNKNOWN"));
            Assert.Null(vouchers.GetVoucherInfo("UNKNOWN"));
            Assert.Equal(EDiscountType.Amount, vouchers.GetVoucherInfo("FLAT2").DiscountType);
        }
    }
}
