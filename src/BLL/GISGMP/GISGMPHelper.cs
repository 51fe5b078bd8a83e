using System.Linq;

namespace IS.DaldeNia.BLL.GISGMP
{
    /// <summary>
    /// Identifiers of the messages exchanged with GIS GMP.
    /// </summary>
    public static class GISGMPHelper
    {
        /// <summary>
        /// The payer identifier of a person by an identity document, empty when it can not be formed
        /// (no document number or type code, or a number longer than 20 characters). Format "1" (the
        /// region's setting) is "1", the two-digit document type code, the number padded with zeros to
        /// 20 characters and the three-digit country code: "1" "21" "00000000004618123456" "643". Any
        /// other format is the type code followed by the number: "214618123456".
        /// </summary>
        public static string GetPhysicalIdentifierDocument(string documentNumber, string documentTypeCode, int countryCode, string format)
        {
            var number = new string((documentNumber ?? string.Empty).Where(char.IsLetterOrDigit).ToArray()).ToUpperInvariant();
            var code = (documentTypeCode ?? string.Empty).Trim();
            if (number.Length == 0 || number.Length > 20 || code.Length == 0 || code.Length > 2)
            {
                return string.Empty;
            }
            if (format == "1")
            {
                return "1" + code.PadLeft(2, '0') + number.PadLeft(20, '0') + countryCode.ToString("000");
            }
            return code.PadLeft(2, '0') + number;
        }

        /// <summary>
        /// The unique id of a charge (УИН): the three-digit code of the revenue administrator (the first
        /// digits of the budget code), the charge's number padded to 16 digits and a check digit.
        /// </summary>
        public static string GetSupplierBillID(string administratorCode, long number)
        {
            var digits = administratorCode.Substring(0, 3) + number.ToString("0000000000000000");
            return digits + GetCheckDigit(digits);
        }

        /// <summary>
        /// The check digit of a charge id: the digits weighted 1, 2 … 10, 1 … summed modulo 11; when that
        /// is 10, weighted from 3 instead; when it is 10 again, 0.
        /// </summary>
        private static int GetCheckDigit(string digits)
        {
            foreach (var firstWeight in new[] { 1, 3 })
            {
                var sum = digits.Select((c, i) => (c - '0') * ((firstWeight - 1 + i) % 10 + 1)).Sum();
                if (sum % 11 != 10)
                {
                    return sum % 11;
                }
            }
            return 0;
        }
    }
}
