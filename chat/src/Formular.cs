/*
 * A Windows Forms dialog for filling in an event report and sending it to other dispatchers as a
 * frm(...) record of 18 ';'-separated fields. The owning dispecer supplies almost everything else:
 * the dispatcher list, its own id and name, the user, the server, date formatting, the chat box
 * and the history list. Send to trims and validates the fields, then sends the record to the host
 * of each lstdisp row matching the combo selection, logging each successful send in lstformulare.
 * After that it tells the central server which ids were targeted. Replay marks the report resolved
 * (stage "1") and sends it the same way to the dispatcher named in groupBox1's title. Changing the
 * combo selection retitles the receiver box, and hides both send buttons when the choice is a
 * local resolution.
 */
using System;
using System.Drawing;
using System.Web;
using System.Windows.Forms;

namespace chat
{
	/// <summary>
	/// Summary description for Formular.
	/// </summary>
	public class Formular : System.Windows.Forms.Form
	{
        /// <summary>
        /// The title is read as a dispatcher name: the combo handler compares it with the
        /// selection, and Replay sends only to lstdisp rows whose name equals it. The designer sets
        /// it to "Sender".
        /// </summary>
        internal System.Windows.Forms.GroupBox groupBox1;
        private Joaqs.UI.InputTextBox inputTextBox2;
        /// <summary>
        /// Required before sending. Its trimmed text is the second record field and is also echoed
        /// in the chat line written after a send.
        /// </summary>
        internal Joaqs.UI.InputTextBox nr_fisa;
        private Joaqs.UI.InputTextBox inputTextBox1;
        private Joaqs.UI.InputTextBox inputTextBox3;
        private Joaqs.UI.InputTextBox inputTextBox6;
        private Joaqs.UI.InputTextBox inputTextBox8;
        private Joaqs.UI.InputTextBox inputTextBox9;
        private Joaqs.UI.InputTextBox inputTextBox11;
        private Joaqs.UI.InputTextBox inputTextBox13;
        private Joaqs.UI.InputTextBox inputTextBox15;
        private Joaqs.UI.InputTextBox inputTextBox18;
        private Joaqs.UI.InputTextBox inputTextBox19;
        private Joaqs.UI.InputTextBox inputTextBox22;
        private Joaqs.UI.InputTextBox inputTextBox23;
        private Joaqs.UI.InputTextBox inputTextBox24;
        /// <summary>
        /// The title shows the chosen receiver, or "Rezolvare locala" when the chosen dispatcher is
        /// both the sender and this dispatcher.
        /// </summary>
        internal System.Windows.Forms.GroupBox groupBox2;
        private Joaqs.UI.InputTextBox inputTextBox25;
        private Joaqs.UI.InputTextBox inputTextBox26;
        private Joaqs.UI.XpButton xpButton4;
        private Joaqs.UI.XpButton xpButton5;
        /// <summary>
        /// Because this is a drop-down list, its text is empty or one of its items. Send to
        /// compares that text exactly with column 0 of each lstdisp row.
        /// </summary>
        internal Joaqs.UI.XpComboBox cbxdisp;
        internal Joaqs.UI.XpButton sendto;
        /// <summary>
        /// Hidden together with sendto in the local-resolution case.
        /// </summary>
        internal Joaqs.UI.XpButton replay;
        internal System.Windows.Forms.RichTextBox problema;
        /// <summary>
        /// Both pickers reach the record through the owner's DateTimeToStringMySQL, so their custom
        /// display formats do not affect what is sent.
        /// </summary>
        internal Joaqs.UI.XpDateTimePicker data1;
        internal Joaqs.UI.InputTextBox primeste;
        internal Joaqs.UI.InputTextBox facutade;
        internal Joaqs.UI.InputTextBox strada;
        internal Joaqs.UI.InputTextBox nr;
        internal Joaqs.UI.InputTextBox bl;
        internal Joaqs.UI.InputTextBox sc;
        internal Joaqs.UI.InputTextBox etj;
        internal Joaqs.UI.InputTextBox apt;
        internal Joaqs.UI.InputTextBox sector;
        internal Joaqs.UI.InputTextBox telefon;
        internal System.Windows.Forms.RichTextBox masuri;
        internal Joaqs.UI.InputTextBox cui;
        internal Joaqs.UI.XpDateTimePicker data2;
        /// <summary>
        /// Both buttons send this as the last record field, but only Replay requires it to be
        /// non-empty.
        /// </summary>
        internal System.Windows.Forms.RichTextBox modrezolvare;
        /// <summary>
        /// Its Click is wired to xpButton2_Click.
        /// </summary>
        internal Joaqs.UI.XpButton cancel_to;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Every handler reads the dispatcher list, ids, user and server from this owner, so it
        /// must not be null.
        /// </summary>
        internal dispecer parinte=null;
        /// <summary>
        /// Stage of the report, "0" while unresolved and "1" once a resolution has been sent.
        /// </summary>
        internal string etapa="0";

		/// <summary>
		/// The owner is stored as given, with no null check, and every handler dereferences it.
		/// </summary>
		public Formular(dispecer parinte)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            this.parinte = parinte;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit dispose, not when called from the
			// finalizer. base.Dispose runs in both cases.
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.problema = new System.Windows.Forms.RichTextBox();
            this.data1 = new Joaqs.UI.XpDateTimePicker();
            this.inputTextBox2 = new Joaqs.UI.InputTextBox();
            this.nr_fisa = new Joaqs.UI.InputTextBox();
            this.inputTextBox1 = new Joaqs.UI.InputTextBox();
            this.inputTextBox3 = new Joaqs.UI.InputTextBox();
            this.primeste = new Joaqs.UI.InputTextBox();
            this.facutade = new Joaqs.UI.InputTextBox();
            this.inputTextBox6 = new Joaqs.UI.InputTextBox();
            this.strada = new Joaqs.UI.InputTextBox();
            this.inputTextBox8 = new Joaqs.UI.InputTextBox();
            this.inputTextBox9 = new Joaqs.UI.InputTextBox();
            this.nr = new Joaqs.UI.InputTextBox();
            this.inputTextBox11 = new Joaqs.UI.InputTextBox();
            this.bl = new Joaqs.UI.InputTextBox();
            this.inputTextBox13 = new Joaqs.UI.InputTextBox();
            this.sc = new Joaqs.UI.InputTextBox();
            this.inputTextBox15 = new Joaqs.UI.InputTextBox();
            this.etj = new Joaqs.UI.InputTextBox();
            this.apt = new Joaqs.UI.InputTextBox();
            this.inputTextBox18 = new Joaqs.UI.InputTextBox();
            this.inputTextBox19 = new Joaqs.UI.InputTextBox();
            this.sector = new Joaqs.UI.InputTextBox();
            this.telefon = new Joaqs.UI.InputTextBox();
            this.inputTextBox22 = new Joaqs.UI.InputTextBox();
            this.inputTextBox23 = new Joaqs.UI.InputTextBox();
            this.masuri = new System.Windows.Forms.RichTextBox();
            this.inputTextBox24 = new Joaqs.UI.InputTextBox();
            this.inputTextBox26 = new Joaqs.UI.InputTextBox();
            this.cui = new Joaqs.UI.InputTextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.data2 = new Joaqs.UI.XpDateTimePicker();
            this.modrezolvare = new System.Windows.Forms.RichTextBox();
            this.inputTextBox25 = new Joaqs.UI.InputTextBox();
            this.sendto = new Joaqs.UI.XpButton();
            this.cbxdisp = new Joaqs.UI.XpComboBox();
            this.cancel_to = new Joaqs.UI.XpButton();
            this.replay = new Joaqs.UI.XpButton();
            this.xpButton4 = new Joaqs.UI.XpButton();
            this.xpButton5 = new Joaqs.UI.XpButton();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.problema);
            this.groupBox1.Controls.Add(this.data1);
            this.groupBox1.Controls.Add(this.inputTextBox2);
            this.groupBox1.Controls.Add(this.nr_fisa);
            this.groupBox1.Controls.Add(this.inputTextBox1);
            this.groupBox1.Controls.Add(this.inputTextBox3);
            this.groupBox1.Controls.Add(this.primeste);
            this.groupBox1.Controls.Add(this.facutade);
            this.groupBox1.Controls.Add(this.inputTextBox6);
            this.groupBox1.Controls.Add(this.strada);
            this.groupBox1.Controls.Add(this.inputTextBox8);
            this.groupBox1.Controls.Add(this.inputTextBox9);
            this.groupBox1.Controls.Add(this.nr);
            this.groupBox1.Controls.Add(this.inputTextBox11);
            this.groupBox1.Controls.Add(this.bl);
            this.groupBox1.Controls.Add(this.inputTextBox13);
            this.groupBox1.Controls.Add(this.sc);
            this.groupBox1.Controls.Add(this.inputTextBox15);
            this.groupBox1.Controls.Add(this.etj);
            this.groupBox1.Controls.Add(this.apt);
            this.groupBox1.Controls.Add(this.inputTextBox18);
            this.groupBox1.Controls.Add(this.inputTextBox19);
            this.groupBox1.Controls.Add(this.sector);
            this.groupBox1.Controls.Add(this.telefon);
            this.groupBox1.Controls.Add(this.inputTextBox22);
            this.groupBox1.Controls.Add(this.inputTextBox23);
            this.groupBox1.Controls.Add(this.masuri);
            this.groupBox1.Controls.Add(this.inputTextBox24);
            this.groupBox1.Controls.Add(this.inputTextBox26);
            this.groupBox1.Controls.Add(this.cui);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(0, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(592, 488);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Sender";
            // 
            // problema
            // 
            this.problema.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.problema.Location = new System.Drawing.Point(6, 252);
            this.problema.Name = "problema";
            this.problema.Size = new System.Drawing.Size(584, 108);
            this.problema.TabIndex = 30;
            this.problema.Text = "";
            // 
            // data1
            // 
            this.data1.CustomFormat = "ddMMMyyyy \'ora\' HH\':\'mm\':\'ss";
            this.data1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.data1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.data1.Location = new System.Drawing.Point(372, 24);
            this.data1.Name = "data1";
            this.data1.Size = new System.Drawing.Size(218, 24);
            this.data1.TabIndex = 29;
            // 
            // inputTextBox2
            // 
            this.inputTextBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.inputTextBox2.Location = new System.Drawing.Point(2, 24);
            this.inputTextBox2.Name = "inputTextBox2";
            this.inputTextBox2.ReadOnly = true;
            this.inputTextBox2.Size = new System.Drawing.Size(212, 24);
            this.inputTextBox2.TabIndex = 23;
            this.inputTextBox2.Text = "FISA DE EVENIMENTE Nr.";
            // 
            // nr_fisa
            // 
            this.nr_fisa.BackColor = System.Drawing.Color.PapayaWhip;
            this.nr_fisa.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.nr_fisa.Location = new System.Drawing.Point(214, 24);
            this.nr_fisa.MaxLength = 255;
            this.nr_fisa.Name = "nr_fisa";
            this.nr_fisa.Size = new System.Drawing.Size(128, 24);
            this.nr_fisa.TabIndex = 12;
            this.nr_fisa.Text = "";
            // 
            // inputTextBox1
            // 
            this.inputTextBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.inputTextBox1.Location = new System.Drawing.Point(344, 24);
            this.inputTextBox1.Name = "inputTextBox1";
            this.inputTextBox1.ReadOnly = true;
            this.inputTextBox1.Size = new System.Drawing.Size(28, 24);
            this.inputTextBox1.TabIndex = 24;
            this.inputTextBox1.Text = "din";
            // 
            // inputTextBox3
            // 
            this.inputTextBox3.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.inputTextBox3.Location = new System.Drawing.Point(2, 66);
            this.inputTextBox3.Name = "inputTextBox3";
            this.inputTextBox3.ReadOnly = true;
            this.inputTextBox3.Size = new System.Drawing.Size(166, 24);
            this.inputTextBox3.TabIndex = 21;
            this.inputTextBox3.Text = "Primeste";
            // 
            // primeste
            // 
            this.primeste.BackColor = System.Drawing.Color.PapayaWhip;
            this.primeste.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.primeste.Location = new System.Drawing.Point(174, 66);
            this.primeste.MaxLength = 255;
            this.primeste.Name = "primeste";
            this.primeste.Size = new System.Drawing.Size(416, 24);
            this.primeste.TabIndex = 6;
            this.primeste.Text = "";
            // 
            // facutade
            // 
            this.facutade.BackColor = System.Drawing.Color.PapayaWhip;
            this.facutade.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.facutade.Location = new System.Drawing.Point(174, 94);
            this.facutade.MaxLength = 255;
            this.facutade.Name = "facutade";
            this.facutade.Size = new System.Drawing.Size(416, 24);
            this.facutade.TabIndex = 5;
            this.facutade.Text = "";
            // 
            // inputTextBox6
            // 
            this.inputTextBox6.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.inputTextBox6.Location = new System.Drawing.Point(2, 94);
            this.inputTextBox6.Name = "inputTextBox6";
            this.inputTextBox6.ReadOnly = true;
            this.inputTextBox6.Size = new System.Drawing.Size(166, 24);
            this.inputTextBox6.TabIndex = 22;
            this.inputTextBox6.Text = "Sesizarea se face de";
            // 
            // strada
            // 
            this.strada.BackColor = System.Drawing.Color.PapayaWhip;
            this.strada.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.strada.Location = new System.Drawing.Point(174, 126);
            this.strada.MaxLength = 255;
            this.strada.Name = "strada";
            this.strada.Size = new System.Drawing.Size(416, 24);
            this.strada.TabIndex = 9;
            this.strada.Text = "";
            // 
            // inputTextBox8
            // 
            this.inputTextBox8.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.inputTextBox8.Location = new System.Drawing.Point(2, 126);
            this.inputTextBox8.Name = "inputTextBox8";
            this.inputTextBox8.ReadOnly = true;
            this.inputTextBox8.Size = new System.Drawing.Size(166, 24);
            this.inputTextBox8.TabIndex = 27;
            this.inputTextBox8.Text = "Domiciliat in strada";
            // 
            // inputTextBox9
            // 
            this.inputTextBox9.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.inputTextBox9.Location = new System.Drawing.Point(2, 156);
            this.inputTextBox9.Name = "inputTextBox9";
            this.inputTextBox9.ReadOnly = true;
            this.inputTextBox9.Size = new System.Drawing.Size(34, 24);
            this.inputTextBox9.TabIndex = 28;
            this.inputTextBox9.Text = "Nr.";
            // 
            // nr
            // 
            this.nr.BackColor = System.Drawing.Color.PapayaWhip;
            this.nr.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.nr.Location = new System.Drawing.Point(36, 156);
            this.nr.MaxLength = 255;
            this.nr.Name = "nr";
            this.nr.Size = new System.Drawing.Size(82, 24);
            this.nr.TabIndex = 8;
            this.nr.Text = "";
            // 
            // inputTextBox11
            // 
            this.inputTextBox11.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.inputTextBox11.Location = new System.Drawing.Point(120, 156);
            this.inputTextBox11.Name = "inputTextBox11";
            this.inputTextBox11.ReadOnly = true;
            this.inputTextBox11.Size = new System.Drawing.Size(34, 24);
            this.inputTextBox11.TabIndex = 25;
            this.inputTextBox11.Text = "Bl.";
            // 
            // bl
            // 
            this.bl.BackColor = System.Drawing.Color.PapayaWhip;
            this.bl.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.bl.Location = new System.Drawing.Point(154, 156);
            this.bl.MaxLength = 255;
            this.bl.Name = "bl";
            this.bl.Size = new System.Drawing.Size(82, 24);
            this.bl.TabIndex = 10;
            this.bl.Text = "";
            // 
            // inputTextBox13
            // 
            this.inputTextBox13.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.inputTextBox13.Location = new System.Drawing.Point(238, 156);
            this.inputTextBox13.Name = "inputTextBox13";
            this.inputTextBox13.ReadOnly = true;
            this.inputTextBox13.Size = new System.Drawing.Size(34, 24);
            this.inputTextBox13.TabIndex = 26;
            this.inputTextBox13.Text = "Sc.";
            // 
            // sc
            // 
            this.sc.BackColor = System.Drawing.Color.PapayaWhip;
            this.sc.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.sc.Location = new System.Drawing.Point(272, 156);
            this.sc.MaxLength = 255;
            this.sc.Name = "sc";
            this.sc.Size = new System.Drawing.Size(82, 24);
            this.sc.TabIndex = 11;
            this.sc.Text = "";
            // 
            // inputTextBox15
            // 
            this.inputTextBox15.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.inputTextBox15.Location = new System.Drawing.Point(356, 156);
            this.inputTextBox15.Name = "inputTextBox15";
            this.inputTextBox15.ReadOnly = true;
            this.inputTextBox15.Size = new System.Drawing.Size(34, 24);
            this.inputTextBox15.TabIndex = 15;
            this.inputTextBox15.Text = "Etj.";
            // 
            // etj
            // 
            this.etj.BackColor = System.Drawing.Color.PapayaWhip;
            this.etj.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.etj.Location = new System.Drawing.Point(390, 156);
            this.etj.MaxLength = 255;
            this.etj.Name = "etj";
            this.etj.Size = new System.Drawing.Size(82, 24);
            this.etj.TabIndex = 4;
            this.etj.Text = "";
            // 
            // apt
            // 
            this.apt.BackColor = System.Drawing.Color.PapayaWhip;
            this.apt.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.apt.Location = new System.Drawing.Point(508, 156);
            this.apt.MaxLength = 255;
            this.apt.Name = "apt";
            this.apt.Size = new System.Drawing.Size(82, 24);
            this.apt.TabIndex = 7;
            this.apt.Text = "";
            // 
            // inputTextBox18
            // 
            this.inputTextBox18.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.inputTextBox18.Location = new System.Drawing.Point(474, 156);
            this.inputTextBox18.Name = "inputTextBox18";
            this.inputTextBox18.ReadOnly = true;
            this.inputTextBox18.Size = new System.Drawing.Size(34, 24);
            this.inputTextBox18.TabIndex = 19;
            this.inputTextBox18.Text = "Ap.";
            // 
            // inputTextBox19
            // 
            this.inputTextBox19.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.inputTextBox19.Location = new System.Drawing.Point(2, 186);
            this.inputTextBox19.Name = "inputTextBox19";
            this.inputTextBox19.ReadOnly = true;
            this.inputTextBox19.Size = new System.Drawing.Size(58, 24);
            this.inputTextBox19.TabIndex = 20;
            this.inputTextBox19.Text = "Sector";
            // 
            // sector
            // 
            this.sector.BackColor = System.Drawing.Color.PapayaWhip;
            this.sector.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.sector.InputType = Joaqs.UI.InputType.Numerical;
            this.sector.Location = new System.Drawing.Point(60, 186);
            this.sector.MaxLength = 1;
            this.sector.Name = "sector";
            this.sector.Size = new System.Drawing.Size(26, 24);
            this.sector.TabIndex = 13;
            this.sector.Text = "";
            this.sector.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // telefon
            // 
            this.telefon.BackColor = System.Drawing.Color.PapayaWhip;
            this.telefon.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.telefon.Location = new System.Drawing.Point(164, 186);
            this.telefon.MaxLength = 255;
            this.telefon.Name = "telefon";
            this.telefon.Size = new System.Drawing.Size(426, 24);
            this.telefon.TabIndex = 14;
            this.telefon.Text = "";
            // 
            // inputTextBox22
            // 
            this.inputTextBox22.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.inputTextBox22.Location = new System.Drawing.Point(96, 186);
            this.inputTextBox22.Name = "inputTextBox22";
            this.inputTextBox22.ReadOnly = true;
            this.inputTextBox22.Size = new System.Drawing.Size(68, 24);
            this.inputTextBox22.TabIndex = 18;
            this.inputTextBox22.Text = "Telefon";
            // 
            // inputTextBox23
            // 
            this.inputTextBox23.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.inputTextBox23.Location = new System.Drawing.Point(6, 226);
            this.inputTextBox23.Name = "inputTextBox23";
            this.inputTextBox23.ReadOnly = true;
            this.inputTextBox23.Size = new System.Drawing.Size(166, 24);
            this.inputTextBox23.TabIndex = 16;
            this.inputTextBox23.Text = "Problema sesizata";
            // 
            // masuri
            // 
            this.masuri.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.masuri.Location = new System.Drawing.Point(6, 390);
            this.masuri.Name = "masuri";
            this.masuri.Size = new System.Drawing.Size(584, 62);
            this.masuri.TabIndex = 31;
            this.masuri.Text = "";
            // 
            // inputTextBox24
            // 
            this.inputTextBox24.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.inputTextBox24.Location = new System.Drawing.Point(6, 364);
            this.inputTextBox24.Name = "inputTextBox24";
            this.inputTextBox24.ReadOnly = true;
            this.inputTextBox24.Size = new System.Drawing.Size(166, 24);
            this.inputTextBox24.TabIndex = 17;
            this.inputTextBox24.Text = "Masuri luate";
            // 
            // inputTextBox26
            // 
            this.inputTextBox26.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.inputTextBox26.Location = new System.Drawing.Point(6, 458);
            this.inputTextBox26.Name = "inputTextBox26";
            this.inputTextBox26.ReadOnly = true;
            this.inputTextBox26.Size = new System.Drawing.Size(180, 24);
            this.inputTextBox26.TabIndex = 17;
            this.inputTextBox26.Text = "Cui i s-a raportat cazul";
            // 
            // cui
            // 
            this.cui.BackColor = System.Drawing.Color.PapayaWhip;
            this.cui.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cui.Location = new System.Drawing.Point(186, 458);
            this.cui.MaxLength = 255;
            this.cui.Name = "cui";
            this.cui.Size = new System.Drawing.Size(404, 24);
            this.cui.TabIndex = 14;
            this.cui.Text = "";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.data2);
            this.groupBox2.Controls.Add(this.modrezolvare);
            this.groupBox2.Controls.Add(this.inputTextBox25);
            this.groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.groupBox2.Location = new System.Drawing.Point(0, 518);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(592, 140);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Receiver";
            // 
            // data2
            // 
            this.data2.CustomFormat = "dd\'/\'MMM\'/\'yyyy \'ora\' HH\':\'mm\':\'ss";
            this.data2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.data2.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.data2.Location = new System.Drawing.Point(6, 22);
            this.data2.Name = "data2";
            this.data2.Size = new System.Drawing.Size(218, 24);
            this.data2.TabIndex = 30;
            // 
            // modrezolvare
            // 
            this.modrezolvare.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.modrezolvare.Location = new System.Drawing.Point(6, 74);
            this.modrezolvare.Name = "modrezolvare";
            this.modrezolvare.Size = new System.Drawing.Size(584, 62);
            this.modrezolvare.TabIndex = 31;
            this.modrezolvare.Text = "";
            // 
            // inputTextBox25
            // 
            this.inputTextBox25.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.inputTextBox25.Location = new System.Drawing.Point(6, 48);
            this.inputTextBox25.Name = "inputTextBox25";
            this.inputTextBox25.ReadOnly = true;
            this.inputTextBox25.Size = new System.Drawing.Size(166, 24);
            this.inputTextBox25.TabIndex = 17;
            this.inputTextBox25.Text = "Modul de rezolvare";
            // 
            // sendto
            // 
            this.sendto.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.sendto.Location = new System.Drawing.Point(128, 492);
            this.sendto.Name = "sendto";
            this.sendto.Size = new System.Drawing.Size(62, 26);
            this.sendto.TabIndex = 2;
            this.sendto.Text = "Send to";
            this.sendto.Click += new System.EventHandler(this.sendto_Click);
            // 
            // cbxdisp
            // 
            this.cbxdisp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxdisp.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cbxdisp.Location = new System.Drawing.Point(193, 492);
            this.cbxdisp.Name = "cbxdisp";
            this.cbxdisp.Size = new System.Drawing.Size(206, 26);
            this.cbxdisp.TabIndex = 3;
            this.cbxdisp.SelectedIndexChanged += new System.EventHandler(this.cbxdisp_SelectedIndexChanged);
            // 
            // cancel_to
            // 
            this.cancel_to.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cancel_to.Location = new System.Drawing.Point(401, 492);
            this.cancel_to.Name = "cancel_to";
            this.cancel_to.Size = new System.Drawing.Size(52, 26);
            this.cancel_to.TabIndex = 2;
            this.cancel_to.Text = "Cancel";
            this.cancel_to.Click += new System.EventHandler(this.xpButton2_Click);
            // 
            // replay
            // 
            this.replay.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.replay.Location = new System.Drawing.Point(198, 660);
            this.replay.Name = "replay";
            this.replay.Size = new System.Drawing.Size(62, 26);
            this.replay.TabIndex = 2;
            this.replay.Text = "Replay";
            this.replay.Click += new System.EventHandler(this.replay_Click);
            // 
            // xpButton4
            // 
            this.xpButton4.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.xpButton4.Location = new System.Drawing.Point(275, 660);
            this.xpButton4.Name = "xpButton4";
            this.xpButton4.Size = new System.Drawing.Size(52, 26);
            this.xpButton4.TabIndex = 2;
            this.xpButton4.Text = "Cancel";
            this.xpButton4.Click += new System.EventHandler(this.xpButton4_Click);
            // 
            // xpButton5
            // 
            this.xpButton5.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.xpButton5.Location = new System.Drawing.Point(342, 660);
            this.xpButton5.Name = "xpButton5";
            this.xpButton5.Size = new System.Drawing.Size(52, 26);
            this.xpButton5.TabIndex = 2;
            this.xpButton5.Text = "Save";
            // 
            // Formular
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(592, 689);
            this.Controls.Add(this.cbxdisp);
            this.Controls.Add(this.sendto);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cancel_to);
            this.Controls.Add(this.replay);
            this.Controls.Add(this.xpButton4);
            this.Controls.Add(this.xpButton5);
            this.Name = "Formular";
            this.Text = "Formular";
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Only the title of groupBox2 and the visibility of two buttons change here. No field
        /// values and no stage are touched.
        /// </summary>
        private void cbxdisp_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The selected dispatcher is both the sender shown in groupBox1 and this dispatcher,
            // so the case is resolved locally and the send and reply buttons are hidden.
            if( groupBox1.Text == cbxdisp.Text && cbxdisp.Text==parinte.dispec){
                groupBox2.Text="Rezolvare locala";
                sendto.Visible=false;
                replay.Visible=false;
            }else{
                // In every other case, including an empty selection, the receiver box takes the
                // combo text and both buttons are shown again, which undoes an earlier local
                // choice.
                groupBox2.Text=cbxdisp.Text;
                sendto.Visible=true;
                replay.Visible=true;
            }
        }

        /// <summary>
        /// Closes without sending anything. Whatever was typed is lost.
        /// </summary>
        private void xpButton2_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The Cancel button in the receiver row closes the form in the same way, sending nothing
        /// and leaving etapa unchanged.
        /// </summary>
        private void xpButton4_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Validation stops at the first failing check and shows one message. Nothing is sent until
        /// every check passes and the stage is still "0". Several dispatchers can then be
        /// contacted, followed by one central server call.
        /// </summary>
        private void sendto_Click(object sender, System.EventArgs e)
        {
            // cbxdisp is a drop-down list, so empty text means no dispatcher is selected.
            if(cbxdisp.Text.Length<1){
                MessageBox.Show("Nu ati selectat nici un dispecer!");
                return;
            }
            // Trimming comes before the checks, so a field holding only spaces counts as empty.
            // The trimmed text is both what is sent and what the form shows afterwards.
            nr_fisa.Text=nr_fisa.Text.Trim();
            primeste.Text=primeste.Text.Trim();
            facutade.Text=facutade.Text.Trim();
            strada.Text=strada.Text.Trim();
            nr.Text=nr.Text.Trim();
            bl.Text=bl.Text.Trim();
            sc.Text=sc.Text.Trim();
            etj.Text=etj.Text.Trim();
            apt.Text=apt.Text.Trim();
            sector.Text=sector.Text.Trim();
            telefon.Text=telefon.Text.Trim();
            problema.Text=problema.Text.Trim();
            masuri.Text=masuri.Text.Trim();
            cui.Text=cui.Text.Trim();
            // Report number, receiver, reporter and street are required. The remaining fields may
            // be empty but still may not contain ';'.
            if(  nr_fisa.Text.Length<1 ){ 
                MessageBox.Show("Nu ati trecut nici un numar de fisa!"); return;
            }
            if( nr_fisa.Text.IndexOf(";")>=0 ){ 
                MessageBox.Show("Numarul fisei nu poate contine caracterul `;`!"); return;
            }
            if( primeste.Text.Length<1 ){ 
                MessageBox.Show("Nu ati trecut nimic la numele persoanei care a primit sesizarea!"); return;
            }
            if( primeste.Text.IndexOf(";")>=0 ){ 
                MessageBox.Show("Numele persoanei care a primit sesizarea nu poate contine caracterul `;`!"); return;
            }
            if( facutade.Text.Length<1 ){ 
                MessageBox.Show("Nu ati trecut nimic la numele persoanei care a facut sesizarea!"); return;
            }
            if( facutade.Text.IndexOf(";")>=0 ){ 
                MessageBox.Show("Numele persoanei care a facut sesizarea nu poate contine caracterul `;`!"); return;
            }
            if( strada.Text.Length<1 ){ 
                MessageBox.Show("Nu ati trecut nimic la strada!"); return;
            }
            if( strada.Text.IndexOf(";")>=0 ){ 
                MessageBox.Show("Denumirea strazii nu poate contine caracterul `;`!"); return;
            }
            if( nr.Text.IndexOf(";")>=0 ){ 
                MessageBox.Show("Numarul strazii nu poate contine caracterul `;`!"); return;
            }
            if( bl.Text.IndexOf(";")>=0 ){ 
                MessageBox.Show("Denumirea blocului nu poate contine caracterul `;`!"); return;
            }
            if( sc.Text.IndexOf(";")>=0 ){ 
                MessageBox.Show("Denumirea scarii nu poate contine caracterul `;`!"); return;
            }
            if( etj.Text.IndexOf(";")>=0 ){ 
                MessageBox.Show("Denumirea etajului nu poate contine caracterul `;`!"); return;
            }
            if( apt.Text.IndexOf(";")>=0 ){ 
                MessageBox.Show("Denumirea apartamentului nu poate contine caracterul `;`!"); return;
            }
            if( telefon.Text.IndexOf(";")>=0 ){ 
                MessageBox.Show("Telefonul nu poate contine caracterul `;`!"); return;
            }
            if( problema.Text.IndexOf(";")>=0 ){ 
                MessageBox.Show("Textul cu problema sesizata nu poate contine caracterul `;`!"); return;
            }
            if( masuri.Text.IndexOf(";")>=0 ){ 
                MessageBox.Show("Textul cu masurile luate nu poate contine caracterul `;`!"); return;
            }
            if( cui.Text.IndexOf(";")>=0 ){ 
                MessageBox.Show("Numele persoanei careia i s-a raportat cazul nu poate contine caracterul `;`!"); return;
            }
            if( modrezolvare.Text.IndexOf(";")>=0 ){ 
                MessageBox.Show("Textul cu modul de rezolvare nu poate contine caracterul `;`!"); return;
            }
            // A report can be sent only while the stage is "0". Replay moves it to "1".
            if(this.etapa!="0"){
                MessageBox.Show("Aceasta alarma a fost deja rezolvata!");return;
            }
            // Collects the comma-separated ids of every matched dispatcher, for example "3,7", for
            // the central server call below.
            string dispss="";
            // The record is "frm(" plus 18 fields joined by ';' plus ")": stage, report number,
            // first date, receiver, reporter, street, nr, bl, sc, etj, apt, sector, phone,
            // problem, measures, reported to, second date and resolution. The ';' checks above
            // keep each field from splitting in two, so a report such as 0;12;...;... keeps its 18
            // fields.
            string txt="frm(" + this.etapa + ";" + nr_fisa.Text + ";" + 
            parinte.DateTimeToStringMySQL(data1.Value) + ";" + primeste.Text + ";" + facutade.Text + ";" + 
            strada.Text + ";" + nr.Text + ";" + bl.Text + ";" + sc.Text + ";" + 
            etj.Text + ";" + apt.Text + ";" + sector.Text + ";" + telefon.Text + ";" + 
            problema.Text + ";" + masuri.Text + ";" + cui.Text + ";" + 
            parinte.DateTimeToStringMySQL(data2.Value) + ";" + modrezolvare.Text + ")";
            int i;
            string ret,ok;
            // Columns of lstdisp used here: SubItems[0] is the name matched against the selection,
            // [1] the host and [2] the id. Every row with a matching name gets its own copy, and
            // its id joins the comma-separated dispss list.
            for(i=0;i<parinte.lstdisp.Items.Count;i++){
                // The comparison is exact and case-sensitive. If several rows share the selected
                // name, each one is sent its own copy and gets its own history row.
                if( parinte.lstdisp.Items[i].SubItems[0].Text == cbxdisp.Text ){
                    if(dispss.Length>0)dispss+=",";
                    dispss+=parinte.lstdisp.Items[i].SubItems[2].Text;
                    // A failed send to one dispatcher only shows a message and the loop goes on. A
                    // row is added to lstformulare only after a successful answer.
                    try{
                        // The host comes from column 1 and the recipient id from column 2. Only
                        // the user and the record text are escaped with Uri.EscapeDataString. The
                        // ids are inserted as they stand, and ran_dom carries the current time in
                        // the default local format.
                        ret=parinte.parinte.getPage("http://" + parinte.lstdisp.Items[i].SubItems[1].Text + "/gps/txttodisp.php","idds=" + parinte.iddisp + "&idd=" 
                            + parinte.lstdisp.Items[i].SubItems[2].Text + "&user=" + Uri.EscapeDataString(parinte.user) 
                            + "&text=" + Uri.EscapeDataString(txt) + "&ran_dom=" + (System.DateTime.Now).ToString()
                            );
                        // Keeps the text after "<body>". The 6 is the length of "<body>".
                        ret=ret.Substring(ret.IndexOf("<body>")+6);
                        // Shows the answer to the user with the closing body and html tags
                        // removed.
                        MessageBox.Show(parinte.lstdisp.Items[i].SubItems[0].Text + " a raspuns:\r\n" + ret.Replace("</body></html>",""));
                        // The history row has 7 columns: own id, recipient id, own name, recipient
                        // name, send time, the record's fields without frm( ), as refre lists them, and stage.
                        parinte.lstformulare.Items.Add(new ListViewItem(
                          new string[7]{
                          parinte.iddisp, parinte.lstdisp.Items[i].SubItems[2].Text, parinte.dispec, cbxdisp.Text,
                          parinte.DateTimeToStringMySQL(DateTime.Now), txt.Substring(4,txt.Length-5), 
                          this.etapa } ));
                    }catch(Exception){
                        // Any exception in this block, from the request, the parsing or the
                        // history insert, ends up here. The loop then moves on to the next row.
                        MessageBox.Show( parinte.lstdisp.Items[i].SubItems[0].Text +  " indisponibil." );
                    }
                }
            }//next i
            // This runs after the loop whether or not the dispatchers answered. dispss holds every
            // matched id, including those whose send failed, and is empty when no row matched.
            try{
                // Called even when no row matched, in which case disps is sent empty. The record
                // sent is the same one the dispatchers received.
                ok=parinte.parinte.getPage("http://" + parinte.server + "/gps/txtdisp.php","idd=" + parinte.iddisp + "&user=" + Uri.EscapeDataString(parinte.user) 
                    + "&disps=" + dispss + "&text=" + Uri.EscapeDataString(txt) + "&ran_dom=" + (System.DateTime.Now).ToString()
                    );
                ok=ok.Substring(ok.IndexOf("<body>")+6);
                // The chat line is written only when the central server call did not throw.
                parinte.discutie.AppendText("[Eu<>" + parinte.DateTimeToStringMySQL(System.DateTime.Now) + "]: Trimis formular " + nr_fisa.Text +"\r\n");
            }catch(Exception error){
                // The full exception text, including its stack trace, is shown to the user.
                MessageBox.Show("Server sau pagina indisponibila\n  Eroare:\r\n\r\n" + error.ToString() );
            }
        }

        /// <summary>
        /// Sends the report back with the resolution, reusing the current field values. It follows
        /// the same per-dispatcher loop and central server call as sendto_Click.
        /// </summary>
        private void replay_Click(object sender, System.EventArgs e)
        {
            // Only stage "1" is refused here, so a form still at "0" can be answered.
            if(this.etapa=="1"){
                MessageBox.Show("Aceasta alarma a fost deja rezolvata!");return;
            }
            // Only the resolution text is trimmed and checked here. The other fields are sent
            // exactly as they currently appear on the form.
            modrezolvare.Text=modrezolvare.Text.Trim();
            if( modrezolvare.Text.Length<1 ){ 
                MessageBox.Show("Nu ati trecut nimic la modul de rezolvare!"); return;
            }
            if( modrezolvare.Text.IndexOf(";")>=0 ){ 
                MessageBox.Show("Textul cu modul de rezolvare nu poate contine caracterul `;`!"); return;
            }
            // The stage is set to "1" before the record is built, so the reply carries stage 1. It
            // stays "1" even if every send below fails, so a second Replay is refused.
            this.etapa="1";
            string dispss="";
            // Same 18-field layout as in sendto_Click, but the first field is now "1".
            string txt="frm(" + this.etapa + ";" + nr_fisa.Text + ";" + 
            parinte.DateTimeToStringMySQL(data1.Value) + ";" + primeste.Text + ";" + facutade.Text + ";" + 
            strada.Text + ";" + nr.Text + ";" + bl.Text + ";" + sc.Text + ";" + 
            etj.Text + ";" + apt.Text + ";" + sector.Text + ";" + telefon.Text + ";" + 
            problema.Text + ";" + masuri.Text + ";" + cui.Text + ";" + 
            parinte.DateTimeToStringMySQL(data2.Value) + ";" + modrezolvare.Text + ")";
            int i;
            string ret,ok;
            for(i=0;i<parinte.lstdisp.Items.Count;i++){
                // A reply goes to the dispatcher whose name is the title of groupBox1, not to the
                // current combo selection.
                if( parinte.lstdisp.Items[i].SubItems[0].Text == groupBox1.Text ){
                    if(dispss.Length>0)dispss+=",";
                    dispss+=parinte.lstdisp.Items[i].SubItems[2].Text;
                    try{
                        ret=parinte.parinte.getPage("http://" + parinte.lstdisp.Items[i].SubItems[1].Text + "/gps/txttodisp.php","idds=" + parinte.iddisp + "&idd=" 
                            + parinte.lstdisp.Items[i].SubItems[2].Text + "&user=" + Uri.EscapeDataString(parinte.user) 
                            + "&text=" + Uri.EscapeDataString(txt) + "&ran_dom=" + (System.DateTime.Now).ToString()
                            );
                        ret=ret.Substring(ret.IndexOf("<body>")+6);
                        MessageBox.Show(parinte.lstdisp.Items[i].SubItems[0].Text + " a raspuns:\r\n" + ret.Replace("</body></html>",""));
                        // The fourth column is the sender's title rather than the combo text, and
                        // the last column records stage "1".
                        parinte.lstformulare.Items.Add(new ListViewItem(
                          new string[7]{
                          parinte.iddisp, parinte.lstdisp.Items[i].SubItems[2].Text, parinte.dispec, groupBox1.Text,
                          parinte.DateTimeToStringMySQL(DateTime.Now), txt.Substring(4,txt.Length-5), 
                          this.etapa } ));
                    }catch(Exception){
                        MessageBox.Show( parinte.lstdisp.Items[i].SubItems[0].Text +  " indisponibil." );
                    }
                }
            }//next i
            try{
                // Reports the resolved record to the central server. On success it writes the same
                // chat line format as a first send.
                ok=parinte.parinte.getPage("http://" + parinte.server + "/gps/txtdisp.php","idd=" + parinte.iddisp + "&user=" + Uri.EscapeDataString(parinte.user) 
                    + "&disps=" + dispss + "&text=" + Uri.EscapeDataString(txt) + "&ran_dom=" + (System.DateTime.Now).ToString()
                    );
                ok=ok.Substring(ok.IndexOf("<body>")+6);
                parinte.discutie.AppendText("[Eu<>" + parinte.DateTimeToStringMySQL(System.DateTime.Now) + "]: Trimis formular " + nr_fisa.Text +"\r\n");
            }catch(Exception error){
                MessageBox.Show("Server sau pagina indisponibila\n  Eroare:\r\n\r\n" + error.ToString() );
            }
        }
	}
}
