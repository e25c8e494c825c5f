/*
 * Handler signature for requests for time scale rulers, given sender and args.
 */
namespace DevExpress.Xpf.Scheduling.Internal {
	public delegate void RequestTimeScaleRulersHandler(object sender, RequestTimeScaleRulersEventArgs e);
}
