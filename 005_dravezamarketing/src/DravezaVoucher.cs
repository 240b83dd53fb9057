using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using draveza.marketing.data;
using draveza.marketing.parser;
using draveza.toolkit;
using NLog;

namespace draveza.marketing
{
    /// <summary>
    /// Lazy singleton over the voucher folders. Building it deletes expired or unreadable voucher
    /// files and moves pending files into the active folder.
    /// </summary>
    public class DravezaVoucher : IDravezaVoucher
    {
        private static DravezaVoucher _instance;
        /// <summary>
        /// The first read of Instance runs the constructor and its file-system work. Later reads
        /// reuse that object.
        /// </summary>
        public static DravezaVoucher Instance => _instance ?? ( _instance = new DravezaVoucher() );

        private NLog.Logger _logger  = NLog.LogManager.GetCurrentClassLogger();

        private readonly string _pendingSubDir = "pending";
        private readonly string _activeSubDir  = "active";
        private readonly string _activeVoucherDir;

        private readonly List<string> _pendingVoucherList;
        private readonly List<string> _activeVoucherList;

        private readonly PromoRecordParser _promoRecordParser = new PromoRecordParser();
        public DravezaVoucher()
        {
            string rootDirectory =  Path.Combine(ProjectInformations.Instance.GetMarketingDataFolder(), "voucher");
            string pendingDirectory = Path.Combine(rootDirectory, _pendingSubDir);
            _activeVoucherDir = Path.Combine(rootDirectory, _activeSubDir);
            // Both lists are built before UpdatesActiveVouchers runs. Files moved from pending are
            // not in _activeVoucherList, so the active pass never rechecks them.
            _pendingVoucherList = GetVouchersList(pendingDirectory);
            _activeVoucherList = GetVouchersList(_activeVoucherDir);

            // Must run after both lists exist, since it only works on those captured file names.
            UpdatesActiveVouchers();
        }

        public bool IsValidVoucher(string voucher)
        {
            // Each lookup rereads every XML file in the active folder. Nothing is cached between
            // calls.
            var matchingRecord = GetMatchingRecord(voucher);
            _logger.Info($"[DravezaVoucher] - [IsValidVoucher] - GetMatchingRecord {(matchingRecord != null ? $"{matchingRecord.StartDate} to {matchingRecord.EndDate}" : "Can't find matching")} voucher ({voucher})");
            bool isValid = IsValidPromo(matchingRecord);
            _logger.Info($"[DravezaVoucher] - [IsValidVoucher] - {(isValid ? "Matching" : "Invalid")} voucher ({voucher})");
            return isValid;
        }
        /// <summary>
        /// Returns 0 when the voucher is missing or outside its dates. An Undefined discount type
        /// also gives 0.
        /// </summary>
        public decimal GetTotalDiscount(decimal rawTotalAmount, string voucher)
        {
            decimal discount = 0;
            var matchingRecord = GetMatchingRecord(voucher);
            if (IsValidPromo(matchingRecord))
            {
                // Only the first discount item counts. The record must carry at least one.
                var discountItem = matchingRecord.DiscountList.DiscountItem[0];
                var discountType = discountItem.DiscountType;
                switch (discountType)
                {
                    case EDiscountType.Percentage:
                        // Example: total 47.30 at 15 gives 7.095, which is rounded up to 7.1.
                        discount = (rawTotalAmount * discountItem.Discount / 100);
                        break;
                    case EDiscountType.Amount:
                        // The fixed amount is used as given, whatever rawTotalAmount is.
                        discount =discountItem.Discount;
                        break;
                }
                _logger.Info($"[DravezaVoucher] - [GetTotalDiscount] - Raw total Discount: {discount}");
                discount = GetCeilingRoundedDiscount(discount);
                _logger.Info($"[DravezaVoucher] - [GetTotalDiscount] - Rounded total Discount: {discount}");
            }

            return discount;
        }

        public VoucherInfo GetVoucherInfo(string voucher)
        {
            var matchingRecord = GetMatchingRecord(voucher);
            if (matchingRecord == null)
            {
                // Null only when no active file has this code. Expired vouchers still return info,
                // with IsValid false.
                return null;
            }

            var discountItem = matchingRecord.DiscountList.DiscountItem[0];
            var voucherPayload = new VoucherInfo
            {
                IsValid = IsValidPromo(matchingRecord),
                Discount = discountItem.Discount,
                DiscountType = discountItem.DiscountType,
                StartDate = matchingRecord.StartDate,
                EndDate = matchingRecord.EndDate,
                VoucherCode = matchingRecord.VoucherCode,
            };

            return voucherPayload;
        }
        
        private bool IsValidPromo(PromoRecord promo)
        {
            // Uses local time. Both bounds are exclusive, so a voucher is invalid at exactly
            // StartDate or EndDate.
            var now = DateTime.Now;
            return promo != null && promo.StartDate < now && promo.EndDate > now;
        }

        private decimal GetCeilingRoundedDiscount(decimal totalDiscount)
        {
            // Rounds up to the next step. For example, 7.095 / 0.1 = 70.95, ceiling 71, which
            // gives 7.1.
            double totalDiscountRoundingPrecision = 0.1; //0.1 => 1 digits after decimal, only 0.1 and above of roundingPrecision is supported today
            // Keeps the step at 0.01 or more.
            totalDiscountRoundingPrecision = Math.Max(0.01, totalDiscountRoundingPrecision);

            return (decimal)(Math.Ceiling(((double)totalDiscount)/totalDiscountRoundingPrecision) * totalDiscountRoundingPrecision);
        }

        private List<string> GetVouchersList(string vouchersDirectory)
        {
            var vouchersFileName = new List<string>();

            // If creation fails, the second Exists check skips the scan and an empty list comes
            // back.
            if (!Directory.Exists(vouchersDirectory))
            {
                try
                {
                    _logger.Info($"[DravezaVoucher] - [GetVouchersList] - CreateDirectory {vouchersDirectory}");
                    Directory.CreateDirectory(vouchersDirectory);
                }
                catch (Exception e)
                {
                    _logger.Fatal($"[DravezaVoucher] - [GetVouchersList] - CreateDirectory failed: {e}");
                }
            }
            
            if (Directory.Exists(vouchersDirectory))
            {
                // Only top-level *.xml files are scanned.
                var filesList = Directory.GetFiles(vouchersDirectory, "*.xml").ToList();
                foreach (var xmlFile in filesList)
                {
                    try
                    {
                        // Reading has a side effect: files the parser cannot read are deleted
                        // here. Files with another EncodingVersion come back as a blank record and
                        // are kept.
                        if (GetPromoRecord(xmlFile) == null)
                        {
                            try
                            {
                                _logger.Info($"[DravezaVoucher] - [GetVouchersList] - Delete unreadable {xmlFile}");
                                File.Delete(xmlFile);
                            }
                            catch (Exception e)
                            {
                                _logger.Fatal($"[DravezaVoucher] - [GetVouchersList] - Failed to delete {xmlFile}: {e}");
                            }
                        }
                        else
                        {
                            vouchersFileName.Add(xmlFile);
                        }
                    }
                    catch (Exception e)
                    {
                        _logger.Fatal($"[DravezaVoucher] - [GetVouchersList] - Failed to read {xmlFile}: {e}");
                    }
                }
            }

            _logger.Info($"[DravezaVoucher] - [GetVouchersList] - {vouchersFileName.Count} vouchers into {vouchersDirectory}");

            return vouchersFileName;
        }

        /// <summary>
        /// Tries to find a matching voucher using <see cref="PromoRecord.VoucherCode"/>
        /// </summary>
        /// <param name="voucher"></param>
        /// <returns>Null if the voucher isn't found or existing if existing</returns>
        private PromoRecord GetMatchingRecord(string voucher)
        {
            // Directory.GetFiles throws if the active folder does not exist.
            var filesList = Directory.GetFiles(_activeVoucherDir, "*.xml");
            foreach (var xmlFile in filesList)
            {
                var promoRecord = GetPromoRecord(xmlFile);

                // Matching ignores case through ToUpper on both sides. The first matching file in
                // enumeration order wins, and voucher must be non-null.
                if (promoRecord != null && promoRecord.VoucherCode != null && String.Equals(promoRecord.VoucherCode.ToUpper(), voucher.ToUpper(), StringComparison.Ordinal))
                {
                    _logger.Info($"[DravezaVoucher] - [GetMatchingRecord] - {voucher} found in into {xmlFile}");
                    return promoRecord;
                }
            }
            return null;
        }

        /// <summary>
        /// - Tries to read and deserialize a <see cref="PromoRecord"/> from filesystem
        /// </summary>
        /// <param name="xmlFile"></param>
        /// <returns>Null when the file doesn't exists or it doesn't contain any</returns>
        private PromoRecord GetPromoRecord(string xmlFile)
        {
            return _promoRecordParser.ReadPromoRecord(xmlFile);
        }

        private void UpdatesActiveVouchers()
        {
            var delayedOneDay = TimeSpan.FromDays(1);
            var now = DateTime.Now;

            // A blank record from a version mismatch has EndDate at DateTime.MinValue, so it is
            // deleted here.
            foreach (var vouchersFileName in _activeVoucherList)
            {
                var promoRecord = _promoRecordParser.ReadPromoRecord(vouchersFileName);
                if (promoRecord == null || promoRecord.EndDate < now) // Delete expired actives
                {
                    try
                    {
                        _logger.Info($"[DravezaVoucher] - [UpdatesActiveVouchers] - Discards active {vouchersFileName}");
                        File.Delete(vouchersFileName);
                    }
                    catch (Exception e)
                    {
                        _logger.Fatal($"[DravezaVoucher] - [UpdatesActiveVouchers] - Discard failure: {e}");
                    }
                }
            }

            foreach (var vouchersFileName in _pendingVoucherList)
            {
                var promoRecord = GetPromoRecord(vouchersFileName);
                if (promoRecord == null || promoRecord.EndDate < now)
                {
                    try
                    {
                        _logger.Info($"[DravezaVoucher] - [UpdatesActiveVouchers] - Discards pending {vouchersFileName}");
                        File.Delete(vouchersFileName);
                    }
                    catch (Exception e)
                    {
                        _logger.Fatal($"[DravezaVoucher] - [UpdatesActiveVouchers] - Discard failure: {e}");
                    }
                }
                else if (promoRecord.StartDate + delayedOneDay > now || promoRecord.EndDate > now)
                {
                    try
                    {
                        var filename = Path.GetFileName(vouchersFileName);
                        var newFileName = Path.Combine(_activeVoucherDir, filename);
                        // File.Move without overwrite throws if the target exists, so an active
                        // file with the same name is replaced by the pending one.
                        if (File.Exists(newFileName))
                        {
                            _logger.Info($"[DravezaVoucher] - [UpdatesActiveVouchers] - Discards existing {filename}");
                            File.Delete(newFileName);
                        }

                        _logger.Info($"[DravezaVoucher] - [UpdatesActiveVouchers] - Moves to active {filename}");
                        File.Move(vouchersFileName, newFileName);
                    }
                    catch (Exception e)
                    {
                        // A failed move leaves the file in pending, to be retried on the next
                        // start.
                        _logger.Warn($"[DravezaVoucher] - [UpdatesActiveVouchers] - Move failure: {e}");
                    }
                }
            }
        }
    }
}
