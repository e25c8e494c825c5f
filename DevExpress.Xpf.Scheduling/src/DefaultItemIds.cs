/*
 * Default integer ids for label items, 0 through 10, and status items, 0 through 4.
 */
namespace DevExpress.Xpf.Scheduling {
	public static class DefaultItemIds {
		public const int
			LabelNone = 0,
			LabelImportant = 1,
			LabelBusiness = 2,
			LabelPersonal = 3,
			LabelVacation = 4,
			LabelMustAttend = 5,
			LabelTravelRequired = 6,
			LabelNeedsPreparation = 7,
			LabelBirthday = 8,
			LabelAnniversary = 9,
			LabelPhoneCall = 10;

		/// <summary>
		/// Status ids reuse 0 to 4, overlapping label ids.
		/// </summary>
		public const int
			StatusFree = 0,
			StatusTentative = 1,
			StatusBusy = 2,
			StatusOutOfOffice = 3,
			StatusWorkingElsewhere = 4;
	}
}
