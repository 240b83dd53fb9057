using draveza.marketing.data;
using System;
using System.IO;
using System.Xml.Serialization;
using NLog;

namespace draveza.marketing.parser
{
    public class PromoRecordParser
    {
        private readonly int _encodingVersion = 1;

        /// <summary>
        /// Returns null for an empty path, a missing file, or any read or parse error. Errors go to
        /// the console, not NLog. A version mismatch returns a blank record instead.
        /// </summary>
        public PromoRecord ReadPromoRecord(string filePath)
        {
            PromoRecord promoRecord = null;
            try
            {
                if(string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
                {
                    return null;
                }

                var serializer = new XmlSerializer(typeof(PromoRecord));
                using (StreamReader reader = new StreamReader(filePath))
                {
                    promoRecord = serializer.Deserialize(reader) as PromoRecord;
                }
                if (promoRecord != null && promoRecord.EncodingVersion != _encodingVersion)
                {
                    // The blank record has a null VoucherCode and default dates. It never matches
                    // a code and always counts as expired.
                    promoRecord = GetDefaultConfig();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
            return promoRecord;
        }
        private PromoRecord GetDefaultConfig()
        {
            return new PromoRecord
            {
                EncodingVersion = _encodingVersion
            };
        }
        /// <summary>
        /// Stamps the current EncodingVersion onto the caller's object. Overwrites an existing file
        /// and returns false on any error.
        /// </summary>
        public bool SavePromoRecord(string filePath, PromoRecord promoRecord)
        {
            bool isSaved = false;
            try
            {
                promoRecord.EncodingVersion = _encodingVersion;

                using (var writer = new StreamWriter(filePath))
                {
                    var serializer = new XmlSerializer(typeof(PromoRecord));
                    serializer.Serialize(writer, promoRecord);
                    writer.Flush();
                }
                isSaved = true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
            return isSaved;
        }
    }
}
