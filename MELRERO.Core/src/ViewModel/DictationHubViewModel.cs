/*
 * Creating the view model only writes an informational log entry.
 */
namespace MELRERO.Core.ViewModel
{
    class DictationHubViewModel
    {
        public DictationHubViewModel()
        {
            MELRERO.Common.Lib.Logger.Info("Inside DictationHubViewModel");
        }

    }
}
