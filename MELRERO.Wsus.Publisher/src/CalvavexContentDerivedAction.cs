/*
 * Wraps a WSUS RequiredAction value in a read-only holder: the constructor stores it and the
 * Action property returns it unchanged.
 */
namespace MELRERO.Wsus.Publisher
{
    using System;
    using Microsoft.UpdateServices.Administration;

    public sealed class CalvavexContentDerivedAction
    {
        private readonly RequiredAction _action;

        public CalvavexContentDerivedAction(RequiredAction action)
        {
            _action = action;
        }

        public RequiredAction Action
        {
            get
            {
                return _action;
            }
        }
    }
}
