/*
 * Provides the static helpers that the activation providers share. They build the property names
 * for each package identifier and convert stored strings to and from values. A validity date is
 * stored as eight digits (year, month, day), and an activation key is stored as its string form.
 * An empty string stands for no value, and reading a missing, empty or non-string property returns
 * null. The helpers also hex-encode the security identifier of the farm's default service account.
 */
using System;
using System.Globalization;
using Renrivan.Licensing;
using Microsoft.SharePoint.Security;
using Microsoft.SharePoint.Administration;

namespace Renrivan.SharePoint.Licensing
{
    [SharePointPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, ObjectModel = true)]
    [SharePointPermission(System.Security.Permissions.SecurityAction.LinkDemand, ObjectModel = true)]
    public abstract class ActivationProviderBase
    {
        protected static string GetSecurityIdentifier(SPFarm farm)
        {
            if (farm == null)
                throw new ArgumentNullException("farm");
            // Writes out the binary form of the security identifier, two uppercase hex digits per
            // byte. For example, bytes 0x01 and 0x05 become "0105".
            var securityIdentifier = farm.DefaultServiceAccount.SecurityIdentifier;
            var buffer = new byte[securityIdentifier.BinaryLength];
            securityIdentifier.GetBinaryForm(buffer, 0);
            var builder = new System.Text.StringBuilder();
            for (var i = 0; i < buffer.Length; i++)
                builder.Append(buffer[i].ToString("X2", CultureInfo.InvariantCulture));
            return builder.ToString();
        }

        protected static string FormatValidUntilValue(DateTime? value)
        {
            // Only the date is kept, so the time of day is lost. Null becomes an empty string, and
            // GetValidUntilValue reads an empty string back as null.
            return value?.ToString("yyyyMMdd", CultureInfo.InvariantCulture) ?? string.Empty;
        }

        protected static DateTime? GetValidUntilValue(object data)
        {
            var value = data as string;
            if (string.IsNullOrEmpty(value))
                return null;
            // Uses the invariant culture so the format does not depend on locale. Any non-empty
            // value that is not exactly eight date digits throws.
            return DateTime.ParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture);
        }

        protected static string GetValidUntilKey(string identifier)
        {
            if (string.IsNullOrEmpty(identifier))
                throw new ArgumentNullException("identifier");
            // For the identifier "abc" this gives "hps_lic_abc_ValidUntil". GetActivationKey gives
            // "hps_lic_abc" for the same identifier, so the two values never collide.
            return string.Format(CultureInfo.InvariantCulture, "hps_lic_{0}_ValidUntil", identifier);
        }

        protected static string FormatActivationValue(ActivationKey value)
        {
            return value == null ? string.Empty : value.ToString();
        }

        protected static ActivationKey GetActivationValue(object data)
        {
            var value = data as string;
            if (string.IsNullOrEmpty(value))
                return null;
            return ActivationKey.Parse(value);
        }

        protected static string GetActivationKey(string identifier)
        {
            if (string.IsNullOrEmpty(identifier))
                throw new ArgumentNullException("identifier");
            return string.Format(CultureInfo.InvariantCulture, "hps_lic_{0}", identifier);
        }
    }
}
