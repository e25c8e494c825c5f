/*
 * Holds string keys for default brushes, grouped as resources, hatched and dotted time regions,
 * labels and statuses. Each key's value is the same text as its field name. The static arrays list
 * each group in a fixed order, so an array index can pick a key.
 */
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling {
	public static class DefaultBrushNames {
		public const string Resource1 = "Resource1";
		public const string Resource2 = "Resource2";
		public const string Resource3 = "Resource3";
		public const string Resource4 = "Resource4";
		public const string Resource5 = "Resource5";
		public const string Resource6 = "Resource6";
		public const string Resource7 = "Resource7";
		public const string Resource8 = "Resource8";
		public const string Resource9 = "Resource9";

		/// <summary>
		/// The Hatch names form one set of nine time-region keys, and the Dotted names below form a
		/// second set of nine.
		/// </summary>
		public const string TimeRegion1Hatch = "TimeRegion1Hatch";
		public const string TimeRegion2Hatch = "TimeRegion2Hatch";
		public const string TimeRegion3Hatch = "TimeRegion3Hatch";
		public const string TimeRegion4Hatch = "TimeRegion4Hatch";
		public const string TimeRegion5Hatch = "TimeRegion5Hatch";
		public const string TimeRegion6Hatch = "TimeRegion6Hatch";
		public const string TimeRegion7Hatch = "TimeRegion7Hatch";
		public const string TimeRegion8Hatch = "TimeRegion8Hatch";
		public const string TimeRegion9Hatch = "TimeRegion9Hatch";

		public const string TimeRegion1Dotted = "TimeRegion1Dotted";
		public const string TimeRegion2Dotted = "TimeRegion2Dotted";
		public const string TimeRegion3Dotted = "TimeRegion3Dotted";
		public const string TimeRegion4Dotted = "TimeRegion4Dotted";
		public const string TimeRegion5Dotted = "TimeRegion5Dotted";
		public const string TimeRegion6Dotted = "TimeRegion6Dotted";
		public const string TimeRegion7Dotted = "TimeRegion7Dotted";
		public const string TimeRegion8Dotted = "TimeRegion8Dotted";
		public const string TimeRegion9Dotted = "TimeRegion9Dotted";

		/// <summary>
		/// There are eleven label keys, starting with LabelNone.
		/// </summary>
		public const string LabelNone = "LabelNone";
		public const string LabelImportant = "LabelImportant";
		public const string LabelBusiness = "LabelBusiness";
		public const string LabelPersonal = "LabelPersonal";
		public const string LabelVacation = "LabelVacation";
		public const string LabelMustAttend = "LabelMustAttend";
		public const string LabelTravelRequired = "LabelTravelRequired";
		public const string LabelNeedsPreparation = "LabelNeedsPreparation";
		public const string LabelBirthday = "LabelBirthday";
		public const string LabelAnniversary = "LabelAnniversary";
		public const string LabelPhoneCall = "LabelPhoneCall";

		/// <summary>
		/// There are five status keys.
		/// </summary>
		public const string StatusFree = "StatusFree";
		public const string StatusTentative = "StatusTentative";
		public const string StatusBusy = "StatusBusy";
		public const string StatusOutOfOffice = "StatusOutOfOffice";
		public const string StatusWorkingElsewhere = "StatusWorkingElsewhere";

		/// <summary>
		/// Has nine entries, where index i holds Resource(i+1); for example, index 0 is Resource1
		/// and index 8 is Resource9.
		/// </summary>
		public static string[] Resources = new string[] { Resource1, Resource2, Resource3, Resource4, Resource5, Resource6, Resource7, Resource8, Resource9 };
		/// <summary>
		/// Lists all nine Hatch keys first, then all nine Dotted keys, for 18 in total; so index 9
		/// is TimeRegion1Dotted and index 17 is TimeRegion9Dotted.
		/// </summary>
		public static string[] TimeRegions = new string[] { 
			TimeRegion1Hatch,
			TimeRegion2Hatch,
			TimeRegion3Hatch,
			TimeRegion4Hatch,
			TimeRegion5Hatch,
			TimeRegion6Hatch,
			TimeRegion7Hatch,
			TimeRegion8Hatch,
			TimeRegion9Hatch,
			TimeRegion1Dotted,
			TimeRegion2Dotted,
			TimeRegion3Dotted,
			TimeRegion4Dotted,
			TimeRegion5Dotted,
			TimeRegion6Dotted,
			TimeRegion7Dotted,
			TimeRegion8Dotted,
			TimeRegion9Dotted
		};
		/// <summary>
		/// Keeps the order in which the label constants are declared, so index 0 is LabelNone and
		/// index 10 is LabelPhoneCall.
		/// </summary>
		public static string[] Labels = new string[] { LabelNone, LabelImportant, LabelBusiness, LabelPersonal, LabelVacation, LabelMustAttend, LabelTravelRequired, LabelNeedsPreparation, LabelBirthday, LabelAnniversary, LabelPhoneCall };
		/// <summary>
		/// Keeps the declaration order, so index 0 is StatusFree, index 2 is StatusBusy and index 4
		/// is StatusWorkingElsewhere.
		/// </summary>
		public static string[] Statuses = new string[] { StatusFree, StatusTentative, StatusBusy, StatusOutOfOffice, StatusWorkingElsewhere };
	}
}
