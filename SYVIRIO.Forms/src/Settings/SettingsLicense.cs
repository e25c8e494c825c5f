/*
 * Builds the license page text from the static Licensing state and the activation keys found by
 * ActivationManager, and shows it in one label. OnLoadAsync calls RefreshLicenseDetails. That
 * method gets a list of lines from CreateLicenseInformation, which uses AddKeys, PrintKeyLine and
 * AddFeatureEnabled, and joins them with newlines. The button hands activation off to
 * ConsoleController. SaveLatestValidActivationKey writes the last successful key into the
 * SettingsData given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Licensing;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.UserControls;
using SYVIRIO.Branding;

namespace SYVIRIO.Forms.Settings
{
    using Licensing = SYVIRIO.Controllers.Licensing.Licensing;

    public sealed partial class SettingsLicense : SettingsPageBase
    {
        /// <summary>
        /// Underline placed below each section heading.
        /// </summary>
        private const string Dashes = "--------------------";
        /// <summary>
        /// Separator line placed between sections.
        /// </summary>
        private const string EmptyEntry = " ";
        private readonly SettingsData _settingsData;

        public SettingsLicense()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the designer controls exist before the
        /// settings reference is stored.
        /// </summary>
        public SettingsLicense(SettingsData settingsData) : this()
        {
            _settingsData = settingsData;
        }

        protected override Task OnLoadAsync()
        {                     
            RefreshLicenseDetails();
            return Task.CompletedTask;
        }

        protected override void SetResources()
        {
            btnActivateLicense.SetImage(SvgImages.Shield);
        }

        internal void RefreshLicenseDetails()
        {
            // The text is fully built before Send, so only the label assignment goes through it.
            var text = CreateLicenseInformation().Join(Environment.NewLine);

            Send(() => lblLicensing.Text = text);
        }

        internal void SaveLatestValidActivationKey()
        {
            // Keeps only keys whose Error is Success. Last() takes the final one in the order
            // FindActivationKeys returns them. If none succeed, the stored ActivationKey is left
            // unchanged.
            var validKeys = ActivationManager.FindActivationKeys()
                                             .Where(ak => ak.Error == MELRERO.Licensing.Common.ErrorNumber.Success).ToArray();

            if (validKeys.Length != 0)
            {
                _settingsData.ActivationKey = validKeys.Last().ActivationKey;
            }
           
        }

        private static void AddFeatureEnabled(ICollection<string> lines, string feature, bool isEnabled)
        {
            lines.Add(string.Format(Properties.Resources.FeatureEnabled_2, feature, isEnabled ? Properties.Resources.Enabled : Properties.Resources.NotEnabled));
        }

        private static void AddKeys(ICollection<string> lines)
        {
            var activationKey = Licensing.ActivationKey;
            var keys = ActivationManager.FindActivationKeys();

            // The current key line is always written. The key-details heading and per-key lines
            // follow only when at least one key was found.
            lines.Add(string.Format(Properties.Resources.ActivationKey_1, activationKey));
            if (keys.Count == 0)
            {
                return;
            }

            lines.Add(Properties.Resources.KeyDetails);
            foreach (var keyInfo in keys)
            {
                lines.Add(PrintKeyLine(keyInfo));
            }
        }

        private static List<string> CreateLicenseInformation()
        {
            // 16 is only an initial capacity, and the list grows past it as lines are added.
            var lines = new List<string>(16)
            {
                Properties.Resources.LicenseKey, 
                Dashes
            };

            // An unregistered install shows the raw current key. It adds the not-valid notice only
            // when that key is non-empty, then returns early without the key details, capability
            // or feature sections.
            if(Licensing.IsUnregistered)
            {
                var realActivationKey = Licensing.ActivationKey;

                lines.Add(Licensing.ActivationKey);
                if (!string.IsNullOrEmpty(realActivationKey))
                {
                    lines.Add(string.Format(Properties.Resources.NotValidPatchKey_1, Branded.ShortProductName));
                }

                lines.Add(Properties.Resources.LicensedCapabilitiesAreLimited);

                return lines;
            }

            AddKeys(lines);

            lines.Add(EmptyEntry);
            lines.Add(Properties.Resources.LicensedCapabilities);
            lines.Add(Dashes);

            // The date is always formatted, but a perpetual license shows NA in its place.
            string expDate = Licensing.ExpirationDate.ToLocalTime().ToGeneralShortDateString();
            string expDateText = Licensing.IsPerpetual
                ? Properties.Resources.NA
                : expDate;

            // The three format slots are the expiry text, the expired/valid status and the seat
            // count.
            lines.Add(string.Format(Properties.Resources.LicenseInformation_3, expDateText,
                                    Licensing.IsLicenseExpired ? Properties.Resources.Expired : Properties.Resources.Valid,
                                    Licensing.SeatCount));

            if (Licensing.IsTrialLicense)
            {
                // The trial line reuses the license expiry text computed above, not a separate
                // trial date.
                lines.Add(string.Format(Properties.Resources.TrialLicenseInformation_2, expDateText,
                                        Licensing.IsTrialExpired ? Properties.Resources.Expired : Properties.Resources.Valid));

                lines.Add(string.Format(Properties.Resources.TrialLimit_1, Licensing.MaxTrialProducts));
            }

            lines.Add(EmptyEntry);
            AddFeatureEnabled(lines, Properties.Resources.Iava, Licensing.IsIavaEnabled);
            AddFeatureEnabled(lines, Properties.Resources.PartnerCatalogs, Licensing.IsPartnerCatalogsEnabled);
            AddFeatureEnabled(lines, Properties.Resources.UserDefinedCatalogs, Licensing.IsUserSuppliedCatalogsEnabled);

            return lines;
        }

        private void OnActivateLicenseClick(object sender, EventArgs e)
        {
            ConsoleController.StartLicenseActivation();
        }

        private static string PrintKeyLine(ActivationKeyInfo keyInfo)
        {
            var activationKey = keyInfo.ActivationKey;
            var expDate = keyInfo.ExpiresOn.ToLocalTime().ToGeneralShortDateString();

            // DateTime.MinValue and DateTime.MaxValue both mean no real expiry, so they display as
            // NA.
            var dMin = DateTime.MinValue;
            var dMax = DateTime.MaxValue;
            var expDateText = keyInfo.ExpiresOn == dMin || keyInfo.ExpiresOn == dMax
                ? Properties.Resources.NA
                : expDate;

            // MinValue is excluded explicitly, and MaxValue can never be at or before now, so
            // neither sentinel counts as expired. For example, a key whose ExpiresOn was yesterday
            // (UTC) returns the expired format with only its key and date, and omits seats and
            // error.
            if (keyInfo.ExpiresOn != dMin && keyInfo.ExpiresOn <= DateTime.UtcNow)
            {
                return string.Format(Properties.Resources.AboutKeyExpired_2, activationKey, expDateText);
            }

            // A non-expired key reports its key, seat count, expiry text and localized error
            // status.
            var error = keyInfo.Error.ToLocalizedString();
            return string.Format(Properties.Resources.AboutKeyFormat_4, activationKey, keyInfo.SeatCount, expDateText, error);
        }
    }
}
