/*
 * A dialog that adds or edits one I/O row in the io_list of the Form1 passed to its constructor.
 * The controls and tip_forma are internal, so other code in the assembly can fill them before the
 * form is shown. SAVE first checks that the kind and type match, then checks the phone and the
 * position. It then maps the type to a code of 0, 1 or 2, rejects a kind and number pair that is
 * already in the list, and either appends a new row or rewrites the selected one. Cancel closes
 * the form without touching the list.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace rules
{
	/// <summary>
	/// Summary description for ioruls.
	/// </summary>
	public class ioruls : System.Windows.Forms.Form
	{
		/// <summary>
		/// The owning form; its io_list is the only place this dialog writes to.
		/// </summary>
		private Form1 parinte = null;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private Joaqs.UI.XpButton xpButton13;
		private Joaqs.UI.XpButton xpButton2;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// parinte must not be null; Save reads and writes the rows of its io_list.
		/// </summary>
		public ioruls(Form1 parinte)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Kept so the SAVE handler can read and change the parent's rows after the dialog has
			// been built.
			this.parinte = parinte;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit Dispose; the base class is always
			// called.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label15 = new System.Windows.Forms.Label();
			this.io_car = new Joaqs.UI.InputTextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.io_fel = new Joaqs.UI.XpComboBox();
			this.io_nr = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.io_tel = new Joaqs.UI.InputTextBox();
			this.io_strel = new Joaqs.UI.XpComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.io_tmp = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.io_poz = new Joaqs.UI.XpComboBox();
			this.xpButton13 = new Joaqs.UI.XpButton();
			this.xpButton2 = new Joaqs.UI.XpButton();
			this.label8 = new System.Windows.Forms.Label();
			this.io_tip = new Joaqs.UI.XpComboBox();
			((System.ComponentModel.ISupportInitialize)(this.io_nr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.io_tmp)).BeginInit();
			this.SuspendLayout();
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point(12, 8);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(118, 14);
			this.label15.TabIndex = 21;
			this.label15.Text = "Car";
			// 
			// io_car
			// 
			this.io_car.Location = new System.Drawing.Point(108, 6);
			this.io_car.Name = "io_car";
			this.io_car.ReadOnly = true;
			this.io_car.TabIndex = 22;
			this.io_car.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(118, 14);
			this.label1.TabIndex = 21;
			this.label1.Text = "I/O";
			// 
			// io_fel
			// 
			this.io_fel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.io_fel.Items.AddRange(new object[] {
														"I",
														"O"});
			this.io_fel.Location = new System.Drawing.Point(108, 30);
			this.io_fel.Name = "io_fel";
			this.io_fel.Size = new System.Drawing.Size(58, 21);
			this.io_fel.TabIndex = 35;
			// 
			// io_nr
			// 
			this.io_nr.Location = new System.Drawing.Point(108, 56);
			this.io_nr.Minimum = new System.Decimal(new int[] {
																  1,
																  0,
																  0,
																  0});
			this.io_nr.Name = "io_nr";
			this.io_nr.Size = new System.Drawing.Size(58, 20);
			this.io_nr.TabIndex = 36;
			this.io_nr.Value = new System.Decimal(new int[] {
																1,
																0,
																0,
																0});
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(12, 58);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(118, 14);
			this.label2.TabIndex = 21;
			this.label2.Text = "Numar";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(12, 110);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(118, 14);
			this.label3.TabIndex = 21;
			this.label3.Text = "Telefon";
			// 
			// io_tel
			// 
			this.io_tel.Location = new System.Drawing.Point(108, 108);
			this.io_tel.Name = "io_tel";
			this.io_tel.TabIndex = 22;
			this.io_tel.Text = "";
			// 
			// io_strel
			// 
			this.io_strel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.io_strel.Items.AddRange(new object[] {
														  "0",
														  "1"});
			this.io_strel.Location = new System.Drawing.Point(108, 132);
			this.io_strel.Name = "io_strel";
			this.io_strel.Size = new System.Drawing.Size(58, 21);
			this.io_strel.TabIndex = 35;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(12, 136);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(118, 14);
			this.label4.TabIndex = 21;
			this.label4.Text = "Stare relevanta";
			// 
			// io_tmp
			// 
			this.io_tmp.Location = new System.Drawing.Point(108, 156);
			this.io_tmp.Maximum = new System.Decimal(new int[] {
																   3600,
																   0,
																   0,
																   0});
			this.io_tmp.Name = "io_tmp";
			this.io_tmp.Size = new System.Drawing.Size(58, 20);
			this.io_tmp.TabIndex = 36;
			this.io_tmp.Value = new System.Decimal(new int[] {
																 10,
																 0,
																 0,
																 0});
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(12, 160);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(118, 14);
			this.label5.TabIndex = 21;
			this.label5.Text = "Durata relevanta";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(170, 160);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(56, 14);
			this.label6.TabIndex = 21;
			this.label6.Text = "secunde";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(12, 186);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(118, 14);
			this.label7.TabIndex = 21;
			this.label7.Text = "Pozitie";
			// 
			// io_poz
			// 
			this.io_poz.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.io_poz.Items.AddRange(new object[] {
														"0",
														"1",
														"2"});
			this.io_poz.Location = new System.Drawing.Point(108, 180);
			this.io_poz.Name = "io_poz";
			this.io_poz.Size = new System.Drawing.Size(58, 21);
			this.io_poz.TabIndex = 35;
			// 
			// xpButton13
			// 
			this.xpButton13.Location = new System.Drawing.Point(46, 210);
			this.xpButton13.Name = "xpButton13";
			this.xpButton13.Size = new System.Drawing.Size(66, 22);
			this.xpButton13.TabIndex = 38;
			this.xpButton13.Text = "SAVE";
			this.xpButton13.Click += new System.EventHandler(this.xpButton13_Click);
			// 
			// xpButton2
			// 
			this.xpButton2.Location = new System.Drawing.Point(118, 210);
			this.xpButton2.Name = "xpButton2";
			this.xpButton2.Size = new System.Drawing.Size(66, 22);
			this.xpButton2.TabIndex = 37;
			this.xpButton2.Text = "Cancel";
			this.xpButton2.Click += new System.EventHandler(this.xpButton2_Click);
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(12, 84);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(118, 14);
			this.label8.TabIndex = 21;
			this.label8.Text = "Tip";
			// 
			// io_tip
			// 
			this.io_tip.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.io_tip.Items.AddRange(new object[] {
														"Clasic",
														"Alarma unica",
														"Alarma dubla",
														"Watchdog",
														"Activare"});
			this.io_tip.Location = new System.Drawing.Point(108, 82);
			this.io_tip.Name = "io_tip";
			this.io_tip.Size = new System.Drawing.Size(100, 21);
			this.io_tip.TabIndex = 35;
			// 
			// ioruls
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(220, 235);
			this.Controls.Add(this.io_tip);
			this.Controls.Add(this.xpButton13);
			this.Controls.Add(this.xpButton2);
			this.Controls.Add(this.io_car);
			this.Controls.Add(this.io_tel);
			this.Controls.Add(this.io_poz);
			this.Controls.Add(this.io_nr);
			this.Controls.Add(this.io_fel);
			this.Controls.Add(this.io_strel);
			this.Controls.Add(this.io_tmp);
			this.Controls.Add(this.label15);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label8);
			this.Name = "ioruls";
			this.Text = "ioruls";
			((System.ComponentModel.ISupportInitialize)(this.io_nr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.io_tmp)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Read-only, and never copied into a saved row.
		/// </summary>
		internal Joaqs.UI.InputTextBox io_car;
		internal Joaqs.UI.XpComboBox io_fel;
		/// <summary>
		/// Ranges from 1 to the NumericUpDown default maximum of 100; its value is written as
		/// whole-number text, e.g. "3".
		/// </summary>
		internal System.Windows.Forms.NumericUpDown io_nr;
		internal Joaqs.UI.InputTextBox io_tel;
		/// <summary>
		/// The drop-down lists for state and position start with nothing selected, so their Text is
		/// empty until the user picks an item, and an empty value is saved as an empty field.
		/// </summary>
		internal Joaqs.UI.XpComboBox io_strel;
		/// <summary>
		/// Seconds from 0 to 3600, starting at 10.
		/// </summary>
		internal System.Windows.Forms.NumericUpDown io_tmp;
		internal Joaqs.UI.XpComboBox io_poz;
		/// <summary>
		/// "add" makes Save append a row; any other value, including the empty default, makes it
		/// edit the selected row.
		/// </summary>
		internal string tip_forma = "";
		/// <summary>
		/// The first three types suit an "I" row and the last two suit an "O" row.
		/// </summary>
		internal Joaqs.UI.XpComboBox io_tip;
		private System.Windows.Forms.Label label8;

		/// <summary>
		/// Closes without writing anything.
		/// </summary>
		private void xpButton2_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// After a successful write the form stays open.
		/// </summary>
		private void xpButton13_Click(object sender, System.EventArgs e)
		{
			// The phone is trimmed in place, so the length checks and the saved text both use the
			// trimmed value.
			io_tel.Text = io_tel.Text.Trim();
			
			// Kind and type must match before anything else is checked; a mismatch only shows a
			// message and nothing is written.
			if(this.io_fel.Text == "I" && (this.io_tip.Text.ToLower() != "clasic" && this.io_tip.Text.ToLower() != "alarma unica" && this.io_tip.Text.ToLower() != "alarma dubla"))
				MessageBox.Show("Daca alegeti un I atunci felul acestuia trebuie sa fie \"Clasic\" sau \"Alarma unica\" sau \"Alarma dubla\"!");
			else if(this.io_fel.Text == "O" && (this.io_tip.Text.ToLower() != "watchdog" && this.io_tip.Text.ToLower() != "activare"))
				MessageBox.Show("Daca alegeti un O atunci felul acestuia trebuie sa fie \"Watchdog\" sau \"Activare\"!");
			else
			{
				// Alarm inputs need a phone of at least two characters.
				if(this.io_fel.Text == "I" && (this.io_tip.Text.ToLower() == "alarma unica" || this.io_tip.Text.ToLower() == "alarma dubla") && this.io_tel.Text.Length < 2)
				{
					MessageBox.Show("Daca alegeti un I ca alarma atunci trebuie neaparat sa introduceti si un numar de telefon");
					// Returns so that nothing later in the handler runs.
					return;
				}

				try
				{
					// An empty phone passes; otherwise it must parse as a long, or the save stops.
					if(this.io_tel.Text.Length > 0)
						long.Parse(this.io_tel.Text);
				}
				catch
				{
					MessageBox.Show("Numarul de telefon trebuie sa contina doar cifre");
					// long.Parse fails on letters or spaces, and also on digit strings too large
					// for a long.
					return;
				}
	
				// An empty position or "0" fails this check for a double alarm.
				if(this.io_fel.Text == "I" && this.io_tip.Text.ToLower() == "alarma dubla" && this.io_poz.Text != "1" && this.io_poz.Text != "2")
					MessageBox.Show("Daca alegeti un I ca alarma dubla atunci pozitia trebuie sa fie neaparat 1 sau 2");
				else
				{
					// When no kind is selected, both kind checks above are skipped and any type
					// text passes, so tip stays "0".
					string tip = "0"; // clasic, watchdog

					// Alarma unica and Activare give 1, Alarma dubla gives 2; any other text keeps
					// 0.
					switch(this.io_tip.Text.ToLower())
					{
						case "clasic":
						case "watchdog":
							tip = "0";
							break;

						case "alarma unica":
						case "activare":
							tip = "1";
							break;

						case "alarma dubla":
							tip = "2";
							break;
					}

					// Kind and number together must be unique across the list.
					if(tip_forma == "add")
					{
						// Rows are keyed by kind in column 1 and number in column 0, compared as
						// text, e.g. "I" and "3".
						for(int i=0; i<parinte.io_list.Items.Count; i++)
							if(this.io_fel.Text == parinte.io_list.Items[i].SubItems[1].Text)
								if(this.io_nr.Value.ToString() == parinte.io_list.Items[i].SubItems[0].Text)
								{
									MessageBox.Show(this.io_fel.Text + "-ul " + this.io_nr.Value.ToString() + " exista deja in lista");
									return;
								}

						// Inputs store tip,phone,state,seconds,position in column 2, e.g.
						// "2,12345,1,10,2"; outputs store only tip,state,seconds, e.g. "1,1,10".
						if(this.io_fel.Text == "I")
							parinte.io_list.Items.Add(new ListViewItem(new string[3]{this.io_nr.Value.ToString(), this.io_fel.Text, tip + "," + this.io_tel.Text + "," + this.io_strel.Text + "," + this.io_tmp.Value.ToString() + "," + this.io_poz.Text}));
						else
							parinte.io_list.Items.Add(new ListViewItem(new string[3]{this.io_nr.Value.ToString(), this.io_fel.Text, tip + "," + this.io_strel.Text + "," + this.io_tmp.Value.ToString()}));
					}
					else
					{
						// Edit mode needs a selected row, since SelectedIndices[0] throws
						// otherwise; that row is skipped so it can keep its own number.
						for(int i=0; i<parinte.io_list.Items.Count; i++)
							if(i != parinte.io_list.SelectedIndices[0] && this.io_fel.Text == parinte.io_list.Items[i].SubItems[1].Text)
								if(this.io_nr.Value.ToString() == parinte.io_list.Items[i].SubItems[0].Text)
								{
									MessageBox.Show(this.io_fel.Text + "-ul " + this.io_nr.Value.ToString() + " exista deja in lista");
									return;
								}

						// Changing an existing row from "O" to "I" replaces its three-field text
						// with the five-field format, and changing from "I" to "O" does the
						// reverse.
						if(this.io_fel.Text == "I")
						{
							// SelectedItems[0] is the same row as SelectedIndices[0] above; when
							// several rows are selected, only the first one is rewritten.
							parinte.io_list.SelectedItems[0].SubItems[0].Text = this.io_nr.Value.ToString();
							parinte.io_list.SelectedItems[0].SubItems[1].Text = this.io_fel.Text;
							parinte.io_list.SelectedItems[0].SubItems[2].Text = tip + "," + this.io_tel.Text + "," + this.io_strel.Text + "," + this.io_tmp.Value.ToString() + "," + this.io_poz.Text;
						}
						else
						{
							parinte.io_list.SelectedItems[0].SubItems[0].Text = this.io_nr.Value.ToString();
							parinte.io_list.SelectedItems[0].SubItems[1].Text = this.io_fel.Text;
							parinte.io_list.SelectedItems[0].SubItems[2].Text = tip + "," + this.io_strel.Text + "," + this.io_tmp.Value.ToString();
						}
					}
				}
			}
		}
	}
}
