/*
 * Converts a managed custom action into its native layout: the action type is copied, while the
 * command text and, if present, the patch specifier are handed to the holder, and the struct keeps
 * only the pointers it returns.
 */
using System.Runtime.InteropServices;
using MELRERO.Engines.Interop;

namespace MELRERO.Deployment.Packaging
{
    /// <summary>
    /// A command or file that the deployment runs around a patch; built from <see cref="CustomActionParameter"/>.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    unsafe internal struct ST_CustomAction
    {
        /// <summary>
        /// The layout is sequential with 8-byte packing, so the field order is the native layout
        /// and must not change.
        /// </summary>
        internal CustomActionType CustomActionType;
        internal char* CommandOrFile;
        internal ST_PatchSpecifier* PatchSpecifier;

        internal static ST_CustomAction Create(GCHandleHolder handles, CustomActionParameter parameter)
        {
            // A null patch specifier becomes a null pointer; otherwise it is first converted by
            // ST_InitializeParameters2.ToNative and then copied into holder memory.
            return new ST_CustomAction
            {
                CustomActionType = parameter.CustomActionType,
                CommandOrFile = handles.Alloc(parameter.CommandOrFile),
                PatchSpecifier = parameter.PatchSpecifier == null ? null : (ST_PatchSpecifier*)handles.Alloc(ST_InitializeParameters2.ToNative(parameter.PatchSpecifier))
            };
        }
    }
}
