/*
 * Hosts an XML editor below an instruction label, passing the editor's text, dirty flag and the
 * label text straight through as properties, and splitting the text into lines for Commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SYVIRIO.UserControls.STControls;

namespace SYVIRIO.Forms
{
    public sealed partial class InstallScriptEditor : STUserControl
    {
        public InstallScriptEditor()
        {
            InitializeComponent();
        }

        public IList<string> Commands
        {
            get
            {
                // "\r\n" is listed first so Windows line endings match whole, leaving no stray
                // "\r"; empty lines are dropped, so "a\r\n\r\nb" gives ["a", "b"], while
                // whitespace-only lines are kept.
                return editor.XmlText.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }
        }

        public string Content
        {
            get
            {
                return editor.XmlText;
            }
            set
            {
                editor.XmlText = value;
            }
        }

        public string Instructions
        {
            get
            {
                return lblInstructions.Text;
            }
            set
            {
                lblInstructions.Text = value;
            }
        }

        public Boolean IsDirty
        {
            get
            {
                return editor.IsDirty;
            }
            set
            {
                editor.IsDirty = value;
            }
        }

        public void Initialize()
        {
            // Starts the editor with empty text.
            editor.Initialize(String.Empty, false, false);
        }
    }
}
