// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security), plain, and for the
// GooglePlayTangle/AppleTangle classes Unity generates into a project (the first commit lacks them; here
// they hold no keys). CrossPlatformValidator does no cryptography: it reads the JSON receipt the billing
// stand-in made (StandInStoreController) and answers its product id, transaction id and purchase date; any
// other receipt throws IAPSecurityException.
using System;
using System.Globalization;
using System.Text.Json;

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string productID { get; private set; }
        public DateTime purchaseDate { get; private set; }
        public string transactionID { get; private set; }

        public GooglePlayReceipt(string productID, string transactionID, DateTime purchaseDate)
        {
            this.productID = productID;
            this.transactionID = transactionID;
            this.purchaseDate = purchaseDate;
        }
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            try
            {
                using (JsonDocument document = JsonDocument.Parse(unityIAPReceipt))
                {
                    JsonElement root = document.RootElement;
                    DateTime date = DateTime.Parse(root.GetProperty("PurchaseDate").GetString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                    return new IPurchaseReceipt[]
                    {
                        new GooglePlayReceipt(root.GetProperty("ProductID").GetString(), root.GetProperty("TransactionID").GetString(), date)
                    };
                }
            }
            catch (Exception e)
            {
                throw new IAPSecurityException("Invalid receipt: " + e.Message);
            }
        }
    }

    public class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }
}
