/*
 * A DevExpress text editor for passwords. It keeps the real characters in a SecureString inside a
 * nested mask box and displays only one mask character per stored character. The mask box
 * intercepts typed characters, Backspace, Delete and pastes. It edits the SecureString at the
 * caret or selection and rewrites the parent's text from BuildMaskedString.
 * SetPassword(SecureString) also shows a fixed 16-character placeholder. The next focus clears
 * both that placeholder and the stored password. The control is its own UI Automation provider,
 * and its value pattern reports only the mask string.
 */
using System;
using System.ComponentModel;
using System.Security;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace SYVIRIO.UserControls.STControls {
    [ToolboxItem(true)]
    public sealed class STPasswordBox : TextEdit, IValueProvider, IRawElementProviderSimple {
        /// <summary>
        /// This stays null in design mode, because the constructor only builds the 16-character
        /// placeholder outside it.
        /// </summary>
        private readonly string _initialPasswordMask;
        private bool _isDummySet;
        /// <summary>
        /// This is set only when the base editor calls CreateMaskBoxInstance; the password members
        /// read it without a null check.
        /// </summary>
        private STPasswordMaskBox _maskBox;

        public STPasswordBox() {
            base.Properties.PasswordChar = '●';
            if (!ControlExtensions.IsActuallyDesignMode()) {
                _initialPasswordMask = new string('●', 16);
            }
        }

        public event EventHandler PasswordChanged;

        public bool IsPasswordEmpty {
            get {
                return PasswordLength == 0;
            }
        }

        [Browsable(false)]
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int PasswordLength {
            get {
                return _maskBox.PasswordLength;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SecureString SecurePassword {
            get {
                return _maskBox.SecurePassword;
            }
        }

        [Browsable(false)]
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new string Text {
            // Hides the base Text: the result is built from the stored password's length, not read
            // from the visible text, so it stays a mask string even while the placeholder is
            // shown.
            get {
                return _maskBox.BuildMaskedString();
            }
        }

        public void Clear() {
            _maskBox.SetSecurePassword(null);
        }

        [SecurityCritical]
        public void SetPassword(string value) {
            if (value == null) {
                value = string.Empty;
            }

            // SetSecurePassword stores a copy, so disposing this temporary string does not affect
            // the stored password. Unlike the SecureString overload, this one shows no
            // placeholder.
            using (SecureString password = new SecureString()) {
                foreach (char c in value) {
                    password.AppendChar(c);
                }
                _maskBox.SetSecurePassword(password);
            }
        }

        [SecurityCritical]
        public void SetPassword(SecureString value) {
            _maskBox.SetSecurePassword(value);
            // This runs after SetSecurePassword has written the real-length mask and overwrites it
            // with the fixed-length placeholder.
            base.Text = _initialPasswordMask;
            _isDummySet = true;
        }

        protected override TextBoxMaskBox CreateMaskBoxInstance() {
            return _maskBox = new STPasswordMaskBox(this);
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                _maskBox.Dispose();
                _maskBox = null;
            }
            base.Dispose(disposing);
        }

        protected override void OnGotFocus(EventArgs e) {
            base.OnGotFocus(e);
            // The placeholder flag makes the first focus after SetPassword(SecureString) discard
            // the stored password, so the user starts typing into an empty box.
            if (_isDummySet) {
                RemoveDummyPassword();
            }
        }

        /// <summary>
        /// base.OnTextChanged is not called, so text changes are reported only as PasswordChanged,
        /// with this control as the sender.
        /// </summary>
        protected override void OnTextChanged(EventArgs e) {
            OnPasswordChanged(this, e);
        }

        protected override void WndProc(ref Message msg) {
            // When the clipboard has text, message 770 is routed into the mask-box paste and never
            // reaches the base. Other messages are offered to the automation provider first and go
            // to the base only if it does not handle them.
            if ((msg.Msg == 770) && Clipboard.ContainsText()) {
                PasteFromClipboard();
            } else if (!AutomationProvider.AutomationProviderWndProc(this, ref msg)) {
                base.WndProc(ref msg);
            }
        }

        public override string ToString() {
            return Text;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
            // Both paste shortcuts go through the mask box and return true, so the base never
            // inserts clipboard text into the visible text.
            if ((keyData == (Keys.Shift | Keys.Insert)) || (keyData == (Keys.Control | Keys.V))) {
                PasteFromClipboard();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnEnabledChanged(EventArgs e) {
            base.OnEnabledChanged(e);
            ToggleColors();
        }

        public object GetPatternProvider(int patternId) {
            if (patternId == ValuePatternIdentifiers.Pattern.Id) {
                return this;
            }

            return null;
        }

        public object GetPropertyValue(int propertyId) {
            if (propertyId == AutomationElementIdentifiers.ClassNameProperty.Id) {
                return "STPasswordBox";
            }
            if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id) {
                return ControlType.DataItem.Id;
            }
            if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id) {
                return Enabled;
            }
            if (propertyId == AutomationElementIdentifiers.NameProperty.Id) {
                return Name;
            }
            if (propertyId == AutomationElementIdentifiers.BoundingRectangleProperty.Id) {
                return Bounds;
            }
            if (propertyId == AutomationElementIdentifiers.IsContentElementProperty.Id) {
                return true;
            }
            if (propertyId == AutomationElementIdentifiers.IsControlElementProperty.Id) {
                return true;
            }
            if (propertyId == AutomationElementIdentifiers.IsValuePatternAvailableProperty.Id) {
                return true;
            }
            if (propertyId == AutomationElementIdentifiers.IsPasswordProperty.Id) {
                return true;
            }
            // Properties not listed here return null.
            return null;
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IRawElementProviderSimple HostRawElementProvider {
            get {
                if (IsHandleCreated) {
                    return AutomationInteropProvider.HostProviderFromHandle(Handle);
                }

                // Before the window handle exists there is no host provider to ask for, so the
                // control returns itself.
                return this;
            }
        }

        public ProviderOptions ProviderOptions {
            get {
                return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;
            }
        }

        public bool IsReadOnly {
            get {
                return ReadOnly;
            }
        }

        /// <summary>
        /// An automation SetValue goes through SetPassword(string), so it stores the value without
        /// showing the placeholder.
        /// </summary>
        public void SetValue(string value) {
            SetPassword(value);
        }

        string IValueProvider.Value {
            get {
                string value = string.Empty;
                // The text is read through Invoke on the control's thread, and automation clients
                // only ever receive the mask string.
                Invoke(new MethodInvoker(delegate() { value = Text; }));
                return value;
            }
        }

        private void OnPasswordChanged(object sender, EventArgs e) {
            PasswordChanged?.Invoke(sender, e);
        }

        private void PasteFromClipboard() {
            string text = Clipboard.GetText();
            _maskBox.ApplyPastedValue(text);
            base.Text = _maskBox.BuildMaskedString();
            // The caret moves to the end after a paste, wherever the paste was inserted.
            base.SelectionStart = base.Text.Length;
        }

        private void RemoveDummyPassword() {
            _maskBox.SetSecurePassword(null);
            base.Text = string.Empty;
            _isDummySet = false;
        }

        /// <summary>
        /// Runs on every change of Enabled. Enabled uses the skin's window colors, and disabled
        /// uses the skin's DisabledText and DisabledControl entries.
        /// </summary>
        private void ToggleColors() {
            Skin skin = CommonSkins.GetSkin(UserLookAndFeel.Default.ActiveLookAndFeel);
            if (Enabled) {
                SkinColors colors = skin.Colors;
                ForeColor = colors.GetColor(CommonColors.WindowText);
                BackColor = colors.GetColor(CommonColors.Window);
            } else {
                ForeColor = skin.Colors["DisabledText"];
                BackColor = skin.Colors["DisabledControl"];
            }
        }

        /// <summary>
        /// Keeps the visible text equal in length to _password. Each edit changes the SecureString
        /// at the caret or selection and then rewrites the parent's text with mask characters.
        /// </summary>
        private sealed class STPasswordMaskBox : TextBoxMaskBox {
            /// <summary>
            /// Clearing this flag after a handled character makes ProcessKeyMessage swallow the
            /// next key message, so the text box never inserts the real character.
            /// </summary>
            private bool _shouldDisplayCurrentChar;
            private SecureString _password;
            /// <summary>
            /// ApplyPastedValue turns this off so the visible text is rebuilt once after the whole
            /// paste, not once per character.
            /// </summary>
            private bool _shouldUpdateVisibleMask = true;
            internal const char PasswordMask = '●';

            internal STPasswordMaskBox(TextEdit ownerEdit) : base(ownerEdit) {
                _password = new SecureString();
            }

            internal int PasswordLength {
                get {
                    return _password.Length;
                }
            }

            internal SecureString SecurePassword {
                get {
                    return _password;
                }
            }

            protected override bool IsInputKey(Keys keyData) {
                if ((keyData & Keys.KeyCode) == Keys.Delete) {
                    // A selection covering the whole password clears everything. A partial
                    // selection removes that many characters at its start; example: "abcde" with
                    // start 1 and length 2 becomes "ade". With no selection, the character at the
                    // caret is removed. Returning true marks Delete as an input key, so it still
                    // reaches the text box's normal handling.
                    if (MaskBoxSelectionLength == _password.Length) {
                        _password.Clear();
                        Parent.Text = string.Empty;
                        return true;
                    }
                    if (MaskBoxSelectionLength > 0) {
                        for (int i = 0; i < MaskBoxSelectionLength; i++) {
                            if (MaskBoxSelectionStart < _password.Length) {
                                _password.RemoveAt(MaskBoxSelectionStart);
                            }
                        }
                        return true;
                    }
                    if (MaskBoxSelectionStart < _password.Length) {
                        _password.RemoveAt(MaskBoxSelectionStart);
                        return true;
                    }
                }

                return base.IsInputKey(keyData);
            }

            protected override void Dispose(bool disposing) {
                if (disposing) {
                    if (_password != null) {
                        _password.Dispose();
                    }
                    _password = null;
                }
                base.Dispose(disposing);
            }

            protected override bool IsInputChar(char charCode) {
                // When the base rejects the character, the flag is set so the key message is not
                // swallowed.
                if (!base.IsInputChar(charCode)) {
                    _shouldDisplayCurrentChar = true;
                    return false;
                }

                int startPosition = MaskBoxSelectionStart;
                int replaceSectionLength = MaskBoxSelectionLength;

                Keys keys = (Keys)charCode;
                // Only printable characters are stored; surrogate halves and control characters
                // other than Backspace are dropped, but true is still returned for them.
                if ((!char.IsControl(charCode) && !char.IsHighSurrogate(charCode)) && !char.IsLowSurrogate(charCode)) {
                    AddPasswordCharacter(charCode, replaceSectionLength, startPosition);
                } else if (keys == Keys.Back) {
                    HandleBackspaceKey(replaceSectionLength, startPosition);
                }

                return true;
            }

            protected override bool ProcessKeyMessage(ref Message m) {
                // After a character has been swallowed, the flag is reset so later key messages
                // pass through again.
                if (_shouldDisplayCurrentChar) {
                    return base.ProcessKeyMessage(ref m);
                }
                _shouldDisplayCurrentChar = true;
                return true;
            }

            internal void ApplyPastedValue(string clipboard) {
                _shouldUpdateVisibleMask = false;
                int pasteStart = MaskBoxSelectionStart;
                // The characters are fed in reverse, and each time the caret is reset to
                // pasteStart, so each one lands before the one inserted last and the text keeps
                // its order. Example: pasting "ab" at position 2 of "xyzw" gives "xybzw" and then
                // "xyabzw".
                for (int c = clipboard.Length - 1; c >= 0; c--) {
                    MaskBoxSelectionStart = pasteStart;
                    IsInputChar(clipboard[c]);
                }
                _shouldUpdateVisibleMask = true;
            }

            internal string BuildMaskedString() {
                return new string(PasswordMask, _password.Length);
            }

            [SecurityCritical]
            internal void SetSecurePassword(SecureString value) {
                if (_password != null) {
                    _password.Dispose();
                }
                // Null gives an empty password. A non-null value is copied, so the caller keeps
                // ownership of it and must still dispose it.
                _password = value == null ? new SecureString() : value.Copy();
                Parent.Text = BuildMaskedString();
            }

            /// <summary>
            /// The selection is replaced first, then c is inserted at startPosition and the caret
            /// moves one place past it. Example: with "abc" and a selection of start 1 and length
            /// 1, typing 'x' gives "ac", then "axc", with the caret at 2.
            /// </summary>
            private void AddPasswordCharacter(char c, int replaceSectionLength, int startPosition) {
                if (replaceSectionLength > 0) {
                    if (replaceSectionLength == _password.Length) {
                        _password.Clear();
                        MaskBoxSelectionLength = 0;
                        MaskBoxSelectionStart = 0;
                        Parent.Text = string.Empty;
                    } else {
                        for (int i = 0; i < replaceSectionLength; i++) {
                            if (startPosition < _password.Length) {
                                _password.RemoveAt(startPosition);
                            }
                        }
                    }
                }
                if (startPosition == _password.Length) {
                    _password.AppendChar(c);
                } else {
                    _password.InsertAt(startPosition, c);
                }
                if (_shouldUpdateVisibleMask) {
                    Parent.Text = BuildMaskedString();
                }
                _shouldDisplayCurrentChar = false;
                startPosition++;
                MaskBoxSelectionStart = startPosition;
            }

            private void HandleBackspaceKey(int selectionLength, int startPosition) {
                // With no selection, the character before the caret is removed; example: "abc"
                // with the caret at 2 becomes "ac" with the caret at 1. A selection covering the
                // whole password clears it, and a partial selection is removed from its start.
                // Backspace at position 0 with no selection changes nothing, but the key message
                // is still swallowed.
                if (selectionLength == 0 && startPosition > 0) {
                    startPosition--;
                    _password.RemoveAt(startPosition);
                    Parent.Text = BuildMaskedString();
                    MaskBoxSelectionStart = startPosition;
                } else if (selectionLength == _password.Length) {
                    _password.Clear();
                    Parent.Text = string.Empty;
                    MaskBoxSelectionStart = 0;
                } else if (selectionLength > 0) {
                    for (int i = 0; i < selectionLength; i++) {
                        if (MaskBoxSelectionStart < _password.Length) {
                            _password.RemoveAt(MaskBoxSelectionStart);
                        }
                    }
                    Parent.Text = BuildMaskedString();
                    MaskBoxSelectionLength = 0;
                    MaskBoxSelectionStart = startPosition;
                }
                _shouldDisplayCurrentChar = false;
            }
        }
    }
}
