/*
 * Wraps a rich edit command factory so that every command id except PasteSelection goes to the
 * wrapped service, while PasteSelection gets a paste command that inserts only the clipboard's
 * plain text at the caret. The paste command keeps its base class's flow and replaces only the
 * inner insert command it creates; that inner command's ForceExecute does not read its paste
 * source or UI state.
 */
using System.Windows.Forms;
using DevExpress.Office.Commands;
using DevExpress.Office.Commands.Internal;
using DevExpress.Utils.Commands;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Commands;
using DevExpress.XtraRichEdit.Commands.Internal;
using DevExpress.XtraRichEdit.Services;
using MELRERO.Core;

namespace SYVIRIO.Forms
{
    internal sealed class CustomRichEditCommandFactoryService : IRichEditCommandFactoryService
    {
        private readonly RichEditControl _control;
        private readonly IRichEditCommandFactoryService _service;

        internal CustomRichEditCommandFactoryService(RichEditControl control,
            IRichEditCommandFactoryService service)
        {
            // Both are checked here because CreateCommand needs the service for every other id and
            // the control for each paste.
            Argument.NotNull(control, "control");
            Argument.NotNull(service, "service");

            _control = control;
            _service = service;
        }

        public RichEditCommand CreateCommand(RichEditCommandId id)
        {
            if (id != RichEditCommandId.PasteSelection)
            {
                return _service.CreateCommand(id);
            }

            // A new command is built on each call, bound to the control given at construction.
            return new CustomPasteSelectionCommand(_control);
        }

        private sealed class CustomPasteSelectionCommand : PasteSelectionCommand
        {
            public CustomPasteSelectionCommand(IRichEditControl control)
                : base(control)
            {
            }

            protected override RichEditCommand CreateInsertObjectCommand()
            {
                // This is the single place where the custom insert step enters the base paste
                // flow.
                return new CustomPasteSelectionCoreCommand(Control, new ClipboardPasteSource());
            }
        }

        private sealed class CustomPasteSelectionCoreCommand : PasteSelectionCoreCommand
        {
            public CustomPasteSelectionCoreCommand(IRichEditControl control, PasteSource pasteSource)
                : base(control, pasteSource)
            {
            }

            public override void ForceExecute(ICommandUIState state)
            {
                SubDocument document = (SubDocument)this.Control.Document;
                // Clipboard.GetText reads only the Unicode text format, so formatting and images
                // are dropped; when the clipboard holds no text it returns an empty string.
                document.InsertText(this.Control.Document.CaretPosition, System.Windows.Forms.Clipboard.GetText());
            }
        }
    }
}
