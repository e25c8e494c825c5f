/*
 * Builds LEA licensing clients for the SCCM patch product and sorts entitlements, consumed
 * licenses and seat rules into standard, remote and federal slots by name prefix. Create needs a
 * stored credential and readable consumption rules from storage before it builds the client. Both
 * client factories pass the same date adjuster. ValidateRules uses the same slot sorting to reject
 * disallowed combinations of seat use.
 */
using System;
using System.Collections.Generic;
using MELRERO.Core;
using MELRERO.Core.Security;
using MELRERO.Licensing.Client;
using MELRERO.Licensing.Lea;

namespace SYVIRIO.Controllers.Licensing
{
	public static class SccmLeaClient
	{
		public const string FederalLicenseName = "PatchForSCCM-Federal";

		public const string GetEntitlementTelemetryMetricName = "lea.getEntitlementTimeMs";

		internal const string IlsUri = "https://portaldev3.example";

		public const string LeaCredentialName = "LSCredential";

		public const string PatchLicenseName = "PatchForSCCM-Standard";

		public const string PatchProductGroup = "Calvavex-PatchForSCCM";

		public const string ProductVersion = "1.00";

		public const string RemoteLicenseName = "PatchForSCCM-Remote";

		private static string GetMachineId()
		{
			return MELRERO.Licensing.Client.MachineId.Calculate().GetMachineId().ToHexString();
		}

		public static LeaClient Create()
		{
			// A missing credential is reported as a LeaException with InvalidRequest, so callers
			// get a LeaException here instead of a null client.
			var credential = GetLeaCredential();
			if (credential == null)
			{
				throw new LeaException(ServerLicenseStatus.InvalidRequest);
			}
			var storage = new LeaStorageStrategy();
			IReadOnlyList<SeatConsumptionRule> entitlements;
			try
			{
				entitlements = storage.GetConsumptionRules();
			}
			catch (InvalidOperationException)
			{
				throw new LeaException(ServerLicenseStatus.InvalidConsumptionRules);
			}
			// The adjuster moves each date one day later, so noon on the 1st becomes noon on the
			// 2nd. MaxValue is returned as it is because AddDays on it would throw.
			return new LeaClient(PropertiesController.IlsUri, entitlements, GetMachineId(), credential, new LeaStorageStrategy(), (DateTime date) => (!(date == DateTime.MaxValue)) ? date.AddDays(1.0) : date);
		}

		public static (Entitlement Patch, Entitlement Remote, Entitlement Federal) FindEntitlements(IReadOnlyCollection<Entitlement> entitlements)
		{
			Argument.NotNull(entitlements, "entitlements");
			return FindEntities(entitlements, l => l.Name);
		}

		public static (ConsumedLicense Patch, ConsumedLicense Remote, ConsumedLicense Federal) FindLicenses(IReadOnlyCollection<ConsumedLicense> licenses)
		{
			Argument.NotNull(licenses, "licenses");
			var (consumedLicense, consumedLicense2, consumedLicense3) = FindEntities(licenses, l => l.Name);
			// A slot with no matching license gets an empty record with NoLicense, so callers
			// never see null here, unlike FindEntitlements and FindRules.
			return (consumedLicense ?? ConsumedLicense.CreateEmpty("PatchForSCCM-Standard", ServerLicenseStatus.NoLicense), consumedLicense2 ?? ConsumedLicense.CreateEmpty("PatchForSCCM-Remote", ServerLicenseStatus.NoLicense), consumedLicense3 ?? ConsumedLicense.CreateEmpty("PatchForSCCM-Federal", ServerLicenseStatus.NoLicense));
		}

		public static (SeatConsumptionRule Patch, SeatConsumptionRule Remote, SeatConsumptionRule Federal) FindRules(IReadOnlyCollection<SeatConsumptionRule> rules)
		{
			return FindEntities(rules, r => r.EntitlementName);
		}

		public static Credential GetLeaCredential()
		{
			if (!CredentialController.TryLoadCredential("LSCredential", null, out var credential))
			{
				return null;
			}
			return credential;
		}

		public static void ValidateRules(IReadOnlyCollection<SeatConsumptionRule> rules)
		{
			// A rule consumes seats when it asks for a positive count or for -1. A null rule, zero
			// or any other negative count consumes none.
			bool willConsumeSeats(SeatConsumptionRule rule)
			{
				if (rule != null)
				{
					if (rule.SeatsToConsume <= 0)
					{
						return rule.SeatsToConsume == -1;
					}
					return true;
				}
				return false;
			}
			Argument.NotNull(rules, "rules");
			var (patchRule, remoteRule, federalRule) = FindRules(rules);
			// Federal seats cannot be used alone; a standard or remote rule must also consume
			// seats.
			if (willConsumeSeats(federalRule) && !willConsumeSeats(patchRule) && !willConsumeSeats(remoteRule))
			{
				throw new LeaException(ServerLicenseStatus.InsufficientSeats);
			}
			// Standard and remote cannot both consume seats.
			if (willConsumeSeats(remoteRule) && willConsumeSeats(patchRule))
			{
				throw new LeaException(ServerLicenseStatus.NegativeSeats);
			}
			// Remote may take at most one seat, and -1 is refused for it.
			if (remoteRule?.SeatsToConsume > 1 || remoteRule?.SeatsToConsume == -1)
			{
				throw new LeaException(ServerLicenseStatus.NegativeSeats);
			}
		}

		internal static StorageOnlyLeaClient CreateStorageOnly()
		{
			return new StorageOnlyLeaClient(GetMachineId(), new LeaStorageStrategy(), (DateTime date) => (!(date == DateTime.MaxValue)) ? date.AddDays(1.0) : date);
		}

		internal static bool IsFederalEntitlement(string name)
		{
			// This is a prefix match, so longer names that begin with the federal name also match.
			// A null name gives false.
			return name?.StartsWith("PatchForSCCM-Federal", StringComparison.Ordinal) ?? false;
		}

		internal static bool IsPatchEntitlement(string name)
		{
			return name?.StartsWith("PatchForSCCM-Standard", StringComparison.Ordinal) ?? false;
		}

		internal static bool IsRemoteEntitlement(string name)
		{
			return name?.StartsWith("PatchForSCCM-Remote", StringComparison.Ordinal) ?? false;
		}

		private static (T, T, T) FindEntities<T>(IReadOnlyCollection<T> entities, Func<T, string> getName) where T : class
		{
			Argument.NotNull(entities, "entities");
			T patch = default(T);
			T remote = default(T);
			T federal = default(T);
			// A name that matches no prefix is skipped. When several entities fall into one slot,
			// the last one enumerated wins.
			foreach (T entity in entities)
			{
				string name = getName(entity);
				if (IsPatchEntitlement(name))
				{
					patch = entity;
				}
				else if (IsRemoteEntitlement(name))
				{
					remote = entity;
				}
				else if (IsFederalEntitlement(name))
				{
					federal = entity;
				}
			}
			return (patch, remote, federal);
		}
	}
}
