// Stand-in for the third-party Joaqs.UI library (XP-styled WinForms controls): the standard controls under the names the programs use.
using System.Drawing;
using System.Windows.Forms;

namespace Joaqs.UI
{
	public class XpButton : Button
	{
		/// <summary>
		/// Mono's button theme leaves out the text of buttons lower than 22 pixels, and the
		/// programs have many of them; their text is drawn here.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (Height < 22)
				TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
		}
	}

	public class XpComboBox : ComboBox { }

	public class XpTextBox : TextBox { }

	public class XpCheckBox : CheckBox { }

	public class XpDateTimePicker : DateTimePicker { }

	public enum InputType
	{
		Regular,
		Numerical
	}

	/// <summary>
	/// A text box that, set to Numerical, takes digits only.
	/// </summary>
	public class InputTextBox : TextBox
	{
		private InputType inputType = InputType.Regular;

		public InputType InputType
		{
			get { return inputType; }
			set { inputType = value; }
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (inputType == InputType.Numerical && !char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
				e.Handled = true;
			base.OnKeyPress(e);
		}
	}
}
