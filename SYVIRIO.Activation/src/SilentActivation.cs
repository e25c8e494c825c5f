/*
 * Runs activation without the form. Raw key strings become STActivationItem objects via Create and
 * go to ActivateStAsync, while trial activation passes straight to the controller.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SYVIRIO.Activation
{
    internal static class SilentActivation
    {
        #region Internal Methods

        internal static Task<STActivationResultWithMessage> ActivateSTOnlineAsync(IEnumerable<string> keys) =>
            STActivationController.ActivateStAsync(keys.Select(STActivationItem.Create).ToArray( ));

        internal static Task<STActivationResultWithMessage> ActivateTrialAsync( ) =>
            STActivationController.ActivateTrialAsync( );

        #endregion
    }
}
