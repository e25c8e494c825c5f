/*
 * Builds the built-in label and status descriptors from short names. Each descriptor prefixes its
 * name and looks up, by reflection, an id constant on DefaultItemIds, a brush name constant on
 * DefaultBrushNames and a caption value of SchedulerStringId, storing both the values and the
 * member names found. Every name must therefore exist under all of those prefixes, or construction
 * throws.
 */
using System;
using System.Reflection;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduling;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.Data;

namespace DevExpress.Xpf.Scheduling.Internal {
	public class DefaultItemsGenerator {
		public static DefaultLabelItemInfo[] CreateLabels() {
			return new[] { 
				new DefaultLabelItemInfo("None"),
				new DefaultLabelItemInfo("Important"),
				new DefaultLabelItemInfo("Business"),
				new DefaultLabelItemInfo("Personal"),
				new DefaultLabelItemInfo("Vacation"),
				new DefaultLabelItemInfo("MustAttend"),
				new DefaultLabelItemInfo("TravelRequired"),
				new DefaultLabelItemInfo("NeedsPreparation"),
				new DefaultLabelItemInfo("Birthday"),
				new DefaultLabelItemInfo("Anniversary"),
				new DefaultLabelItemInfo("PhoneCall")
			};
		}
		public static DefaultStatusItemInfo[] CreateStatuses() {
			return new[] { 
				new DefaultStatusItemInfo("Free"),
				new DefaultStatusItemInfo("Tentative"),
				new DefaultStatusItemInfo("Busy"),
				new DefaultStatusItemInfo("OutOfOffice"),
				new DefaultStatusItemInfo("WorkingElsewhere"),
			};
		}
		/// <summary>
		/// Reads a public static field by name; a missing field leaves fieldInfo null and GetValue
		/// throws, and the cast fails if the field's type is not T.
		/// </summary>
		static T GetConst<T>(Type type, string member) {
			var fieldInfo = type.GetField(member, BindingFlags.Public | BindingFlags.Static);
			return (T)fieldInfo.GetValue(null);
		}
		/// <summary>
		/// Returns the same text as member, but only after the field is found; a missing field
		/// makes the Name access throw.
		/// </summary>
		static string GetConstName(Type type, string member) {
			var fieldInfo = type.GetField(member, BindingFlags.Public | BindingFlags.Static);
			return fieldInfo.Name;
		}
		/// <summary>
		/// Enum.Parse here is case-sensitive and throws ArgumentException for an unknown name.
		/// </summary>
		static T GetEnum<T>(Type type, string member) {
			return (T)Enum.Parse(type, member);
		}
		public class DefaultLabelItemInfo {
			public int Id { get; private set; }
			public string IdMemberName { get; private set; }
			public SchedulerStringId Caption { get; private set; }
			public string BrushName { get; private set; }
			public string BrushNameMemberName { get; private set; }
			public DefaultLabelItemInfo(string name) {
				// For "Important" this reads DefaultItemIds.LabelImportant,
				// SchedulerStringId.AppointmentLabel_Important and
				// DefaultBrushNames.LabelImportant.
				Id = GetConst<int>(typeof(DefaultItemIds), "Label" + name);
				IdMemberName = GetConstName(typeof(DefaultItemIds), "Label" + name);
				Caption = GetEnum<SchedulerStringId>(typeof(SchedulerStringId), "AppointmentLabel_" + name);
				BrushName = GetConst<string>(typeof(DefaultBrushNames), "Label" + name);
				BrushNameMemberName = GetConstName(typeof(DefaultBrushNames), "Label" + name);
			}
		}
		public class DefaultStatusItemInfo {
			public int Id { get; internal set; }
			public string IdMemberName { get; internal set; }
			public AppointmentStatusType Type { get; internal set; }
			public SchedulerStringId Caption { get; internal set; }
			public string BrushName { get; internal set; }
			public string BrushNameMemberName { get; internal set; }
			public DefaultStatusItemInfo(string name) {
				Id = GetConst<int>(typeof(DefaultItemIds), "Status" + name);
				IdMemberName = GetConstName(typeof(DefaultItemIds), "Status" + name);
				// Status captions use the Caption_ prefix, and Type parses the bare name, so each
				// status name such as Busy must also be an AppointmentStatusType member.
				Caption = GetEnum<SchedulerStringId>(typeof(SchedulerStringId), "Caption_" + name);
				Type = GetEnum<AppointmentStatusType>(typeof(AppointmentStatusType), name);
				BrushName = GetConst<string>(typeof(DefaultBrushNames), "Status" + name);
				BrushNameMemberName = GetConstName(typeof(DefaultBrushNames), "Status" + name);
			}
		}
	}
}
