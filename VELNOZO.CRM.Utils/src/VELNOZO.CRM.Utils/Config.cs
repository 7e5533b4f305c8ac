using System;
using System.Configuration;
using System.Linq;

namespace VELNOZO.CRM.Utils
{
    /// <summary>
    /// The program's settings: connection strings and appSettings of the start's App.config, read through ConfigurationManager.
    /// </summary>
    public static class Config
    {
        // major.minor.release-build: CheckLastVer reads the release (chars 4-5), the updater the last three digits (the build)
        public const string VERSION = "1.0.37-100";

        // PaymentOptionID of a contract paid on terms ("Terms Pending")
        public const int PAYMENT_OPTION_TERMS = 2;

        public static string MODE { get { return Setting("MODE"); } }

        public static string GOOGLE_API_KEY { get { return Setting("GOOGLE_API_KEY"); } }

        public static string updaterVersionUri { get { return Setting("updaterVersionUri"); } }

        public static string getSqlConnectionString(string name = null)
        {
            // A null name reads the "bratevia" entry. A missing entry returns null instead of
            // throwing, so callers must check for null.
            ConnectionStringSettings cs = ConfigurationManager.ConnectionStrings[name ?? "bratevia"];
            return cs == null ? null : cs.ConnectionString;
        }

        public static bool IsTest()
        {
            bool test;
            // A missing or unparsable "IsTest" counts as false. Only a value bool.TryParse reads
            // as true, such as "true" or "True", turns test mode on.
            return bool.TryParse(Setting("IsTest"), out test) && test;
        }

        public static string getHostFullName()
        {
            return Setting("HostFullName");
        }

        public static string getCRMWebsite()
        {
            return Setting("CRMWebsite");
        }

        // minutes without a note or meeting before a lead shows in the inbound sales list
        public static int getInboundSalesInterval(int weeks)
        {
            // Example: 2 weeks gives 2 * 7 * 24 * 60 = 20160 minutes.
            return weeks * 7 * 24 * 60;
        }

        // minutes of grace before a new lead shows there (1 hour)
        public static int getNewInboundSalesInterval()
        {
            return 60;
        }

        public static int[] getPaymentTypeDetailsIDsforRep()
        {
            // An empty or missing setting falls back to the single id 1. The method below falls
            // back to 28 the same way.
            return IdList(Setting("PaymentTypeDetailsIDsforRep"), 1);
        }

        public static int[] getPaymentMethodsIDsforRep()
        {
            return IdList(Setting("PaymentMethodsIDsforRep"), 28);
        }

        // comma list of envelope_stock ids for an order type; empty: all stocks
        public static string getEnvelopeStockIdsByType(string type)
        {
            return Setting("EnvelopeStockIds." + type);
        }

        // comma list of envelope_size ids for an order type; empty: all sizes
        public static string getEnvelopeSizeIdsByType(string type)
        {
            return Setting("EnvelopeSizeIds." + type);
        }

        private static string Setting(string key)
        {
            // A missing key reads as "", never null, so callers can Split or compare without a
            // null check.
            return ConfigurationManager.AppSettings[key] ?? "";
        }

        private static int[] IdList(string list, int def)
        {
            // Blank entries are skipped, so "3,,5, " gives {3, 5}. A non-numeric entry throws
            // FormatException from int.Parse.
            int[] ids = list.Split(',').Where(s => s.Trim().Length > 0).Select(s => int.Parse(s.Trim())).ToArray();
            return ids.Length > 0 ? ids : new[] { def };
        }
    }
}
