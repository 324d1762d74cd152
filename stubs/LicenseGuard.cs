// Stand-in for the LicenseGuard licence library, which cannot be had here. It grants no licence:
// LicenseManager.Validate fails with a LicenseException, and the trial answers "not licensed".
using System;
using System.ComponentModel;

namespace LicenseGuard
{
    public class GuardLicenseProvider : LicenseProvider
    {
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            return null;
        }
    }

    public class TrialSettings
    {
        private readonly string version;
        private bool visible;

        public TrialSettings(string version)
        {
            this.version = version;
        }

        public void SetVisible(bool visible)
        {
            this.visible = visible;
        }
    }
}

namespace eXtXHrFnN01USocvOr
{
    public static class Licensing
    {
        public static bool IsLicensed { get { return false; } }

        public static bool LimitUsage { get { return true; } }
    }
}
