// Stand-in for the third-party Joaqs.UI library (XP-styled WinForms controls): the standard controls under the names the programs use.
using System.Windows.Forms;

namespace Joaqs.UI
{
	public class XpButton : Button { }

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
