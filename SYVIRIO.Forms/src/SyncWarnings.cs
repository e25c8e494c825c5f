namespace SYVIRIO.Forms
{
	using System.Linq;
	using System.Collections.Generic;

	/// <summary>
	/// Form class used to inform the user that some updates may not sync.
	/// </summary>
	internal sealed partial class SyncWarnings : UserControls.STControls.STForm
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SyncWarnings"/> class.
		/// </summary>
		/// <param name="warnings">
		/// Collection of warnings.
		/// </param>
		internal SyncWarnings(IReadOnlyCollection<string> warnings)
		{
			this.InitializeComponent();
			// Copies the items into the list box. Passing null throws here, and an empty
			// collection leaves the list blank.
			this.lstWarnings.Items.AddRange(warnings.ToArray());
		}
	}
}
