using System;
using System.ComponentModel;
using Microsoft.Win32;

namespace GalbeNor.SqlServer.Hadoop
{
    /// <summary> 
    /// Provides licenses based on a key stored in the registry. 
    /// </summary> 
    internal class RegistryLicenseProvider : LicenseProvider
    {
        /// <summary> 
        /// Gets a valid license for this type. 
        /// </summary> 
        /// <param name="context"></param> 
        /// <param name="type">The <see cref="Type"></see> for which the <see cref="License"></see> is valid.</param> 
        /// <param name="instance"></param> 
        /// <param name="allowExceptions"></param> 
        public override License GetLicense(LicenseContext context, Type type,
          object instance, bool allowExceptions)
        {
            // Only run-time use reads the registry; at design time a licence is always granted
            // without any key.
            if (context.UsageMode == LicenseUsageMode.Runtime)
            {
                // Attempt to find a license key in the registry, and 
                // return a valid license if we get one 
                RegistryKey k = Registry.CurrentUser.OpenSubKey(@"Software\GalbeNor\OozieWebAPITask", false);
                if (k != null)
                {
                    // A missing value reads as an empty string, which never equals a GUID, so it
                    // fails the check below.
                    string sLicense = (string)k.GetValue("LicenseKey", "");
                    if (sLicense != null)
                    {
                        // Case-sensitive exact match against the type's GUID in its default
                        // hyphenated form, so the stored key must be written in the same form.
                        if (String.Compare(type.GUID.ToString(), sLicense, false) == 0)
                        {
                            return new RuntimeRegistryLicense(type);
                        }
                    }
                }
                // With allowExceptions false a failed check returns null rather than throwing.
                if (allowExceptions) throw new LicenseException(type, instance, "Your license is invalid");
                return null;

            }
            else
            {
                // In Design mode, just return an invalid disposable license 
                return new DesigntimeRegistryLicense(type);
            }
        }
    }
}
