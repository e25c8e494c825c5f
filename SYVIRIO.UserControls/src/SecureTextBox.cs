using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security;
using System.Runtime.InteropServices;
using MELRERO.Core;
using MELRERO.Core.Security;
using SYVIRIO.Controllers;

namespace SYVIRIO.UserControls
{
	/// <summary>
	/// Masked text box whose real entry lives only in a SecureString; the visible Text holds
	/// nothing but mask characters, so reading Text never yields the secret.
	/// </summary>
	public class SecureTextBox : TextBox
	{
		readonly string _placeholder;

		SecureString _secureEntry;
		IContainer components;
		bool _firstEdit = true;

		public SecureTextBox()
		{
			InitializeComponent();
			this.UseSystemPasswordChar = true;
			// Twelve mask characters are shown for any loaded non-empty value, so the display
			// never reveals the stored length.
			_placeholder = new String(this.PasswordChar, 12);
		}

		/// <summary>
		/// Gets an indication if this textbox is empty
		/// </summary>
		public bool IsEmpty
		{
			get { return _secureEntry == null || _secureEntry.Length == 0; }
		}

		public SecureData SecureData
		{
			get
			{
				if (_secureEntry == null)
				{
					_secureEntry = new SecureString();
				}
				return _secureEntry.ToSecureData();
			}
			set
			{
				Argument.NotNull(value, "value");

				_secureEntry = value.FromSecureData();
				Text = value.Length == 0 ? string.Empty : _placeholder;
				// Setting a value restarts the edit cycle, so the next key replaces the
				// placeholder instead of editing it.
				_firstEdit = true;
			}
		}

		/// <summary>
		/// Clears out the contents of this SecureTextBox
		/// </summary>
		public void Clear()
		{
			if (_secureEntry == null)
			{
				_secureEntry = new SecureString();
			}
			_secureEntry.Clear();
			Text = string.Empty;
		}

		/// <summary>
		/// Gets an indication if the secure text in this textbox matches the specified secure text
		/// </summary>
		/// <param name="other">Another SecureTextBox to compare with</param>
		/// <returns>True if the entry in the two textboxes match</returns>
		internal bool Matches(SecureTextBox other)
		{
			Argument.NotNull(other, "other");

			// Both sides are rebuilt from SecureData so the comparison works on plain
			// SecureStrings, and the plaintext only exists inside SecureStringEqual.
			return SecureStringEqual(SecureData.FromSecureData(), other.SecureData.FromSecureData());
		}

		protected override void Dispose(bool disposing)
		{
			// The secure entry is released only when components exists, which InitializeComponent
			// always sets up.
			if (disposing && components != null)
			{
				if (_secureEntry != null)
				{
					_secureEntry.Dispose();
					_secureEntry = null;
				}
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Delete never reaches OnKeyPress, so it has to be handled here; returning true keeps the
		/// default edit from changing Text out of step with the secure entry.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			try
			{
				//Check to see if the key entered is a delete button
				if ((keyData & Keys.KeyCode) == Keys.Delete)
				{
					if (_firstEdit)
					{
						if (_secureEntry == null)
						{
							_secureEntry = new SecureString();
						}
						_secureEntry.Clear();
						Text = string.Empty;
						_firstEdit = false;
					}
					else if (this.SelectionLength == _secureEntry.Length)
					{
						//Remove all text in the control
						_secureEntry.Clear();
					}
					else if (this.SelectionLength > 0)
					{
						//Delete characters depending on how many are selected in the control
						for (int i = 0; i < this.SelectionLength; i++)
						{
							// Every removal moves the next character down to SelectionStart, so
							// the same index is removed repeatedly.
							_secureEntry.RemoveAt(SelectionStart);
						}
					}
					else if ((keyData & Keys.Delete) == Keys.Delete && SelectionStart < this.Text.Length)
					{
						//If the delete button is being pressed, remove next character
						_secureEntry.RemoveAt(SelectionStart);
					}
					return true;
				}
			}
			catch (ArgumentOutOfRangeException e)
			{
				HandleCritialFailure(e);
			}
			return base.IsInputKey(keyData);
		}

		//Overrides the keypress event in order to prevent user from entering
		//any accidental characters or using the paste function of the solution
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			Argument.NotNull(e, "e");

			try
			{
				int insertionPoint = SelectionStart;
				//Determine whether this key press is a backspace and if so delete most recent input
				if (e.KeyChar == (char)Keys.Back)
				{
					if (_firstEdit)
					{
						//If this is the first keypress of this cycle, clear out the existing input
						if (_secureEntry == null)
						{
							_secureEntry = new SecureString();
						}
						_secureEntry.Clear();
						Text = string.Empty;
						_firstEdit = false;
					}
					else if (SelectionLength == 0 && insertionPoint > 0 && insertionPoint <= _secureEntry.Length)
					{
						//If a character exists directly before the there is no selection indicated, delete the character 
						//directly preceding the insertion cursor
						insertionPoint--;
						_secureEntry.RemoveAt(insertionPoint);
						// Text is rebuilt from the secure length, which keeps its length and the
						// caret position matched to the secure entry.
						Text = new String('*', _secureEntry.Length);
						SelectionStart = insertionPoint;
					}
					else if (this.SelectionLength > 0)
					{
						//There is a selection indicated in the control
						//Delete all selected characters
						for (int i = 0; i < this.SelectionLength; i++)
						{
							_secureEntry.RemoveAt(SelectionStart);
						}
						Text = new String('*', _secureEntry.Length);
						SelectionStart = insertionPoint;
					}
					//else this is the beginning of the field, there's nothing to delete
					e.Handled = true;
					return;
				}
				else if (!Char.IsControl(e.KeyChar) && !Char.IsHighSurrogate(e.KeyChar) && !Char.IsLowSurrogate(e.KeyChar) && IsInputChar(e.KeyChar))
				{
					// The first printable key after a load replaces the whole entry, and
					// insertionPoint is reset because the placeholder caret position has no
					// meaning in the real entry.
					if (_firstEdit)
					{
						//If this is the first edit of this cycle, clear out the field to better mimic 
						//standard password behavior
						if (_secureEntry == null)
						{
							_secureEntry = new SecureString();
						}
						_secureEntry.Clear();
						Text = string.Empty;
						_firstEdit = false;
						insertionPoint = 0;
					}
					if (SelectionLength > 0)
					{
						//Remove all selected text (but maintain the insertion point)
						for (int i = 0; i < this.SelectionLength; i++)
						{
							_secureEntry.RemoveAt(SelectionStart);
						}
					}
					// When the caret is at the end it appends; otherwise it inserts at the caret.
					if (insertionPoint == _secureEntry.Length)
					{
						//If the insert is at the end of the control, just append normally
						_secureEntry.AppendChar(e.KeyChar);
					}
					else
					{
						//Insert the character at the indicated point
						_secureEntry.InsertAt(insertionPoint, e.KeyChar);
					}
					Text = new String('*', _secureEntry.Length);
					insertionPoint++;
					SelectionStart = insertionPoint;
					e.Handled = true;
					return;
				}
			}
			catch (ArgumentOutOfRangeException e2)
			{
				// Index errors mean Text and the secure entry have drifted apart, so both are
				// cleared to bring them back together.
				HandleCritialFailure(e2);
			}
			// Keys not handled above, such as control characters, go to the default handling.
			base.OnKeyPress(e);
		}

		//Overriden key commands to prevent copying/pasting
		protected override void WndProc(ref Message m)
		{
			//Disallow Paste command
			if (m.Msg == 0x0302)
			{
				return;
			}

			//Disallow Copy command
			if (m.Msg == 0x0301)
			{
				return;
			}

			//Disallow Cut command
			if (m.Msg == 0x0300)
			{
				return;
			}

			//Disallow context menu
			if (m.Msg == 0x007B)
			{
				return;
			}
			base.WndProc(ref m);
		}

		static bool SecureStringEqual(SecureString ss1, SecureString ss2)
		{
			IntPtr bstr1 = IntPtr.Zero;
			IntPtr bstr2 = IntPtr.Zero;
			try
			{
				bstr1 = Marshal.SecureStringToBSTR(ss1);
				bstr2 = Marshal.SecureStringToBSTR(ss2);
				// A BSTR stores its byte length in the four bytes just before the pointer, so for
				// example "abc" reads as 6 because each UTF-16 character takes two bytes.
				int length1 = Marshal.ReadInt32(bstr1, -4);
				int length2 = Marshal.ReadInt32(bstr2, -4);
				if (length1 != length2)
				{
					return false;
				}
				// The loop runs over bytes, not characters, because both lengths are byte counts.
				for (int x = 0; x < length1; ++x)
				{
					byte b1 = Marshal.ReadByte(bstr1, x);
					byte b2 = Marshal.ReadByte(bstr2, x);
					if (b1 != b2)
					{
						return false;
					}
				}
				return true;
			}
			finally
			{
				if (bstr2 != IntPtr.Zero)
				{
					Marshal.ZeroFreeBSTR(bstr2);
				}
				if (bstr1 != IntPtr.Zero)
				{
					Marshal.ZeroFreeBSTR(bstr1);
				}
			}
		}

		void HandleCritialFailure(Exception e)
		{
			_secureEntry.Clear();
			this.Text = string.Empty;
			//If this exception happens, then there must have been a bug somewhere in the control override
			//code, so log the failure
			Logging.WriteLog(e.Message);
		}

		void InitializeComponent()
		{
			this.components = new Container();
		}
	}
}
