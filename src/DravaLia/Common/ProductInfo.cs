using System;
using System.Reflection;

namespace DravaLia.Common
{
    public enum AppUsageMode
    {
        Undefined
    }

    /// <summary>
    /// Facts about the running product, read from its assembly.
    /// </summary>
    public class ProductInfo
    {
        private readonly Assembly assembly;

        public ProductInfo(Assembly assembly)
        {
            this.assembly = assembly;
        }

        public Version AssemblyVersion
        {
            get { return assembly.GetName().Version; }
        }
    }
}
