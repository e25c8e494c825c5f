/*
 * Shows the licence service's entitlements in a grid and keeps the seats to use per entitlement
 * type in a dictionary that both grid edits and callers write. RefreshAsync either fetches the
 * entitlements again, after the proxy is configured, or only rebinds the ones already held. Each
 * Bind rebuilds every row from Entitlements and the seat dictionary. A valid seat edit marks the
 * control dirty until Apply saves the seats through the storage strategy or ResetDirtyBit clears
 * the flag. GetPendingSeatConsumptions uses the type set by SetConsumptionType to show the rules
 * as they would be after Apply.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MELRERO.Licensing.Lea;
using SYVIRIO.Activation.Properties;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Licensing;

namespace SYVIRIO.Activation
{
    /// <summary>
    /// The licence service's entitlements of the product, one row each, with the seats to use of the
    /// standard (Patch) and remote entitlements; the seats given here are saved by Apply.
    /// </summary>
    internal sealed class LeaEntitlementsControl : UserControl
    {
        /// <summary>
        /// Users cannot add or remove rows, so Bind alone decides which rows exist; column 0 holds
        /// the name that GridCellEndEdit reads back to find the type.
        /// </summary>
        private readonly DataGridView _grid = new DataGridView
        {
            Dock = DockStyle.Fill,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };

        /// <summary>
        /// A type with no entry counts as 0 seats in GetSeats; entries come from
        /// SetDefaultSeatSelection and from valid grid edits.
        /// </summary>
        private readonly Dictionary<EntitlementType, int> _seats = new Dictionary<EntitlementType, int>();
        private readonly LeaStorageStrategy _storage = new LeaStorageStrategy();
        /// <summary>
        /// Decides whether GetPendingSeatConsumptions replaces the Patch rule; Remote rules are
        /// replaced whatever its value.
        /// </summary>
        private LicenseConsumptionType _consumptionType;
        /// <summary>
        /// Set only by a valid grid edit; SetDefaultSeatSelection changes seats without setting it.
        /// </summary>
        private bool _isDirty;

        internal LeaEntitlementsControl()
        {
            _grid.Columns.Add("Name", "Entitlement");
            _grid.Columns.Add("Seats", "Seats available");
            _grid.Columns.Add("Expires", "Expires");
            _grid.Columns.Add("SeatsToUse", "Seats to use");
            _grid.CellEndEdit += GridCellEndEdit;
            Controls.Add(_grid);
            // Seats can only be edited after a caller calls SetReadOnly(false).
            SetReadOnly(true);
        }

        /// <summary>
        /// Stays null until the first server refresh; Bind and AtLeastOneEntitlementHasSeats treat
        /// null as no entitlements.
        /// </summary>
        internal IReadOnlyList<Entitlement> Entitlements { get; private set; }

        internal bool IsDirty => _isDirty;

        /// <summary>
        /// Counts available plus consumed seats, so an entitlement with 0 available and 3 consumed
        /// still counts.
        /// </summary>
        internal bool AtLeastOneEntitlementHasSeats() =>
            Entitlements != null && Entitlements.Any(entitlement => entitlement.AvailableSeatCount + entitlement.ConsumedSeatCount > 0);

        /// <summary>
        /// Saves the consumption type and, for Defined, the seats of the standard and remote entitlements.
        /// </summary>
        internal void Apply(LicenseConsumptionType consumptionType)
        {
            // Both seat counts are passed on every call, whatever the type; a type without an
            // entry is passed as 0.
            _storage.SetConsumptionType(consumptionType);
            _storage.SetPatchSeatsToConsume(GetSeats(EntitlementType.Patch));
            _storage.SetRemoteSeatsToConsume(GetSeats(EntitlementType.Remote));
            _isDirty = false;
        }

        /// <summary>
        /// The rules with the seats given here in place of the saved ones.
        /// </summary>
        internal IReadOnlyCollection<SeatConsumptionRule> GetPendingSeatConsumptions(IReadOnlyList<SeatConsumptionRule> rules) =>
            rules.Select(rule => GetEntitlementType(rule.EntitlementName) switch
                {
                    EntitlementType.Patch when _consumptionType == LicenseConsumptionType.Defined => new SeatConsumptionRule(rule.EntitlementName, GetSeats(EntitlementType.Patch)),
                    EntitlementType.Remote => new SeatConsumptionRule(rule.EntitlementName, GetSeats(EntitlementType.Remote)),
                    _ => rule
                })
                .ToArray();

        /// <summary>
        /// From the licence service with <paramref name="refreshFromServer"/>, else the rows shown again.
        /// </summary>
        internal Task<ProxyConfigurationStatus> RefreshAsync(bool refreshFromServer, CancellationToken cancellationToken)
        {
            // With false there is no network call, and NotNeeded reports that no proxy
            // configuration took place.
            if (refreshFromServer)
            {
                return RefreshEntitlementsFromServerAsync(cancellationToken);
            }

            Bind();
            return Task.FromResult(ProxyConfigurationStatus.NotNeeded);
        }

        /// <summary>
        /// The proxy is configured first; while it is not in a valid state the licence service is
        /// not asked. The service's refusals come as <see cref="LeaException"/>.
        /// </summary>
        internal async Task<ProxyConfigurationStatus> RefreshEntitlementsFromServerAsync(CancellationToken cancellationToken)
        {
            // ConfigureAwait(true) keeps the continuation on the UI thread, which Bind needs
            // because it changes the grid.
            ProxyConfigurationStatus status = await ProxyConfiguration.ConfigureAsync(PropertiesController.ManifestUri).ConfigureAwait(true);
            // An invalid status is returned unchanged, and Entitlements keeps its earlier value.
            if (!status.IsValidState())
            {
                return status;
            }

            // If this call throws, Entitlements and the grid stay as they were.
            using (LeaClient client = SccmLeaClient.Create())
            {
                Entitlements = await client.GetEntitlementInformationAsync(SccmLeaClient.PatchProductGroup, SccmLeaClient.ProductVersion, cancellationToken).ConfigureAwait(true);
            }

            Bind();
            return status;
        }

        internal void ResetDirtyBit() => _isDirty = false;

        internal void SetConsumptionType(LicenseConsumptionType consumptionType) => _consumptionType = consumptionType;

        internal void SetDefaultSeatSelection(EntitlementType entitlementType, int seats)
        {
            // Overwrites any count already held for the type, including one typed in the grid, and
            // rebinds so the grid shows it.
            _seats[entitlementType] = seats;
            Bind();
        }

        internal void SetReadOnly(bool isReadOnly)
        {
            _grid.ReadOnly = isReadOnly;
        }

        /// <summary>
        /// By the name's prefix, as the licence service names them.
        /// </summary>
        private static EntitlementType? GetEntitlementType(string name) =>
            name == null ? null
            : name.StartsWith(SccmLeaClient.PatchLicenseName, StringComparison.Ordinal) ? EntitlementType.Patch
            : name.StartsWith(SccmLeaClient.RemoteLicenseName, StringComparison.Ordinal) ? EntitlementType.Remote
            : name.StartsWith(SccmLeaClient.FederalLicenseName, StringComparison.Ordinal) ? EntitlementType.Federal
            : (EntitlementType?)null;

        private void Bind()
        {
            // Rebuilds every row; the seats cell stays empty for Federal and unrecognised names.
            _grid.Rows.Clear();
            foreach (Entitlement entitlement in Entitlements ?? Array.Empty<Entitlement>())
            {
                EntitlementType? type = GetEntitlementType(entitlement.Name);
                _grid.Rows.Add(
                    entitlement.Name,
                    entitlement.AvailableSeatCount,
                    entitlement.IsPerpetual ? Resources.EntitlementDoesNotExpire : entitlement.ExpirationDate.ToLocalTime().ToShortDateString(),
                    type.HasValue && type != EntitlementType.Federal ? (object)GetSeats(type.Value) : null);
            }
        }

        private void GridCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // The type comes from the name in column 0, but the value is read from whichever cell
            // was edited.
            EntitlementType? type = GetEntitlementType(_grid.Rows[e.RowIndex].Cells[0].Value as string);
            // Only whole numbers of zero or more are kept; "abc" or "-1" leave the seats and the
            // dirty flag as they were, while the cell shows the typed text until the next Bind.
            if (type.HasValue && int.TryParse(Convert.ToString(_grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value, CultureInfo.CurrentCulture), out int seats) && seats >= 0)
            {
                _seats[type.Value] = seats;
                _isDirty = true;
            }
        }

        private int GetSeats(EntitlementType entitlementType) => _seats.TryGetValue(entitlementType, out int seats) ? seats : 0;
    }
}
