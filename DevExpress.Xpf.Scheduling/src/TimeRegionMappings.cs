/*
 * Declares the data-field mappings for time regions: those shared by all scheduler items plus
 * region type, brush, brush name and brush saving type. The Mappings list gathers every mapping
 * slot, including unset ones, and SupportsRecurrence depends on whether a recurrence field is
 * mapped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace DevExpress.Xpf.Scheduling {
	public class TimeRegionMappings : SchedulerItemBaseMappings {
		Mapping type;
		BrushSavingType brushSavingType;
		Mapping brush;
		Mapping brushName;
		[Category("Data")]
		[DefaultValue(BrushSavingType.Auto)]
		public BrushSavingType BrushSavingType {
			get { return brushSavingType; }
			set { SetProperty(ref brushSavingType, value, "BrushSavingType"); }
		}
		[Category("Data")]
		public Mapping Brush {
			get { return brush; }
			set { SetProperty(ref brush, value, "Brush"); }
		}
		[Category("Data")]
		public Mapping BrushName {
			get { return brushName; }
			set { SetProperty(ref brushName, value, "BrushName"); }
		}
		[Category("Data")]
		public Mapping Type {
			get { return type; }
			set { SetProperty(ref type, value, "Type"); }
		}
		/// <summary>
		/// BrushSavingType is not a Mapping, so it is not in this list.
		/// </summary>
		protected override IEnumerable<Mapping> Mappings {
			get { return new Mapping[] {
				Id,
				End,
				RecurrenceInfo,
				ResourceId,
				QueryStart,
				QueryEnd,
				Start,
				TimeZoneId,
				Type,
				Brush,
				BrushName
			};
			}
		}
		/// <summary>
		/// True only when a recurrence field is mapped.
		/// </summary>
		internal bool SupportsRecurrence { get { return RecurrenceInfo != null; } }
	}
}
