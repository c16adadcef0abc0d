using System;
using System.ComponentModel;

namespace GalbeNor.SqlServer.Hadoop
{
    /// <summary>
    /// The licence that RegistryLicenseProvider grants at run time, once the registry key matched.
    /// </summary>
    internal class RuntimeRegistryLicense : License
    {
        private Type type;

        public RuntimeRegistryLicense(Type type)
        {
            this.type = type;
        }

        public override string LicenseKey
        {
            get { return type.GUID.ToString(); }
        }

        public override void Dispose()
        {
        }
    }

    /// <summary>
    /// The licence that RegistryLicenseProvider grants at design time, where no key is read.
    /// </summary>
    internal class DesigntimeRegistryLicense : License
    {
        private Type type;

        public DesigntimeRegistryLicense(Type type)
        {
            this.type = type;
        }

        public override string LicenseKey
        {
            get { return type.FullName; }
        }

        public override void Dispose()
        {
        }
    }
}
