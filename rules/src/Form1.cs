/*
 * Logs a user into one of several GPS fleet servers listed in a tab-separated server.txt, then
 * lets them view the user's cars, push device parameters, restart units, edit per-car I/O rules
 * and send output commands. Every network action takes the host from servere at the index selected
 * in server, calls a PHP page under /gps/, and parses the HTML reply by cutting between "<body>"
 * and "</body>" and splitting rows on "<br>" and fields on "<>". URL requests are saved with
 * WebClient.DownloadFile under a temp subfolder and read back through the hidden container box,
 * while form posts go through getPage. Login must succeed first: it fills useri, sets Id_rol,
 * shows panel2 and starts RefreshTimer, whose handler polls pending rules and restarts the timer
 * itself. The I/O group keeps the rule lists from the last Get so Set sends only the lists that
 * changed.
 */
namespace rules
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.IO;
	using System.Web;
    using System.Net;
    using System.Text;

	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Created in the constructor and first started after a successful login; because AutoReset
		/// is false it fires once per Start, and DisplayTimeEvent calls Start again at its end.
		/// </summary>
		internal System.Timers.Timer RefreshTimer;
		private System.Windows.Forms.Panel panel1;
		/// <summary>
		/// Hidden box used only to read downloaded reply files: each LoadFile replaces its text,
		/// which is then parsed from container.Text.
		/// </summary>
		internal System.Windows.Forms.RichTextBox container;
		internal System.Windows.Forms.TextBox user;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox pass;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// Items come from the first column of server.txt in file order; SelectedIndex is used to
		/// pick the matching tab field of servere, so both must keep the same order.
		/// </summary>
		internal Joaqs.UI.XpComboBox server;
		private Joaqs.UI.XpButton xpButton1;
		private System.Windows.Forms.Panel panel2;
		/// <summary>
		/// Columns are car name, online flag "Y"/"N", the car's parameter string (zero-width
		/// column, read on double-click) and the NEW column, which holds pending rule text and is
		/// rewritten by each poll.
		/// </summary>
		private System.Windows.Forms.ListView useri;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private Joaqs.UI.XpButton xpButton13;
		private Joaqs.UI.XpButton xpButton14;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label label8;
		/// <summary>
		/// Taken from the login reply text before "~~"; the value "5" hides restart and the
		/// device-settings panel, and it is posted as rol on every poll.
		/// </summary>
		internal string Id_rol;
		internal string current_i_rules;
		internal string current_o_rules;
		private Joaqs.UI.XpButton AGPS;
		private Joaqs.UI.XpButton DS;
		private Joaqs.UI.XpButton IT;
		private Joaqs.UI.XpComboBox cbx_PV;
		private Joaqs.UI.InputTextBox txt_PIN;
		private Joaqs.UI.XpButton PV;
		private Joaqs.UI.XpButton PIN;
		private Joaqs.UI.InputTextBox txt_PUK;
		private Joaqs.UI.XpButton PUK;
		private Joaqs.UI.InputTextBox txt_IP;
		private Joaqs.UI.XpButton PORT;
		private Joaqs.UI.XpButton IP;
		private Joaqs.UI.XpCheckBox ckb_PV;
		private Joaqs.UI.XpCheckBox ckb_PIN;
		private Joaqs.UI.XpCheckBox ckb_PUK;
		private Joaqs.UI.XpCheckBox ckb_IP;
		private Joaqs.UI.XpCheckBox ckb_PORT;
		private System.Windows.Forms.NumericUpDown nud_FP;
		private Joaqs.UI.XpButton FPP;
		private System.Windows.Forms.NumericUpDown nud_FPP;
		private Joaqs.UI.XpCheckBox ckb_FPP;
		private Joaqs.UI.XpCheckBox ckb_FP;
		private Joaqs.UI.XpButton FP;
		private Joaqs.UI.XpButton UP;
		private Joaqs.UI.InputTextBox txt_UP;
		private Joaqs.UI.XpCheckBox ckb_UP;
		private System.Windows.Forms.NumericUpDown nud_AG;
		private Joaqs.UI.XpCheckBox ckb_AG;
		private System.Windows.Forms.NumericUpDown nud_DS;
		private Joaqs.UI.XpCheckBox ckb_DS;
		private System.Windows.Forms.NumericUpDown nud_IT;
		private Joaqs.UI.XpCheckBox ckb_IT;
		private Joaqs.UI.XpCheckBox ckb_DL;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.NumericUpDown nud_DL;
		private Joaqs.UI.XpButton DL;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.NumericUpDown nud_FTP;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.NumericUpDown nud_PORT;
		private Joaqs.UI.InputTextBox txt_userFTP;
		private Joaqs.UI.InputTextBox txt_passFTP;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private Joaqs.UI.XpButton xpButton2;
		private Joaqs.UI.XpButton xpButton3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.Label label15;
		/// <summary>
		/// Read-only; filled with the car name when one row of useri is selected. An empty value
		/// counts as no car chosen for Get, Add and Set.
		/// </summary>
		internal Joaqs.UI.InputTextBox io_car;
		/// <summary>
		/// Columns are Nr, Tip ("I" or "O") and Rules, a comma-separated field list whose field
		/// count depends on Tip (5 for I, 3 for O).
		/// </summary>
		internal System.Windows.Forms.ListView io_list;
		private Joaqs.UI.XpButton io_add;
		private Joaqs.UI.XpButton io_edit;
		private Joaqs.UI.XpButton io_del;
		private Joaqs.UI.XpButton io_set;
		private Joaqs.UI.XpButton io_get;
		private System.Windows.Forms.GroupBox reguli_io;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.NumericUpDown nud_o;
		private Joaqs.UI.XpButton xpButton4;
		private Joaqs.UI.XpButton xpButton5;
		private System.Windows.Forms.Label label16;
		private Joaqs.UI.XpButton xpButton6;
		/// <summary>
		/// Shows the car's pending output commands as "o:value" pairs joined by ';', "FREE" when
		/// none, or "Not defined"; xpButton4_Click reads this text to refuse a duplicate command.
		/// </summary>
		private System.Windows.Forms.Label cmd_o;

		/// <summary>
		/// Host column of server.txt joined with tabs; for lines "A&lt;tab&gt;h1" and
		/// "B&lt;tab&gt;h2" it becomes "h1&lt;tab&gt;h2", and selecting B later picks "h2".
		/// </summary>
		internal string servere="";
		/// <summary>
		/// Car names from the last list load joined with ';', as sent to online.php.
		/// </summary>
		internal string masinile="";

		private System.ComponentModel.Container components = null;

		public Form1()
		{
			InitializeComponent();
            RefreshTimer= new System.Timers.Timer();
            RefreshTimer.Elapsed += new System.Timers.ElapsedEventHandler(DisplayTimeEvent);
            // Interval is 3000 ms, counted from each Start call, so the next poll begins about 3 s
            // after the previous one finished.
            RefreshTimer.Interval = 3000;
            //  Verificarea ruleaza pe firul ferestrei si timer-ul e repornit abia dupa ce ea s-a terminat
            RefreshTimer.SynchronizingObject = this;
            RefreshTimer.AutoReset = false;
			// Starting size only shows the 76-pixel login panel; the form is enlarged to 534x710
			// when login succeeds and panel2 is shown.
			this.Size=new System.Drawing.Size(270,100);
			
            //  Preluam din fisierul de configurare "server.txt" numele si IP-urile serverelor disponibile
            try
            {
                // server.txt is looked up in the current working directory, so starting the
                // program from another directory shows the missing-file message and leaves the
                // fleet list empty.
                if (System.IO.File.Exists(System.IO.Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + "server.txt"))
                {
                    System.IO.StreamReader objReader = System.IO.File.OpenText(System.IO.Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + "server.txt");
                    string output = null;
                    while ((output = objReader.ReadLine()) != null)
                    {
                        // Each line must be "name<tab>host"; a line without a tab makes mini[1]
                        // throw, reading stops there and the catch shows its message, while names
                        // already added stay in the combo.
                        string[] mini = output.Split('\t');
                        server.Items.Add(mini[0]);
                        // Appends the host with a tab separator only after the first, so servere
                        // has no leading or trailing tab.
                        if (servere.Length > 0) servere = servere + "\t" + mini[1];
                        else servere = mini[1];
                    }
                    objReader.Close();
                }
                else System.Windows.Forms.MessageBox.Show("Fisierul server.txt fost mutat din directorul aplicatiei, a fost redenumit sau a fost modificat neautorizat.\nPana la remedierea acestui fapt nu puteti accesa serverul");
            }
            catch
            {
                // Any exception while opening or reading the file ends here with a generic message
                // box and no error details.
                System.Windows.Forms.MessageBox.Show("Bing");
            }
		}
		protected override void Dispose( bool disposing )
		{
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
		/// Builds the layout: panel1 holds the login fields, and panel2 (hidden, docked to fill)
		/// holds the interval settings, panel3 with device settings, the I/O rules group, the
		/// commands group and useri docked right. The numeric ranges set here (nud_AG 3..255,
		/// nud_DS 30..5000, nud_IT 18..18000, nud_DL 0..86400, ports 1..65535, nud_FP and nud_FPP
		/// 0..79, nud_o 1..20) are the only limits those values get before being sent.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.server = new Joaqs.UI.XpComboBox();
			this.xpButton1 = new Joaqs.UI.XpButton();
			this.container = new System.Windows.Forms.RichTextBox();
			this.user = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.pass = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cmd_o = new System.Windows.Forms.Label();
			this.nud_o = new System.Windows.Forms.NumericUpDown();
			this.label16 = new System.Windows.Forms.Label();
			this.xpButton4 = new Joaqs.UI.XpButton();
			this.xpButton5 = new Joaqs.UI.XpButton();
			this.xpButton6 = new Joaqs.UI.XpButton();
			this.reguli_io = new System.Windows.Forms.GroupBox();
			this.io_car = new Joaqs.UI.InputTextBox();
			this.io_list = new System.Windows.Forms.ListView();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
			this.label15 = new System.Windows.Forms.Label();
			this.io_add = new Joaqs.UI.XpButton();
			this.io_edit = new Joaqs.UI.XpButton();
			this.io_del = new Joaqs.UI.XpButton();
			this.io_set = new Joaqs.UI.XpButton();
			this.io_get = new Joaqs.UI.XpButton();
			this.label10 = new System.Windows.Forms.Label();
			this.panel3 = new System.Windows.Forms.Panel();
			this.cbx_PV = new Joaqs.UI.XpComboBox();
			this.txt_PIN = new Joaqs.UI.InputTextBox();
			this.PV = new Joaqs.UI.XpButton();
			this.PIN = new Joaqs.UI.XpButton();
			this.txt_PUK = new Joaqs.UI.InputTextBox();
			this.PUK = new Joaqs.UI.XpButton();
			this.txt_IP = new Joaqs.UI.InputTextBox();
			this.PORT = new Joaqs.UI.XpButton();
			this.IP = new Joaqs.UI.XpButton();
			this.ckb_PV = new Joaqs.UI.XpCheckBox();
			this.ckb_PIN = new Joaqs.UI.XpCheckBox();
			this.ckb_PUK = new Joaqs.UI.XpCheckBox();
			this.ckb_IP = new Joaqs.UI.XpCheckBox();
			this.nud_FP = new System.Windows.Forms.NumericUpDown();
			this.FPP = new Joaqs.UI.XpButton();
			this.nud_FPP = new System.Windows.Forms.NumericUpDown();
			this.ckb_FPP = new Joaqs.UI.XpCheckBox();
			this.ckb_FP = new Joaqs.UI.XpCheckBox();
			this.FP = new Joaqs.UI.XpButton();
			this.label8 = new System.Windows.Forms.Label();
			this.UP = new Joaqs.UI.XpButton();
			this.txt_UP = new Joaqs.UI.InputTextBox();
			this.ckb_UP = new Joaqs.UI.XpCheckBox();
			this.label11 = new System.Windows.Forms.Label();
			this.nud_FTP = new System.Windows.Forms.NumericUpDown();
			this.txt_userFTP = new Joaqs.UI.InputTextBox();
			this.txt_passFTP = new Joaqs.UI.InputTextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.nud_PORT = new System.Windows.Forms.NumericUpDown();
			this.ckb_PORT = new Joaqs.UI.XpCheckBox();
			this.AGPS = new Joaqs.UI.XpButton();
			this.label5 = new System.Windows.Forms.Label();
			this.nud_AG = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.useri = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.ckb_AG = new Joaqs.UI.XpCheckBox();
			this.DS = new Joaqs.UI.XpButton();
			this.nud_DS = new System.Windows.Forms.NumericUpDown();
			this.ckb_DS = new Joaqs.UI.XpCheckBox();
			this.nud_IT = new System.Windows.Forms.NumericUpDown();
			this.ckb_IT = new Joaqs.UI.XpCheckBox();
			this.IT = new Joaqs.UI.XpButton();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.xpButton13 = new Joaqs.UI.XpButton();
			this.xpButton14 = new Joaqs.UI.XpButton();
			this.nud_DL = new System.Windows.Forms.NumericUpDown();
			this.ckb_DL = new Joaqs.UI.XpCheckBox();
			this.DL = new Joaqs.UI.XpButton();
			this.label9 = new System.Windows.Forms.Label();
			this.xpButton2 = new Joaqs.UI.XpButton();
			this.xpButton3 = new Joaqs.UI.XpButton();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nud_o)).BeginInit();
			this.reguli_io.SuspendLayout();
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nud_FP)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nud_FPP)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nud_FTP)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nud_PORT)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nud_AG)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nud_DS)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nud_IT)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nud_DL)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.LightGray;
			this.panel1.Controls.Add(this.server);
			this.panel1.Controls.Add(this.xpButton1);
			this.panel1.Controls.Add(this.container);
			this.panel1.Controls.Add(this.user);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.pass);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.ForeColor = System.Drawing.Color.Black;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(526, 76);
			this.panel1.TabIndex = 0;
			// 
			// server
			// 
			this.server.BackColor = System.Drawing.Color.PapayaWhip;
			this.server.ForeColor = System.Drawing.Color.Black;
			this.server.Location = new System.Drawing.Point(46, 48);
			this.server.Name = "server";
			this.server.Size = new System.Drawing.Size(142, 21);
			this.server.TabIndex = 3;
			// 
			// xpButton1
			// 
			this.xpButton1.Location = new System.Drawing.Point(190, 2);
			this.xpButton1.Name = "xpButton1";
			this.xpButton1.Size = new System.Drawing.Size(72, 68);
			this.xpButton1.TabIndex = 4;
			this.xpButton1.Text = "Connect";
			this.xpButton1.Click += new System.EventHandler(this.xpButton1_Click);
			// 
			// container
			// 
			this.container.Location = new System.Drawing.Point(462, 28);
			this.container.Name = "container";
			this.container.Size = new System.Drawing.Size(14, 18);
			this.container.TabIndex = 21;
			this.container.Text = "";
			this.container.Visible = false;
			// 
			// user
			// 
			this.user.BackColor = System.Drawing.Color.PapayaWhip;
			this.user.ForeColor = System.Drawing.Color.Black;
			this.user.Location = new System.Drawing.Point(46, 4);
			this.user.Name = "user";
			this.user.Size = new System.Drawing.Size(142, 20);
			this.user.TabIndex = 1;
			this.user.Text = "";
			// 
			// label1
			// 
			this.label1.ForeColor = System.Drawing.Color.Black;
			this.label1.Location = new System.Drawing.Point(8, 6);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(28, 16);
			this.label1.TabIndex = 16;
			this.label1.Text = "User";
			// 
			// pass
			// 
			this.pass.BackColor = System.Drawing.Color.PapayaWhip;
			this.pass.ForeColor = System.Drawing.Color.Black;
			this.pass.Location = new System.Drawing.Point(46, 26);
			this.pass.Name = "pass";
			this.pass.PasswordChar = '*';
			this.pass.Size = new System.Drawing.Size(142, 20);
			this.pass.TabIndex = 2;
			this.pass.Text = "";
			// 
			// label2
			// 
			this.label2.ForeColor = System.Drawing.Color.Black;
			this.label2.Location = new System.Drawing.Point(8, 28);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(32, 16);
			this.label2.TabIndex = 17;
			this.label2.Text = "Pass";
			// 
			// label3
			// 
			this.label3.ForeColor = System.Drawing.Color.Black;
			this.label3.Location = new System.Drawing.Point(8, 50);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(34, 16);
			this.label3.TabIndex = 18;
			this.label3.Text = "Fleet";
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.LightGray;
			this.panel2.Controls.Add(this.groupBox1);
			this.panel2.Controls.Add(this.reguli_io);
			this.panel2.Controls.Add(this.label10);
			this.panel2.Controls.Add(this.panel3);
			this.panel2.Controls.Add(this.AGPS);
			this.panel2.Controls.Add(this.label5);
			this.panel2.Controls.Add(this.nud_AG);
			this.panel2.Controls.Add(this.label4);
			this.panel2.Controls.Add(this.useri);
			this.panel2.Controls.Add(this.ckb_AG);
			this.panel2.Controls.Add(this.DS);
			this.panel2.Controls.Add(this.nud_DS);
			this.panel2.Controls.Add(this.ckb_DS);
			this.panel2.Controls.Add(this.nud_IT);
			this.panel2.Controls.Add(this.ckb_IT);
			this.panel2.Controls.Add(this.IT);
			this.panel2.Controls.Add(this.label6);
			this.panel2.Controls.Add(this.label7);
			this.panel2.Controls.Add(this.xpButton13);
			this.panel2.Controls.Add(this.xpButton14);
			this.panel2.Controls.Add(this.nud_DL);
			this.panel2.Controls.Add(this.ckb_DL);
			this.panel2.Controls.Add(this.DL);
			this.panel2.Controls.Add(this.label9);
			this.panel2.Controls.Add(this.xpButton2);
			this.panel2.Controls.Add(this.xpButton3);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(0, 76);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(526, 677);
			this.panel2.TabIndex = 1;
			this.panel2.Visible = false;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cmd_o);
			this.groupBox1.Controls.Add(this.nud_o);
			this.groupBox1.Controls.Add(this.label16);
			this.groupBox1.Controls.Add(this.xpButton4);
			this.groupBox1.Controls.Add(this.xpButton5);
			this.groupBox1.Controls.Add(this.xpButton6);
			this.groupBox1.Location = new System.Drawing.Point(2, 570);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(332, 82);
			this.groupBox1.TabIndex = 12;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Commands";
			// 
			// cmd_o
			// 
			this.cmd_o.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.cmd_o.Location = new System.Drawing.Point(194, 20);
			this.cmd_o.Name = "cmd_o";
			this.cmd_o.Size = new System.Drawing.Size(134, 18);
			this.cmd_o.TabIndex = 10;
			// 
			// nud_o
			// 
			this.nud_o.Location = new System.Drawing.Point(42, 19);
			this.nud_o.Maximum = new System.Decimal(new int[] {
																  20,
																  0,
																  0,
																  0});
			this.nud_o.Minimum = new System.Decimal(new int[] {
																  1,
																  0,
																  0,
																  0});
			this.nud_o.Name = "nud_o";
			this.nud_o.Size = new System.Drawing.Size(36, 20);
			this.nud_o.TabIndex = 1;
			this.nud_o.Value = new System.Decimal(new int[] {
																1,
																0,
																0,
																0});
			// 
			// label16
			// 
			this.label16.Location = new System.Drawing.Point(4, 23);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(42, 12);
			this.label16.TabIndex = 9;
			this.label16.Text = "Set O:";
			// 
			// xpButton4
			// 
			this.xpButton4.Location = new System.Drawing.Point(80, 18);
			this.xpButton4.Name = "xpButton4";
			this.xpButton4.Size = new System.Drawing.Size(38, 22);
			this.xpButton4.TabIndex = 8;
			this.xpButton4.Text = "Send";
			this.xpButton4.Click += new System.EventHandler(this.xpButton4_Click);
			// 
			// xpButton5
			// 
			this.xpButton5.Location = new System.Drawing.Point(118, 18);
			this.xpButton5.Name = "xpButton5";
			this.xpButton5.Size = new System.Drawing.Size(38, 22);
			this.xpButton5.TabIndex = 8;
			this.xpButton5.Text = "Check";
			this.xpButton5.Click += new System.EventHandler(this.xpButton5_Click);
			// 
			// xpButton6
			// 
			this.xpButton6.Location = new System.Drawing.Point(156, 18);
			this.xpButton6.Name = "xpButton6";
			this.xpButton6.Size = new System.Drawing.Size(38, 22);
			this.xpButton6.TabIndex = 8;
			this.xpButton6.Text = "Clear";
			this.xpButton6.Click += new System.EventHandler(this.xpButton6_Click);
			// 
			// reguli_io
			// 
			this.reguli_io.Controls.Add(this.io_car);
			this.reguli_io.Controls.Add(this.io_list);
			this.reguli_io.Controls.Add(this.label15);
			this.reguli_io.Controls.Add(this.io_add);
			this.reguli_io.Controls.Add(this.io_edit);
			this.reguli_io.Controls.Add(this.io_del);
			this.reguli_io.Controls.Add(this.io_set);
			this.reguli_io.Controls.Add(this.io_get);
			this.reguli_io.Location = new System.Drawing.Point(1, 430);
			this.reguli_io.Name = "reguli_io";
			this.reguli_io.Size = new System.Drawing.Size(334, 140);
			this.reguli_io.TabIndex = 11;
			this.reguli_io.TabStop = false;
			this.reguli_io.Text = "Reguli IO";
			// 
			// io_car
			// 
			this.io_car.Location = new System.Drawing.Point(26, 13);
			this.io_car.Name = "io_car";
			this.io_car.ReadOnly = true;
			this.io_car.TabIndex = 20;
			this.io_car.Text = "";
			// 
			// io_list
			// 
			this.io_list.BackColor = System.Drawing.Color.PapayaWhip;
			this.io_list.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					   this.columnHeader5,
																					   this.columnHeader6,
																					   this.columnHeader7});
			this.io_list.FullRowSelect = true;
			this.io_list.GridLines = true;
			this.io_list.Location = new System.Drawing.Point(2, 34);
			this.io_list.MultiSelect = false;
			this.io_list.Name = "io_list";
			this.io_list.Size = new System.Drawing.Size(330, 102);
			this.io_list.TabIndex = 21;
			this.io_list.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "Nr";
			this.columnHeader5.Width = 30;
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "Tip";
			this.columnHeader6.Width = 30;
			// 
			// columnHeader7
			// 
			this.columnHeader7.Text = "Rules";
			this.columnHeader7.Width = 240;
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point(4, 16);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(30, 14);
			this.label15.TabIndex = 0;
			this.label15.Text = "Car";
			// 
			// io_add
			// 
			this.io_add.Location = new System.Drawing.Point(174, 12);
			this.io_add.Name = "io_add";
			this.io_add.Size = new System.Drawing.Size(38, 22);
			this.io_add.TabIndex = 27;
			this.io_add.Text = "Add";
			this.io_add.Click += new System.EventHandler(this.io_add_Click);
			// 
			// io_edit
			// 
			this.io_edit.Location = new System.Drawing.Point(210, 12);
			this.io_edit.Name = "io_edit";
			this.io_edit.Size = new System.Drawing.Size(38, 22);
			this.io_edit.TabIndex = 27;
			this.io_edit.Text = "Edit";
			this.io_edit.Click += new System.EventHandler(this.io_edit_Click);
			// 
			// io_del
			// 
			this.io_del.Location = new System.Drawing.Point(246, 12);
			this.io_del.Name = "io_del";
			this.io_del.Size = new System.Drawing.Size(38, 22);
			this.io_del.TabIndex = 27;
			this.io_del.Text = "Del";
			this.io_del.Click += new System.EventHandler(this.io_del_Click);
			// 
			// io_set
			// 
			this.io_set.Location = new System.Drawing.Point(294, 12);
			this.io_set.Name = "io_set";
			this.io_set.Size = new System.Drawing.Size(38, 22);
			this.io_set.TabIndex = 8;
			this.io_set.Text = "Set";
			this.io_set.Click += new System.EventHandler(this.io_set_Click);
			// 
			// io_get
			// 
			this.io_get.Location = new System.Drawing.Point(126, 12);
			this.io_get.Name = "io_get";
			this.io_get.Size = new System.Drawing.Size(38, 22);
			this.io_get.TabIndex = 27;
			this.io_get.Text = "Get";
			this.io_get.Click += new System.EventHandler(this.io_get_Click);
			// 
			// label10
			// 
			this.label10.BackColor = System.Drawing.Color.PapayaWhip;
			this.label10.ForeColor = System.Drawing.Color.Black;
			this.label10.Location = new System.Drawing.Point(2, 140);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(330, 4);
			this.label10.TabIndex = 10;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.cbx_PV);
			this.panel3.Controls.Add(this.txt_PIN);
			this.panel3.Controls.Add(this.PV);
			this.panel3.Controls.Add(this.PIN);
			this.panel3.Controls.Add(this.txt_PUK);
			this.panel3.Controls.Add(this.PUK);
			this.panel3.Controls.Add(this.txt_IP);
			this.panel3.Controls.Add(this.PORT);
			this.panel3.Controls.Add(this.IP);
			this.panel3.Controls.Add(this.ckb_PV);
			this.panel3.Controls.Add(this.ckb_PIN);
			this.panel3.Controls.Add(this.ckb_PUK);
			this.panel3.Controls.Add(this.ckb_IP);
			this.panel3.Controls.Add(this.nud_FP);
			this.panel3.Controls.Add(this.FPP);
			this.panel3.Controls.Add(this.nud_FPP);
			this.panel3.Controls.Add(this.ckb_FPP);
			this.panel3.Controls.Add(this.ckb_FP);
			this.panel3.Controls.Add(this.FP);
			this.panel3.Controls.Add(this.label8);
			this.panel3.Controls.Add(this.UP);
			this.panel3.Controls.Add(this.txt_UP);
			this.panel3.Controls.Add(this.ckb_UP);
			this.panel3.Controls.Add(this.label11);
			this.panel3.Controls.Add(this.nud_FTP);
			this.panel3.Controls.Add(this.txt_userFTP);
			this.panel3.Controls.Add(this.txt_passFTP);
			this.panel3.Controls.Add(this.label12);
			this.panel3.Controls.Add(this.label13);
			this.panel3.Controls.Add(this.label14);
			this.panel3.Controls.Add(this.nud_PORT);
			this.panel3.Controls.Add(this.ckb_PORT);
			this.panel3.Location = new System.Drawing.Point(1, 142);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(334, 260);
			this.panel3.TabIndex = 9;
			// 
			// cbx_PV
			// 
			this.cbx_PV.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbx_PV.Items.AddRange(new object[] {
														"connex",
														"orange",
														"vodafone"});
			this.cbx_PV.Location = new System.Drawing.Point(129, 10);
			this.cbx_PV.Name = "cbx_PV";
			this.cbx_PV.Size = new System.Drawing.Size(92, 21);
			this.cbx_PV.TabIndex = 34;
			// 
			// txt_PIN
			// 
			this.txt_PIN.Location = new System.Drawing.Point(129, 36);
			this.txt_PIN.Name = "txt_PIN";
			this.txt_PIN.Size = new System.Drawing.Size(92, 20);
			this.txt_PIN.TabIndex = 19;
			this.txt_PIN.Text = "";
			// 
			// PV
			// 
			this.PV.Location = new System.Drawing.Point(281, 8);
			this.PV.Name = "PV";
			this.PV.Size = new System.Drawing.Size(48, 22);
			this.PV.TabIndex = 28;
			this.PV.Text = "Help";
			this.PV.Click += new System.EventHandler(this.PV_Click);
			// 
			// PIN
			// 
			this.PIN.Location = new System.Drawing.Point(281, 34);
			this.PIN.Name = "PIN";
			this.PIN.Size = new System.Drawing.Size(48, 22);
			this.PIN.TabIndex = 33;
			this.PIN.Text = "Help";
			this.PIN.Click += new System.EventHandler(this.PIN_Click);
			// 
			// txt_PUK
			// 
			this.txt_PUK.Location = new System.Drawing.Point(129, 62);
			this.txt_PUK.Name = "txt_PUK";
			this.txt_PUK.Size = new System.Drawing.Size(92, 20);
			this.txt_PUK.TabIndex = 20;
			this.txt_PUK.Text = "";
			// 
			// PUK
			// 
			this.PUK.Location = new System.Drawing.Point(281, 60);
			this.PUK.Name = "PUK";
			this.PUK.Size = new System.Drawing.Size(48, 22);
			this.PUK.TabIndex = 31;
			this.PUK.Text = "Help";
			this.PUK.Click += new System.EventHandler(this.PUK_Click);
			// 
			// txt_IP
			// 
			this.txt_IP.Location = new System.Drawing.Point(129, 88);
			this.txt_IP.Name = "txt_IP";
			this.txt_IP.Size = new System.Drawing.Size(146, 20);
			this.txt_IP.TabIndex = 18;
			this.txt_IP.Text = "";
			// 
			// PORT
			// 
			this.PORT.Location = new System.Drawing.Point(281, 112);
			this.PORT.Name = "PORT";
			this.PORT.Size = new System.Drawing.Size(48, 22);
			this.PORT.TabIndex = 30;
			this.PORT.Text = "Help";
			this.PORT.Click += new System.EventHandler(this.PORT_Click);
			// 
			// IP
			// 
			this.IP.Location = new System.Drawing.Point(281, 86);
			this.IP.Name = "IP";
			this.IP.Size = new System.Drawing.Size(48, 22);
			this.IP.TabIndex = 29;
			this.IP.Text = "Help";
			this.IP.Click += new System.EventHandler(this.IP_Click);
			// 
			// ckb_PV
			// 
			this.ckb_PV.Location = new System.Drawing.Point(5, 10);
			this.ckb_PV.Name = "ckb_PV";
			this.ckb_PV.Size = new System.Drawing.Size(104, 20);
			this.ckb_PV.TabIndex = 12;
			this.ckb_PV.Text = "Provider";
			// 
			// ckb_PIN
			// 
			this.ckb_PIN.Location = new System.Drawing.Point(5, 36);
			this.ckb_PIN.Name = "ckb_PIN";
			this.ckb_PIN.Size = new System.Drawing.Size(104, 20);
			this.ckb_PIN.TabIndex = 13;
			this.ckb_PIN.Text = "PIN";
			// 
			// ckb_PUK
			// 
			this.ckb_PUK.Location = new System.Drawing.Point(5, 62);
			this.ckb_PUK.Name = "ckb_PUK";
			this.ckb_PUK.Size = new System.Drawing.Size(104, 20);
			this.ckb_PUK.TabIndex = 10;
			this.ckb_PUK.Text = "PUK";
			// 
			// ckb_IP
			// 
			this.ckb_IP.Location = new System.Drawing.Point(5, 88);
			this.ckb_IP.Name = "ckb_IP";
			this.ckb_IP.Size = new System.Drawing.Size(104, 20);
			this.ckb_IP.TabIndex = 11;
			this.ckb_IP.Text = "Server";
			// 
			// nud_FP
			// 
			this.nud_FP.Location = new System.Drawing.Point(129, 140);
			this.nud_FP.Maximum = new System.Decimal(new int[] {
																   79,
																   0,
																   0,
																   0});
			this.nud_FP.Name = "nud_FP";
			this.nud_FP.Size = new System.Drawing.Size(92, 20);
			this.nud_FP.TabIndex = 23;
			this.nud_FP.Value = new System.Decimal(new int[] {
																 79,
																 0,
																 0,
																 0});
			// 
			// FPP
			// 
			this.FPP.Location = new System.Drawing.Point(281, 164);
			this.FPP.Name = "FPP";
			this.FPP.Size = new System.Drawing.Size(48, 22);
			this.FPP.TabIndex = 32;
			this.FPP.Text = "Help";
			this.FPP.Click += new System.EventHandler(this.FPP_Click);
			// 
			// nud_FPP
			// 
			this.nud_FPP.Location = new System.Drawing.Point(129, 166);
			this.nud_FPP.Maximum = new System.Decimal(new int[] {
																	79,
																	0,
																	0,
																	0});
			this.nud_FPP.Name = "nud_FPP";
			this.nud_FPP.Size = new System.Drawing.Size(92, 20);
			this.nud_FPP.TabIndex = 24;
			this.nud_FPP.Value = new System.Decimal(new int[] {
																  79,
																  0,
																  0,
																  0});
			// 
			// ckb_FPP
			// 
			this.ckb_FPP.Location = new System.Drawing.Point(5, 166);
			this.ckb_FPP.Name = "ckb_FPP";
			this.ckb_FPP.Size = new System.Drawing.Size(112, 20);
			this.ckb_FPP.TabIndex = 17;
			this.ckb_FPP.Text = "Delete first";
			// 
			// ckb_FP
			// 
			this.ckb_FP.Location = new System.Drawing.Point(5, 140);
			this.ckb_FP.Name = "ckb_FP";
			this.ckb_FP.Size = new System.Drawing.Size(125, 20);
			this.ckb_FP.TabIndex = 14;
			this.ckb_FP.Text = "Delete flash position";
			// 
			// FP
			// 
			this.FP.Location = new System.Drawing.Point(281, 138);
			this.FP.Name = "FP";
			this.FP.Size = new System.Drawing.Size(48, 22);
			this.FP.TabIndex = 27;
			this.FP.Text = "Help";
			this.FP.Click += new System.EventHandler(this.FP_Click);
			// 
			// label8
			// 
			this.label8.ForeColor = System.Drawing.Color.Black;
			this.label8.Location = new System.Drawing.Point(224, 168);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(52, 16);
			this.label8.TabIndex = 25;
			this.label8.Text = "positions";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// UP
			// 
			this.UP.Location = new System.Drawing.Point(281, 190);
			this.UP.Name = "UP";
			this.UP.Size = new System.Drawing.Size(48, 22);
			this.UP.TabIndex = 26;
			this.UP.Text = "Help";
			this.UP.Click += new System.EventHandler(this.UP_Click);
			// 
			// txt_UP
			// 
			this.txt_UP.Location = new System.Drawing.Point(46, 216);
			this.txt_UP.Name = "txt_UP";
			this.txt_UP.Size = new System.Drawing.Size(282, 20);
			this.txt_UP.TabIndex = 21;
			this.txt_UP.Text = "";
			// 
			// ckb_UP
			// 
			this.ckb_UP.Location = new System.Drawing.Point(5, 192);
			this.ckb_UP.Name = "ckb_UP";
			this.ckb_UP.Size = new System.Drawing.Size(104, 20);
			this.ckb_UP.TabIndex = 15;
			this.ckb_UP.Text = "Update address";
			// 
			// label11
			// 
			this.label11.ForeColor = System.Drawing.Color.Black;
			this.label11.Location = new System.Drawing.Point(4, 218);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(48, 16);
			this.label11.TabIndex = 25;
			this.label11.Text = "Server";
			this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nud_FTP
			// 
			this.nud_FTP.Location = new System.Drawing.Point(32, 238);
			this.nud_FTP.Maximum = new System.Decimal(new int[] {
																   65535,
																   0,
																   0,
																   0});
			this.nud_FTP.Minimum = new System.Decimal(new int[] {
																   1,
																   0,
																   0,
																   0});
			this.nud_FTP.Name = "nud_FTP";
			this.nud_FTP.Size = new System.Drawing.Size(58, 20);
			this.nud_FTP.TabIndex = 23;
			this.nud_FTP.Value = new System.Decimal(new int[] {
																  21,
																  0,
																  0,
																  0});
			// 
			// txt_userFTP
			// 
			this.txt_userFTP.Location = new System.Drawing.Point(118, 238);
			this.txt_userFTP.Name = "txt_userFTP";
			this.txt_userFTP.Size = new System.Drawing.Size(86, 20);
			this.txt_userFTP.TabIndex = 22;
			this.txt_userFTP.Text = "";
			// 
			// txt_passFTP
			// 
			this.txt_passFTP.Location = new System.Drawing.Point(236, 238);
			this.txt_passFTP.Name = "txt_passFTP";
			this.txt_passFTP.Size = new System.Drawing.Size(92, 20);
			this.txt_passFTP.TabIndex = 22;
			this.txt_passFTP.Text = "";
			// 
			// label12
			// 
			this.label12.ForeColor = System.Drawing.Color.Black;
			this.label12.Location = new System.Drawing.Point(4, 240);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(28, 16);
			this.label12.TabIndex = 25;
			this.label12.Text = "Port";
			this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label13
			// 
			this.label13.ForeColor = System.Drawing.Color.Black;
			this.label13.Location = new System.Drawing.Point(92, 240);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(28, 16);
			this.label13.TabIndex = 25;
			this.label13.Text = "User";
			this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label14
			// 
			this.label14.ForeColor = System.Drawing.Color.Black;
			this.label14.Location = new System.Drawing.Point(206, 240);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(32, 16);
			this.label14.TabIndex = 25;
			this.label14.Text = "Pass";
			this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nud_PORT
			// 
			this.nud_PORT.Location = new System.Drawing.Point(129, 114);
			this.nud_PORT.Maximum = new System.Decimal(new int[] {
																	 65535,
																	 0,
																	 0,
																	 0});
			this.nud_PORT.Minimum = new System.Decimal(new int[] {
																	 1,
																	 0,
																	 0,
																	 0});
			this.nud_PORT.Name = "nud_PORT";
			this.nud_PORT.Size = new System.Drawing.Size(92, 20);
			this.nud_PORT.TabIndex = 23;
			this.nud_PORT.Value = new System.Decimal(new int[] {
																   2004,
																   0,
																   0,
																   0});
			// 
			// ckb_PORT
			// 
			this.ckb_PORT.Location = new System.Drawing.Point(5, 114);
			this.ckb_PORT.Name = "ckb_PORT";
			this.ckb_PORT.Size = new System.Drawing.Size(104, 20);
			this.ckb_PORT.TabIndex = 16;
			this.ckb_PORT.Text = "Port server";
			// 
			// AGPS
			// 
			this.AGPS.Location = new System.Drawing.Point(282, 36);
			this.AGPS.Name = "AGPS";
			this.AGPS.Size = new System.Drawing.Size(48, 22);
			this.AGPS.TabIndex = 8;
			this.AGPS.Text = "Help";
			this.AGPS.Click += new System.EventHandler(this.xpButton2_Click);
			// 
			// label5
			// 
			this.label5.ForeColor = System.Drawing.Color.Black;
			this.label5.Location = new System.Drawing.Point(224, 38);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(48, 16);
			this.label5.TabIndex = 7;
			this.label5.Text = "seconds";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nud_AG
			// 
			this.nud_AG.Location = new System.Drawing.Point(130, 36);
			this.nud_AG.Maximum = new System.Decimal(new int[] {
																   255,
																   0,
																   0,
																   0});
			this.nud_AG.Minimum = new System.Decimal(new int[] {
																   3,
																   0,
																   0,
																   0});
			this.nud_AG.Name = "nud_AG";
			this.nud_AG.Size = new System.Drawing.Size(92, 20);
			this.nud_AG.TabIndex = 6;
			this.nud_AG.Value = new System.Decimal(new int[] {
																 3,
																 0,
																 0,
																 0});
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label4.ForeColor = System.Drawing.Color.Black;
			this.label4.Location = new System.Drawing.Point(120, 4);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(72, 24);
			this.label4.TabIndex = 4;
			this.label4.Text = "RULES";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// useri
			// 
			this.useri.BackColor = System.Drawing.Color.PapayaWhip;
			this.useri.CheckBoxes = true;
			this.useri.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					this.columnHeader1,
																					this.columnHeader2,
																					this.columnHeader3,
																					this.columnHeader4});
			this.useri.Dock = System.Windows.Forms.DockStyle.Right;
			this.useri.FullRowSelect = true;
			this.useri.GridLines = true;
			this.useri.HideSelection = false;
			this.useri.Location = new System.Drawing.Point(334, 0);
			this.useri.MultiSelect = false;
			this.useri.Name = "useri";
			this.useri.Size = new System.Drawing.Size(192, 677);
			this.useri.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.useri.TabIndex = 2;
			this.useri.View = System.Windows.Forms.View.Details;
			this.useri.DoubleClick += new System.EventHandler(this.useri_DoubleClick);
			this.useri.SelectedIndexChanged += new System.EventHandler(this.useri_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Car";
			this.columnHeader1.Width = 120;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "On-line";
			this.columnHeader2.Width = 50;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Parameters";
			this.columnHeader3.Width = 0;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "NEW";
			// 
			// ckb_AG
			// 
			this.ckb_AG.Location = new System.Drawing.Point(5, 36);
			this.ckb_AG.Name = "ckb_AG";
			this.ckb_AG.Size = new System.Drawing.Size(133, 20);
			this.ckb_AG.TabIndex = 3;
			this.ckb_AG.Text = "GPS acquired interval";
			// 
			// DS
			// 
			this.DS.Location = new System.Drawing.Point(282, 62);
			this.DS.Name = "DS";
			this.DS.Size = new System.Drawing.Size(48, 22);
			this.DS.TabIndex = 8;
			this.DS.Text = "Help";
			this.DS.Click += new System.EventHandler(this.DS_Click);
			// 
			// nud_DS
			// 
			this.nud_DS.Location = new System.Drawing.Point(130, 62);
			this.nud_DS.Maximum = new System.Decimal(new int[] {
																   5000,
																   0,
																   0,
																   0});
			this.nud_DS.Minimum = new System.Decimal(new int[] {
																   30,
																   0,
																   0,
																   0});
			this.nud_DS.Name = "nud_DS";
			this.nud_DS.Size = new System.Drawing.Size(92, 20);
			this.nud_DS.TabIndex = 6;
			this.nud_DS.Value = new System.Decimal(new int[] {
																 100,
																 0,
																 0,
																 0});
			// 
			// ckb_DS
			// 
			this.ckb_DS.Location = new System.Drawing.Point(5, 62);
			this.ckb_DS.Name = "ckb_DS";
			this.ckb_DS.Size = new System.Drawing.Size(108, 20);
			this.ckb_DS.TabIndex = 3;
			this.ckb_DS.Text = "Send dimension";
			// 
			// nud_IT
			// 
			this.nud_IT.Location = new System.Drawing.Point(130, 88);
			this.nud_IT.Maximum = new System.Decimal(new int[] {
																   18000,
																   0,
																   0,
																   0});
			this.nud_IT.Minimum = new System.Decimal(new int[] {
																   18,
																   0,
																   0,
																   0});
			this.nud_IT.Name = "nud_IT";
			this.nud_IT.Size = new System.Drawing.Size(92, 20);
			this.nud_IT.TabIndex = 6;
			this.nud_IT.Value = new System.Decimal(new int[] {
																 30,
																 0,
																 0,
																 0});
			// 
			// ckb_IT
			// 
			this.ckb_IT.Location = new System.Drawing.Point(5, 88);
			this.ckb_IT.Name = "ckb_IT";
			this.ckb_IT.Size = new System.Drawing.Size(112, 20);
			this.ckb_IT.TabIndex = 3;
			this.ckb_IT.Text = "Sending interval";
			// 
			// IT
			// 
			this.IT.Location = new System.Drawing.Point(282, 88);
			this.IT.Name = "IT";
			this.IT.Size = new System.Drawing.Size(48, 22);
			this.IT.TabIndex = 8;
			this.IT.Text = "Help";
			this.IT.Click += new System.EventHandler(this.IT_Click);
			// 
			// label6
			// 
			this.label6.ForeColor = System.Drawing.Color.Black;
			this.label6.Location = new System.Drawing.Point(224, 90);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(48, 16);
			this.label6.TabIndex = 7;
			this.label6.Text = "seconds";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label7
			// 
			this.label7.ForeColor = System.Drawing.Color.Black;
			this.label7.Location = new System.Drawing.Point(224, 64);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(48, 16);
			this.label7.TabIndex = 7;
			this.label7.Text = "bytes";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// xpButton13
			// 
			this.xpButton13.Location = new System.Drawing.Point(126, 406);
			this.xpButton13.Name = "xpButton13";
			this.xpButton13.Size = new System.Drawing.Size(66, 22);
			this.xpButton13.TabIndex = 8;
			this.xpButton13.Text = "Set";
			this.xpButton13.Click += new System.EventHandler(this.xpButton13_Click);
			// 
			// xpButton14
			// 
			this.xpButton14.Location = new System.Drawing.Point(264, 652);
			this.xpButton14.Name = "xpButton14";
			this.xpButton14.Size = new System.Drawing.Size(66, 22);
			this.xpButton14.TabIndex = 8;
			this.xpButton14.Text = "Exit";
			this.xpButton14.Click += new System.EventHandler(this.xpButton14_Click);
			// 
			// nud_DL
			// 
			this.nud_DL.Location = new System.Drawing.Point(130, 114);
			this.nud_DL.Maximum = new System.Decimal(new int[] {
																   86400,
																   0,
																   0,
																   0});
			this.nud_DL.Name = "nud_DL";
			this.nud_DL.Size = new System.Drawing.Size(92, 20);
			this.nud_DL.TabIndex = 6;
			// 
			// ckb_DL
			// 
			this.ckb_DL.Location = new System.Drawing.Point(6, 114);
			this.ckb_DL.Name = "ckb_DL";
			this.ckb_DL.Size = new System.Drawing.Size(112, 20);
			this.ckb_DL.TabIndex = 3;
			this.ckb_DL.Text = "Connection delay";
			// 
			// DL
			// 
			this.DL.Location = new System.Drawing.Point(282, 114);
			this.DL.Name = "DL";
			this.DL.Size = new System.Drawing.Size(48, 22);
			this.DL.TabIndex = 8;
			this.DL.Text = "Help";
			this.DL.Click += new System.EventHandler(this.xpButton2_Click_1);
			// 
			// label9
			// 
			this.label9.ForeColor = System.Drawing.Color.Black;
			this.label9.Location = new System.Drawing.Point(224, 116);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(48, 16);
			this.label9.TabIndex = 7;
			this.label9.Text = "seconds";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// xpButton2
			// 
			this.xpButton2.Location = new System.Drawing.Point(124, 652);
			this.xpButton2.Name = "xpButton2";
			this.xpButton2.Size = new System.Drawing.Size(66, 22);
			this.xpButton2.TabIndex = 8;
			this.xpButton2.Text = "Restart";
			this.xpButton2.Click += new System.EventHandler(this.xpButton2_Click_2);
			// 
			// xpButton3
			// 
			this.xpButton3.Location = new System.Drawing.Point(194, 652);
			this.xpButton3.Name = "xpButton3";
			this.xpButton3.Size = new System.Drawing.Size(66, 22);
			this.xpButton3.TabIndex = 8;
			this.xpButton3.Text = "Refresh";
			this.xpButton3.Click += new System.EventHandler(this.xpButton3_Click);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(526, 753);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Name = "Form1";
			this.Text = "Form1";
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nud_o)).EndInit();
			this.reguli_io.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nud_FP)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nud_FPP)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nud_FTP)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nud_PORT)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nud_AG)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nud_DS)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nud_IT)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nud_DL)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		[STAThread]
		static void Main() 
		{
			// Fixing the thread culture to en-US keeps number formatting and parsing, such as
			// decimal.ToString and decimal.Parse used for sent and edited values, independent of
			// the machine's regional settings.
			System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");
			System.Threading.Thread.CurrentThread.CurrentCulture=ci;
			Application.Run(new Form1());
		}

		/// <summary>
		/// Posts payload as form data, or sends an empty request when payload is null, and returns
		/// the reply decoded as ASCII. On any exception it returns a small HTML page with the
		/// exception text and "Eroare", so callers' "&lt;body&gt;" parsing still works and their
		/// "Eroare" checks show it.
		/// </summary>
		public string  getPage(string url, string payload)
		{ 
			WebResponse response=null;
			string result="";
			try
			{
				//	Am ales content-typul: application/x-www-form-urlencoded
				WebRequest request = WebRequest.Create(url);			
				request.ContentType = "application/x-www-form-urlencoded";
				StringBuilder buff = new StringBuilder();
				//	Valorile libere vin deja codate cu Uri.EscapeDataString, asa ca '%' trece neschimbat
				char [] toEncode = new Char[] {'?', '=', '&', '%'};
				byte [] bytes = null;
				if (payload != null) 
				{
					request.Method = "POST";
					// URL-encodes each run of text between separator characters but copies '?',
					// '=', '&' and '%' unchanged, so the key=value&... structure survives. For
					// example "car=A B&o=3" becomes "car=A+B&o=3", and "i_rules=1,0;" becomes
					// "i_rules=1%2c0%3b".
					for (int i = 0; i < payload.Length;) 
					{
						// Finds the next separator at or after i; -1 means the rest of the payload
						// is plain text.
						int index = payload.IndexOfAny(toEncode, i); 
						if (index == -1)   
						{
							buff.Append(HttpUtility.UrlEncode(payload.Substring(i, payload.Length - i)));
							break;
						} 
						buff.Append(HttpUtility.UrlEncode(payload.Substring(i, index - i)));
						buff.Append(payload.Substring(index, 1));
						// Moves past the copied separator; when it was the last character the loop
						// ends with nothing more to append.
						i = index + 1;
					}
					bytes = Encoding.UTF8.GetBytes(buff.ToString());
					// ContentLength is the byte count of the encoded UTF-8 text and must be set
					// before the request stream is opened.
					request.ContentLength = bytes.Length;
					Stream writeStream = request.GetRequestStream();
					writeStream.Write(bytes, 0, bytes.Length);
					writeStream.Close();
				}
				else request.ContentLength=0;

				response = request.GetResponse();
				Stream receiveStream = response.GetResponseStream();
				// Reply is decoded as ASCII, so any byte above 127 comes back as '?'.
				Encoding encoding = Encoding.GetEncoding("ascii");
				StreamReader readStream = new StreamReader (receiveStream, encoding);
				char [] read = new Char [256];
				// Reads in chunks of up to 256 characters and concatenates them until Read returns
				// 0.
				int count = readStream.Read(read, 0, 256);
				while (count > 0) 
				{
					String str = new String(read, 0, count);
					result=result+str;
					count = readStream.Read(read, 0, 256);
				}
			}
			catch(Exception ex)
			{
				result="<html><body>\r\n"+ex.ToString()+"\r\nEroare de transmisie</body></html>";
			}
			finally
			{
				// Runs on both paths, so the response is closed even when reading it throws.
				if (response != null) response.Close();
			}
			return result;
		}

        private void xpButton14_Click(object sender, System.EventArgs e)
		{
            Application.Exit();
		}

		// Citim cei doi parametrii si pasam formei urmatoare daca Ok
		private void xpButton1_Click(object sender, System.EventArgs e)
		{
			// A fleet name shorter than two characters counts as no server chosen.
			if(server.Text.Length<2)
			{
				System.Windows.Forms.MessageBox.Show("Nu ati ales nici un server");
				return;
			}
			if(user.Text.Length<1)
			{
				System.Windows.Forms.MessageBox.Show("Nu ati introdus nici un user");
				return;
			}
			if(pass.Text.Length<1)
			{
				System.Windows.Forms.MessageBox.Show("Nu ati introdus nici o parola");
				return;
			}
            // Host for the chosen fleet is the tab field of servere at server.SelectedIndex.
            string[] mini = servere.Split('\t');
            WebClient client = new WebClient();

            //  1.  Downodam masinile userului logat a caror status le va fi modificat
            try
            {
                // ran_dom is the current millisecond (0..999), so consecutive URLs differ. The
                // temp folder under the current directory must already exist, otherwise the
                // download throws and the error box is shown.
                client.DownloadFile("http://" + mini[server.SelectedIndex] + "/gps/cars_rules.php?user=" + Uri.EscapeDataString(user.Text) + "&pass=" + Uri.EscapeDataString(pass.Text) + "&ran_dom=" + DateTime.Now.Millisecond.ToString(), System.IO.Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + "temp" + System.IO.Path.DirectorySeparatorChar + "cars.txt");
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Server sau pagina indisponibila\n  Eroare:\r\n\r\n" + ex.ToString());
                return;
            }

            container.LoadFile(System.IO.Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + "temp" + System.IO.Path.DirectorySeparatorChar + "cars.txt", RichTextBoxStreamType.PlainText);
            string httpdate = container.Text;
            // Drops everything up to and including "<body>" (6 characters); if the tag is missing
            // IndexOf gives -1, so only the first 5 characters are dropped.
            httpdate = httpdate.Substring(httpdate.IndexOf("<body>") + 6);

            // Partea de mai jos returneaza : ~id_rol ~masina1 masina2 masina3 ~
            if (httpdate.IndexOf("<br>") < 1)
            {
                // When "<br>" is missing or at position 0 the reply is taken as a message: it is
                // shown without the closing tags, or a fixed "no cars" text is shown when nothing
                // is left.
                System.Windows.Forms.MessageBox.Show(httpdate.Replace("</body></html>", "").Length > 0 ? httpdate.Replace("</body></html>", "") : "Nu aveti nici o masina la care sa puteti defini noi reguli!");
                return;
            }
            else
            {
                // Expected reply is "role~~row<br>row<br></body>...", each row "car<>params<>new".
                // For "3~~C1<>p<>x<br>C2<>q<>y<br></body></html>" Id_rol becomes "3" and the rows
                // become "C1\tp\tx" and "C2\tq\ty".
                Id_rol = httpdate.Substring(0, httpdate.IndexOf("~~"));
                httpdate = httpdate.Substring(httpdate.IndexOf("~~") + 2);
                // Cutting at "<br></body>" removes the final row separator, so the split below
                // produces no empty last row.
                httpdate = httpdate.Substring(0, httpdate.IndexOf("<br></body>")).Replace("<br>", "\n").Replace("<>", "\t");

                //  2.  Construim lista initiala a masinilor
                string[] theStrings = httpdate.Split('\n');
                useri.Items.Clear();
                masinile = "";
                for (int i = 0; i < theStrings.Length; i++)
                {
                    string[] iStrings = theStrings[i].Split('\t');
                    // Each row needs at least three tab fields: name, parameter string and NEW
                    // text; every car starts as offline "N".
                    useri.Items.Add(new ListViewItem(new string[] { iStrings[0], "N", iStrings[1], iStrings[2] }));
                    masinile = masinile + (masinile.Length>0 ? ";" : "") + iStrings[0];
                }

                //  3.   Downodam lista masinilor ce sunt online
                try
                {
                    // online.php gets the ';'-joined names and is expected to answer with the
                    // names of cars that are online, also ';'-separated.
                    client.DownloadFile("http://" + mini[server.SelectedIndex] + "/gps/online.php?cars=" + masinile + "&ran_dom=" + DateTime.Now.Millisecond.ToString(), System.IO.Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + "temp" + System.IO.Path.DirectorySeparatorChar + "online.txt");
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show("Server sau pagina indisponibila\n  Eroare:\r\n\r\n" + ex.ToString());
                    return;
                }

                //  4.	Analizam lista si bifam masinile ce sunt online
                container.LoadFile(System.IO.Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + "temp" + System.IO.Path.DirectorySeparatorChar + "online.txt", RichTextBoxStreamType.PlainText);
                httpdate = container.Text;
                httpdate = httpdate.Substring(httpdate.IndexOf("<body>") + 6);
                // If the online reply contains "Eroare" it is shown and the form stays on the
                // login panel with the timer stopped.
                if (httpdate.IndexOf("Eroare") >= 0)
                {
                    System.Windows.Forms.MessageBox.Show(httpdate.Replace("</body></html>", ""));
                }
                else
                {
                    // Turns ';' into line breaks so each online name can be matched exactly
                    // against column 0.
                    httpdate = httpdate.Substring(0, httpdate.IndexOf("</body>")).Replace(";", "\n");

                    theStrings = httpdate.Split('\n');
                    for (int i = 0; i < theStrings.Length; i++)
                    {
                        // Marks the first car with the same name as online; names not in the list
                        // are ignored.
                        for (int j = 0; j < useri.Items.Count; j++)
                            if (useri.Items[j].SubItems[0].Text == theStrings[i])
                            {
                                useri.Items[j].SubItems[1].Text = "Y";
                                break;
                            }
                    }

                    // Switches to the working view only after both replies were parsed.
                    this.Size = new System.Drawing.Size(534, 710);
                    panel2.Visible = true;
                    panel1.Visible = false;

                    //  Daca userul logat nu este administrator atunci nu va avea dreptul sa faca restart dar nici sa-si defineasca noile reguli
                    if (this.Id_rol == "5")
                    {
                        this.xpButton2.Visible = false;
                        this.panel3.Visible = false;
                    }
                    //  Se porneste refresh-ul automat
                    RefreshTimer.Start();
                }
            }
        }
		
		
		/// <summary>
		/// Wired to the AGPS help button. Each help handler here opens a modal Help dialog with a
		/// fixed Romanian explanation in its mesaj box and focus on its button.
		/// </summary>
		private void xpButton2_Click(object sender, System.EventArgs e)
		{
			Help formnou= new Help();
			formnou.mesaj.Text="	Aceast parametru reprezinta intervalul la care sunt achizitionate pozitiile masinii de catre GPS.\r\n	De exemplu, daca alegeti valoarea 3 pentru acest parametru atunci pozitia masinii va fi preluata de GPS din 3 in 3 secunde, astfel incat veti putea vedea pe harta pozitiile succesive din 3 in 3 secunde ale masinii.\r\n	Valoarea acestuia este in secunde si poate lua valori intre 3 si 255 de secunde.\r\n	Pentru alte valori comunicati cererea furnizorului si se rezolva in cateva minute.";  
			formnou.xpButton1.Select();
			formnou.ShowDialog(); 
		}

		private void DS_Click(object sender, System.EventArgs e)
		{
			Help formnou= new Help();
			formnou.mesaj.Text="	Aceast parametru seteaza numarul de bytes memorati de unitatea mobila de la care se decide trimiterea datelor spre server.\r\n	Ca idee, un sfert de ora de deplasare continua necesita in jur de 1000 iar un sfert de ora de stationare in jur de 90.\r\n	Datele vor fi transmise mai des sau mai rar dupa se misca autovehicolul.\r\n	Acest parametru se afla la concurenta cu parametrul <Interval transmisie>.";  
			formnou.xpButton1.Select();
			formnou.ShowDialog(); 
		}

		private void IT_Click(object sender, System.EventArgs e)
		{
			Help formnou= new Help();
			formnou.mesaj.Text="	Aceast parametru seteaza intervalele de timp (in secunde) la care se va face trimiterea datelor memorate pe unitatea mobila catre server.\r\n	Datele vor fi transmise la fel de des indiferent de cum se misca autovehicolul.\r\n	Acest parametru se afla la concurenta cu parametrul <Dimensiune send>. Cei doi parametrii lucreaza conjugat, in sensul ca transmisia se va face la indeplinirea primului dintre cei doi parametrii.\r\n	De exemplu, daca doriti ca datele sa vina mai des cand masina se misca si mai rar cand sta pe loc, dar nu mai rar de un minut, atunci setati acest parametru la 60 de secunde si parametrul <Dimensiune send> la 30.\r\n	In orice caz, acest parametru nu are sens sa fie mai mic decat intervalul de achizitie de la GPS, in caz contrar datele vor fi trimise la un interval de timp egal cu maximul dintre cele doua.";  
			formnou.xpButton1.Select();
			formnou.ShowDialog(); 
		}

		/// <summary>
		/// Wired to the DL (connection delay) help button.
		/// </summary>
		private void xpButton2_Click_1(object sender, System.EventArgs e)
		{
			Help formnou= new Help();
			formnou.mesaj.Text="	Aceast parametru seteaza intervalul de timp (in secunde) dupa care se va incerca reconectarea la server daca s-a pierdut conexiunea."; 
			formnou.xpButton1.Select();
			formnou.ShowDialog(); 
		}

		private void PV_Click(object sender, System.EventArgs e)
		{
			Help formnou= new Help();
			formnou.mesaj.Text="	Aceast parametru seteaza providerul de GPRS caruia ii apartine cartela aflata in unitatea mobila.";  
			formnou.xpButton1.Select();
			formnou.ShowDialog(); 
		}

		private void PIN_Click(object sender, System.EventArgs e)
		{
			Help formnou= new Help();
			formnou.mesaj.Text="	Aceast parametru seteaza PIN-ul cartelei aflata in unitatea mobila.";  
			formnou.xpButton1.Select();
			formnou.ShowDialog(); 
		}

		private void PUK_Click(object sender, System.EventArgs e)
		{
			Help formnou= new Help();
			formnou.mesaj.Text="	Aceast parametru seteaza PUK-ul cartelei aflata in unitatea mobila.";  
			formnou.xpButton1.Select();
			formnou.ShowDialog(); 
		}

		private void IP_Click(object sender, System.EventArgs e)
		{
			Help formnou= new Help();
			formnou.mesaj.Text="	Aceast parametru seteaza IP-ul sau adresa serverului cu care comunica unitatea mobila.";  
			formnou.xpButton1.Select();
			formnou.ShowDialog(); 
		}

		private void PORT_Click(object sender, System.EventArgs e)
		{
			Help formnou= new Help();
			formnou.mesaj.Text="	Aceast parametru seteaza port-ul pe care comunica unitatea mobila cu serverul.";  
			formnou.xpButton1.Select();
			formnou.ShowDialog(); 
		}

		/// <summary>
		/// Explains nud_FP: storage is split into 80 portions, the value picks the one to delete.
		/// </summary>
		private void FP_Click(object sender, System.EventArgs e)
		{
			Help formnou= new Help();
			formnou.mesaj.Text="	In caz ca apar disfunctii in stocarea datelor in memoria flash a unitatii mobile exista posibilitatea sa stergem o parte din date.\r\n	Stocarea datelor se face in 80 de portii, acest parametru identificand care din aceste portii va fi stearsa.\r\n	Primele 79 de portii sunt de maxim 500 bytes, cea de a 80 fiind de dimensiune nelimitata si cea mai critica in caz de disfunctii. La o stocare cu probleme se va incerca in primul rand stergerea acesteia.";  
			formnou.xpButton1.Select();
			formnou.ShowDialog(); 
		}

		private void FPP_Click(object sender, System.EventArgs e)
		{
			Help formnou= new Help();
			formnou.mesaj.Text="	In caz ca apar disfunctii in stocarea datelor in memoria flash a unitatii mobile exista posibilitatea sa stergem o parte din date.\r\n	Stocarea datelor se face in 80 de portii, acest parametru identificand pana la a cata din aceste portii, incepand cu prima, vor fi sterse.";  
			formnou.xpButton1.Select();
			formnou.ShowDialog(); 
		}

		private void UP_Click(object sender, System.EventArgs e)
		{
			Help formnou= new Help();
			formnou.mesaj.Text="	Reprezinta adresa FTP de la care va fi incarcata noua versiune a programului de pe unitatea mobila.";  
			formnou.xpButton1.Select();
			formnou.ShowDialog(); 
		}
		
		/// <summary>
		/// int.Parse of a one-character string succeeds only for '0'..'9' under the en-US culture,
		/// so this returns true only for those characters and false for signs, spaces and letters.
		/// </summary>
		public bool isdigit(char a)
		{
			try
			{
				int.Parse(a.ToString());
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Collects the checked parameters, validates them, and sends them to rules.php for every
		/// checked car in useri.
		/// </summary>
		private void xpButton13_Click(object sender, System.EventArgs e)
		{
            // Row 0 marks a parameter as selected with "1" and row 1 holds its value; column i is
            // sent as code i+1 (AG=1, DS=2, IT=3, DL=4, PV=5, PIN=6, PUK=7, IP=8, PORT=9, FP=10,
            // FPP=11, UP=12).
            string[,] pars_to_send=new string[2,12];
            string pars = "";
			string cars="";
			
			if(ckb_AG.Checked)
			{
				pars_to_send[0,0]="1";
				pars_to_send[1,0]=nud_AG.Value.ToString();
			}
			if(ckb_DS.Checked)
			{
				pars_to_send[0,1]="1";
				pars_to_send[1,1]=nud_DS.Value.ToString();
			}
			if(ckb_IT.Checked)
			{
				pars_to_send[0,2]="1";
				pars_to_send[1,2]=nud_IT.Value.ToString();
			}
			if(ckb_DL.Checked)
			{
				pars_to_send[0,3]="1";
				pars_to_send[1,3]=nud_DL.Value.ToString();
			}
			if(ckb_PV.Checked)
			{
				// Validation failures return before anything is sent, discarding the values
				// already collected.
				if(cbx_PV.Text.Length<1)
				{
					System.Windows.Forms.MessageBox.Show("Ati bifat schimbarea provider-ului dar nu ati ales nici un provider!");
					return;
				}
				pars_to_send[0,4]="1";
				pars_to_send[1,4]=cbx_PV.Text;
			}
			if(ckb_PIN.Checked)
			{
				// Trimmed text is written back into the box so the user sees exactly what is sent.
				txt_PIN.Text=txt_PIN.Text.Trim();
				// PIN must be exactly 4 characters, each checked with isdigit.
				if(txt_PIN.Text.Length!=4)
				{
					System.Windows.Forms.MessageBox.Show("PIN-ul trebuie sa aiba fix 4 cifre.");
					return;
				}
				for(int i=0;i<4;i++)
					if(!isdigit(txt_PIN.Text[i]))
					{
						System.Windows.Forms.MessageBox.Show("Pozitia "+(i+1).ToString()+" din PIN nu este cifra!");
						return;
					}
				pars_to_send[0,5]="1";
				pars_to_send[1,5]=txt_PIN.Text;
			}
			if(ckb_PUK.Checked)
			{
				txt_PUK.Text=txt_PUK.Text.Trim();
				// PUK must be exactly 8 characters, each checked with isdigit.
				if(txt_PUK.Text.Length!=8)
				{
					System.Windows.Forms.MessageBox.Show("PUK-ul trebuie sa aiba fix 8 cifre.");
					return;
				}
				for (int i=0;i<8;i++)
					if(!isdigit(txt_PUK.Text[i]))
					{
						System.Windows.Forms.MessageBox.Show("Pozitia "+(i+1).ToString()+" din PUK nu este cifra!");
						return;
					}
				pars_to_send[0,6]="1";
				pars_to_send[1,6]=txt_PUK.Text;
			}
			if(ckb_IP.Checked)
			{
				txt_IP.Text=txt_IP.Text.Trim();
				pars_to_send[0,7]="1";
				pars_to_send[1,7]=txt_IP.Text;
			}
			if(ckb_PORT.Checked)
			{
				pars_to_send[0,8]="1";
				pars_to_send[1,8]=nud_PORT.Value.ToString();
			}
			if(ckb_FP.Checked)
			{
				pars_to_send[0,9]="1";
				pars_to_send[1,9]=nud_FP.Value.ToString();
			}
			if(ckb_FPP.Checked)
			{
				pars_to_send[0,10]="1";
				pars_to_send[1,10]=nud_FPP.Value.ToString();
			}
			if(ckb_UP.Checked)
			{
				txt_UP.Text=txt_UP.Text.Trim();
				txt_userFTP.Text=txt_userFTP.Text.Trim();
				txt_passFTP.Text=txt_passFTP.Text.Trim();
				// ';' and ',' are rejected in the FTP user and password because ',' separates
				// code/value pairs and ';' separates the four update fields.
				if(txt_userFTP.Text.IndexOf(";")>=0 || txt_userFTP.Text.IndexOf(",")>=0 || txt_passFTP.Text.IndexOf(";")>=0 || txt_passFTP.Text.IndexOf(",")>=0)
				{
					System.Windows.Forms.MessageBox.Show("Userul si parola pentru FTP nu pot contine ';' sau ','");
					return;
				}
				pars_to_send[0,11]="1";
				// Packs the update address as "address;port;user;password", for example
				// "srv;21;u;p" with the default port 21.
				pars_to_send[1,11]=txt_UP.Text+";"+nud_FTP.Value.ToString()+";"+txt_userFTP.Text+";"+txt_passFTP.Text;
			}

			// Car selection is checked only after all parameter checks passed.
			if(useri.CheckedItems.Count<1)
			{
				System.Windows.Forms.MessageBox.Show("Nu ati bifat nici o masina la care sa aplicati noile reguli!");
				return;
			}
			int j=0;
			for(int i=0;i<12;i++)
				if(pars_to_send[0,i]=="1")
				{
                    // Builds "code,value" pairs joined by ','; with AG=3 and PORT=2004 checked the
                    // result is "1,3,9,2004".
                    pars = pars + (pars.Length > 0 ? "," : "") + (i + 1).ToString() + "," + pars_to_send[1, i];
					j++;
				}
			// j counts the selected parameters; zero means nothing to send.
			if(j==0)
				{
					System.Windows.Forms.MessageBox.Show("Nu ati bifat nici o regula care sa se aplice masinilor bifate!");
					return;
				}

			for(int i=0;i<useri.CheckedItems.Count;i++)
			{
				cars=cars+(cars.Length>0?",":"")+useri.CheckedItems[i].SubItems[0].Text;
				// The sent list is written into the NEW column of each checked car right away; the
				// next poll replaces it with the server's view.
				useri.CheckedItems[i].SubItems[3].Text=pars;
			}
			string[] mini = servere.Split('\t');
			// Start the request and get the response
			WebClient client = new WebClient();			
			try
			{
				// cars is the comma-joined list of checked car names.
				client.DownloadFile("http://"+mini[server.SelectedIndex]+"/gps/rules.php?cars="+cars+"&pars="+pars+"&ran_dom="+DateTime.Now.Millisecond.ToString(),System.IO.Directory.GetCurrentDirectory()+System.IO.Path.DirectorySeparatorChar+"temp"+System.IO.Path.DirectorySeparatorChar+"rules.txt");
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Server sau pagina indisponibila\n  Eroare:\r\n\r\n"+ex.ToString());			
				return ;
			}
			container.Text="";
			container.LoadFile(System.IO.Directory.GetCurrentDirectory()+System.IO.Path.DirectorySeparatorChar+"temp"+System.IO.Path.DirectorySeparatorChar+"rules.txt",RichTextBoxStreamType.PlainText);
			string httpdate=container.Text;
			httpdate=httpdate.Substring(httpdate.IndexOf("<body>")+6);
			// This reply is checked for "ERROR", unlike the "Eroare" checks used on other replies.
			if(httpdate.IndexOf("ERROR")>=0)
				System.Windows.Forms.MessageBox.Show(httpdate.Replace("</body></html>",""));
			else
			{
				// ';' and "<br>" in the reply both become line breaks in the message.
				httpdate=httpdate.Substring(0,httpdate.IndexOf("</body>")).Replace(";","\n");
				System.Windows.Forms.MessageBox.Show(httpdate.Replace("<br>","\r\n"));
			}
		}

		/// <summary>
		/// Asks restart.php to restart the mobile units of the checked cars, sending the login
		/// credentials with the car list.
		/// </summary>
		private void xpButton2_Click_2(object sender, System.EventArgs e)
		{
			if(useri.CheckedItems.Count<1)
			{
				System.Windows.Forms.MessageBox.Show("Nu ati bifat nici o masina pentru restartarea unitatii mobile!");
				return;
			}
			string cars="";
			// Joins the checked car names with ',', e.g. "C1,C3".
			for(int i=0;i<useri.CheckedItems.Count;i++)
				cars=cars+(cars.Length>0?",":"")+useri.CheckedItems[i].SubItems[0].Text;
			
			string[] mini = servere.Split('\t');
			// Start the request and get the response
			WebClient client = new WebClient();				
			try
			{
				client.DownloadFile("http://"+mini[server.SelectedIndex]+"/gps/restart.php?cars="+cars+"&user="+Uri.EscapeDataString(user.Text)+"&pass="+Uri.EscapeDataString(pass.Text)+"&ran_dom="+DateTime.Now.Millisecond.ToString(),System.IO.Directory.GetCurrentDirectory()+System.IO.Path.DirectorySeparatorChar+"temp"+System.IO.Path.DirectorySeparatorChar+"restart.txt");
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Server sau pagina indisponibila\n  Eroare:\r\n\r\n"+ex.ToString());			
				return ;
			}
			container.Text="";
			container.LoadFile(System.IO.Directory.GetCurrentDirectory()+System.IO.Path.DirectorySeparatorChar+"temp"+System.IO.Path.DirectorySeparatorChar+"restart.txt",RichTextBoxStreamType.PlainText);
			// Reply is parsed like the rules.php reply: "ERROR" is shown as is, otherwise ';' and
			// "<br>" become line breaks.
			string httpdate=container.Text;
			httpdate=httpdate.Substring(httpdate.IndexOf("<body>")+6);
			if(httpdate.IndexOf("ERROR")>=0)
				System.Windows.Forms.MessageBox.Show(httpdate.Replace("</body></html>",""));
			else
			{
				httpdate=httpdate.Substring(0,httpdate.IndexOf("</body>")).Replace(";","\n");
				System.Windows.Forms.MessageBox.Show(httpdate.Replace("<br>","\r\n"));
			}
		}

		/// <summary>
		/// Reloads the car list and online flags like login does, but leaves Id_rol, the panels and
		/// the timer unchanged.
		/// </summary>
		private void xpButton3_Click(object sender, System.EventArgs e)
		{
            string[] mini = servere.Split('\t');
            WebClient client = new WebClient();

            //  1.  Downodam masinile userului logat a caror status le va fi modificat
            try
            {
                // Same cars_rules.php request and temp file as login.
                client.DownloadFile("http://" + mini[server.SelectedIndex] + "/gps/cars_rules.php?user=" + Uri.EscapeDataString(user.Text) + "&pass=" + Uri.EscapeDataString(pass.Text) + "&ran_dom=" + DateTime.Now.Millisecond.ToString(), System.IO.Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + "temp" + System.IO.Path.DirectorySeparatorChar + "cars.txt");
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Server sau pagina indisponibila\n  Eroare:\r\n\r\n" + ex.ToString());
                return;
            }

            container.LoadFile(System.IO.Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + "temp" + System.IO.Path.DirectorySeparatorChar + "cars.txt", RichTextBoxStreamType.PlainText);
            string httpdate = container.Text;
            httpdate = httpdate.Substring(httpdate.IndexOf("<body>") + 6);

            //  Partea de mai jos returneaza : ~id_rol ~masina1 masina2 masina3 ~
            httpdate = httpdate.Substring(httpdate.IndexOf("~~") + 2);
            // Checks the text after "~~", which holds the car rows; when it has no "<br>" past
            // position 0 it is shown as a message.
            if (httpdate.IndexOf("<br>") < 1)
            {
                System.Windows.Forms.MessageBox.Show(httpdate.Replace("</body></html>", "").Length > 0 ? httpdate.Replace("</body></html>", "") : "Nu aveti nici o masina la care sa puteti defini noi reguli!");
                return;
            }
            else
            {
                httpdate = httpdate.Substring(0, httpdate.IndexOf("<br></body>")).Replace("<br>", "\n").Replace("<>", "\t");

                //  2.  Construim lista initiala a masinilor
                string[] theStrings = httpdate.Split('\n');
                // Clearing the list drops the car check marks and NEW text until the next poll
                // fills it again.
                useri.Items.Clear();
                masinile = "";
                for (int i = 0; i < theStrings.Length; i++)
                {
                    string[] iStrings = theStrings[i].Split('\t');
                    useri.Items.Add(new ListViewItem(new string[] { iStrings[0], "N", iStrings[1], iStrings[2] }));
                    masinile = masinile + (masinile.Length > 0 ? ";" : "") + iStrings[0];
                }

                //  3.   Downodam lista masinilor ce sunt online
                try
                {
                    client.DownloadFile("http://" + mini[server.SelectedIndex] + "/gps/online.php?cars=" + masinile + "&ran_dom=" + DateTime.Now.Millisecond.ToString(), System.IO.Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + "temp" + System.IO.Path.DirectorySeparatorChar + "online.txt");
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show("Server sau pagina indisponibila\n  Eroare:\r\n\r\n" + ex.ToString());
                    return;
                }


                //  4.	Analizam lista si bifam masinile ce sunt online
                container.LoadFile(System.IO.Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + "temp" + System.IO.Path.DirectorySeparatorChar + "online.txt", RichTextBoxStreamType.PlainText);
                httpdate = container.Text;
                httpdate = httpdate.Substring(httpdate.IndexOf("<body>") + 6);
                // On an "Eroare" reply the new list stays with every car shown as offline "N".
                if (httpdate.IndexOf("Eroare") >= 0)
                {
                    System.Windows.Forms.MessageBox.Show(httpdate.Replace("</body></html>", ""));
                }
                else
                {
                    httpdate = httpdate.Substring(0, httpdate.IndexOf("</body>")).Replace(";", "\n");

                    theStrings = httpdate.Split('\n');
                    for (int i = 0; i < theStrings.Length; i++)
                    {
                        for (int j = 0; j < useri.Items.Count; j++)
                            if (useri.Items[j].SubItems[0].Text == theStrings[i])
                            {
                                useri.Items[j].SubItems[1].Text = "Y";
                                break;
                            }
                    }
                }
            }
		}


		/// <summary>
		/// Timer handler; it runs on the window thread through SynchronizingObject. It posts role
		/// and credentials to verrules.php and expects rows "car&lt;&gt;rules" separated by
		/// "&lt;br&gt;", which it writes into the NEW column.
		/// </summary>
		public void DisplayTimeEvent( object source, System.Timers.ElapsedEventArgs e )
		{
			string[] mini = servere.Split('\t');
			string pagetext="http://"+mini[server.SelectedIndex]+"/gps/verrules.php";
			string post="rol="+Id_rol+"&user="+Uri.EscapeDataString(user.Text)+"&pass="+Uri.EscapeDataString(pass.Text)+"&ran_dom="+DateTime.Now.Millisecond.ToString();
			string httpdate=getPage(pagetext,post);
			httpdate=httpdate.Substring(httpdate.IndexOf("<body>")+6);
			// MessageBox.Show blocks until dismissed and Start is called only after it, so no new
			// poll runs while the error box is open.
			if(httpdate.IndexOf("Eroare")>=0)
			{
				System.Windows.Forms.MessageBox.Show(httpdate);
				RefreshTimer.Start();
				return ;
			}
			httpdate=httpdate.Substring(0,httpdate.IndexOf("</body>")).Replace("<br>","\n").Replace("<>","\t");
			string[] theStrings=httpdate.Split('\n');
			// NEW is cleared for every car first, so cars missing from the reply end up blank.
			for(int i=0;i<useri.Items.Count;i++)
				useri.Items[i].SubItems[3].Text="";
			for (int i=0; i<theStrings.Length;i++)
			{
				string[] iStrings=theStrings[i].Split('\t');
				// Writes the rules text of the first car whose name matches the row's first field.
				for(int j=0;j<useri.Items.Count;j++)
					if(useri.Items[j].SubItems[0].Text==iStrings[0])
					{
						useri.Items[j].SubItems[3].Text=iStrings[1];
						break;
					}
			}
			RefreshTimer.Start();
		}

		/// <summary>
		/// Shows the hidden parameter string of the selected car; that string is comma-separated
		/// code,value pairs, so the values sit at odd indexes (1 acquisition, 3 send size, 5 send
		/// interval, 7 delay, 9 provider, 11 PIN, 13 PUK, 15 server, 17 port) and at least 18
		/// fields are needed.
		/// </summary>
		private void useri_DoubleClick(object sender, System.EventArgs e)
		{
			if(useri.SelectedItems.Count==1)
			{
				string[] mini=useri.SelectedItems[0].SubItems[2].Text.Split(',');
				MessageBox.Show("Masina "+useri.SelectedItems[0].SubItems[0].Text+" are parametrii:\r\n\r\n	Achizitie GPS: "+mini[1]+" secunde\r\n	Dimensiune SEND: "+mini[3]+" bytes\r\n	Interval transmisie: "+mini[5]+" secunde\r\n	Delay conectare: "+mini[7]+" secunde\r\n	Provider: "+mini[9]+"\r\n	PIN: "+mini[11]+"\r\n	PUK: "+mini[13]+"\r\n	Server: "+mini[15]+", PORT: "+mini[17]);
			}
		}

		private void useri_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The event also fires when the selection is cleared; only a single selected car goes
			// on.
			if(useri.SelectedItems.Count!=1)
				return;
			if(useri.SelectedItems.Count==1)
				io_car.Text=useri.SelectedItems[0].SubItems[0].Text;
			
			string[] mini = servere.Split('\t');
			string pagetext="http://"+mini[server.SelectedIndex]+"/gps/vercmd.php";
			// vercmd.php returns the car's pending commands, "Not defined" when the car takes
			// none, or a message containing "Eroare".
			string post="car="+useri.SelectedItems[0].SubItems[0].Text+"&ran_dom="+DateTime.Now.Millisecond.ToString();
			string httpdate=getPage(pagetext,post);
			httpdate=httpdate.Substring(httpdate.IndexOf("<body>")+6);
			if(httpdate.IndexOf("Eroare")>=0)
			{
				System.Windows.Forms.MessageBox.Show(httpdate);
				return ;
			}
			httpdate=httpdate.Substring(0,httpdate.IndexOf("</body>"));
			if(httpdate=="Not defined")
			{
				this.cmd_o.Text=httpdate;
				return;
			}
			httpdate=httpdate.Replace("<br>","\n").Replace("<>","\t");
			string[] theStrings=httpdate.Split('\n');
			string comenzi="";
			for (int i=0; i<theStrings.Length;i++)
			{
				string[] iStrings=theStrings[i].Split('\t');
				// Keeps only two-field rows whose first field starts with "cmo(" and has ')' after
				// '('; Length>5 requires at least "cmo(x)". A row "cmo(3)<>1" adds "3:1", giving
				// e.g. "3:1;12:0".
				if(iStrings.Length==2 && iStrings[0].Length>5 && iStrings[0].IndexOf(")")> iStrings[0].IndexOf("(") && iStrings[0].Substring(0,4)=="cmo(")
				{
					comenzi=comenzi+(comenzi.Length>0?";":"")+iStrings[0].Substring(iStrings[0].IndexOf("(")+1,iStrings[0].IndexOf(")")-iStrings[0].IndexOf("(")-1)+":"+iStrings[1];
				}
			}
			// "FREE" shows that no output command is pending.
			this.cmd_o.Text=comenzi.Length>0?comenzi:"FREE";
		}

		/// <summary>
		/// Loads the I/O rules of the car in io_car from getio.php into io_list and stores a
		/// snapshot of them for io_set_Click.
		/// </summary>
		private void io_get_Click(object sender, System.EventArgs e)
		{
			if(io_car.Text.Length<1)
			{
				System.Windows.Forms.MessageBox.Show("Nu ati selectat in lista din dreapta nici o masina pentru a-i vizualiza regulile I/O!");
				return;
			}
			string[] mini = servere.Split('\t');
			string pagetext="http://"+mini[server.SelectedIndex]+"/gps/getio.php";
			string post="car="+io_car.Text+"&ran_dom="+DateTime.Now.Millisecond.ToString();
			string httpdate=getPage(pagetext,post);
			httpdate=httpdate.Substring(httpdate.IndexOf("<body>")+6);
			if(httpdate.IndexOf("Eroare")>=0)
			{
				System.Windows.Forms.MessageBox.Show(httpdate);
				return ;
			}
			httpdate=httpdate.Substring(0,httpdate.IndexOf("</body>")).Replace("<br>","\n").Replace("<>","\t");
			string[] theStrings=httpdate.Split('\n');
			io_list.Items.Clear();
			for (int i=0; i<theStrings.Length;i++)
			{
				string[] iStrings=theStrings[i].Split('\t');
				// Only rows with exactly three fields (nr, tip, rules) are listed.
				if(iStrings.Length==3)
				{
					io_list.Items.Add(new ListViewItem(new string[] {iStrings[0], iStrings[1], iStrings[2]}));
				}
			}
			current_i_rules="";
			current_o_rules="";
			for(int i=0;i<io_list.Items.Count;i++)
			{
				if(io_list.Items[i].SubItems[1].Text=="I")
				{
					if(io_list.Items[i].SubItems[2].Text.Split(',').Length==5)
						current_i_rules=current_i_rules+io_list.Items[i].SubItems[0].Text+","+io_list.Items[i].SubItems[2].Text+";";
				}
				if(io_list.Items[i].SubItems[1].Text=="O")
				{
					if(io_list.Items[i].SubItems[2].Text.Split(',').Length==3)
						current_o_rules=current_o_rules+io_list.Items[i].SubItems[0].Text+","+io_list.Items[i].SubItems[2].Text+";";
				}
			}
		}

		private void io_add_Click(object sender, System.EventArgs e)
		{
			if(io_car.Text.Length<1)
			{
				System.Windows.Forms.MessageBox.Show("Nu ati selectat in lista din dreapta nici o masina pentru a-i adauga I/O!");
				return;
			}
			// Opens the ioruls dialog in add mode with a reference to this form and default
			// values: input 1, type "Clasic", time 10.
			ioruls formnou=new ioruls(this);
			formnou.tip_forma="add";
			formnou.io_car.Text=io_car.Text;
			formnou.io_fel.Text="I";
			formnou.io_nr.Value=1;
			formnou.io_tip.Text="Clasic";
			formnou.io_tel.Text="";
			formnou.io_strel.Text="1";
			formnou.io_tmp.Value=10;
			formnou.io_poz.Text="0";
			formnou.ShowDialog();
		}

		private void io_edit_Click(object sender, System.EventArgs e)
		{
			if(io_list.SelectedItems.Count<1)
			{
				System.Windows.Forms.MessageBox.Show("Nu ati selectat nici un I sau O pentru a fi editat!");
				return;
			}
			// Rule fields of the selected row; their count decides whether the row's values or the
			// defaults fill the dialog.
			string[] mini=io_list.SelectedItems[0].SubItems[2].Text.Split(',');
			ioruls formnou=new ioruls(this);
			formnou.tip_forma="edit";
			formnou.io_car.Text=io_car.Text;
			formnou.io_fel.Text=io_list.SelectedItems[0].SubItems[1].Text;
			formnou.io_nr.Value=decimal.Parse(io_list.SelectedItems[0].SubItems[0].Text);
			if(io_list.SelectedItems[0].SubItems[1].Text=="I")
				if(mini.Length==5)
				{
					switch(int.Parse(mini[0]))
					{
						case 0: formnou.io_tip.Text="Clasic";break;
						case 1: formnou.io_tip.Text="Alarma unica";break;
						case 2: formnou.io_tip.Text="Alarma dubla";break;
					}
					formnou.io_tel.Text=mini[1];
					formnou.io_strel.Text=mini[2];
					formnou.io_tmp.Value=decimal.Parse(mini[3]);
					formnou.io_poz.Text=mini[4];
				}
				else
				{
					formnou.io_tip.Text="Clasic";
					formnou.io_tel.Text="";
					formnou.io_strel.Text="1";
					formnou.io_tmp.Value=10;
					formnou.io_poz.Text="0";
				}
			else
			{
				if(mini.Length==3)
				{
					// For O rows the three fields are type code (0 Watchdog, 1 Activare), strel
					// and tmp; tel and poz get fixed values.
					switch(int.Parse(mini[0]))
					{
						case 0: formnou.io_tip.Text="Watchdog";break;
						case 1: formnou.io_tip.Text="Activare";break;
					}
					formnou.io_tel.Text="";
					formnou.io_strel.Text=mini[1];
					formnou.io_tmp.Value=decimal.Parse(mini[2]);
					formnou.io_poz.Text="0";
				}
				else
				{
					formnou.io_tip.Text="Watchdog";
					formnou.io_tel.Text="";
					formnou.io_strel.Text="1";
					formnou.io_tmp.Value=10;
					formnou.io_poz.Text="0";
				}
			}
			formnou.ShowDialog();
		}

		private void io_del_Click(object sender, System.EventArgs e)
		{
			if(io_list.SelectedItems.Count<1)
			{
				System.Windows.Forms.MessageBox.Show("Nu ati selectat nici un I sau O pentru a fi sters din reguli!");
				return;
			}
			// MultiSelect is off, so this removes the only selected row; the change reaches the
			// server only through Set.
			io_list.Items.RemoveAt(io_list.SelectedIndices[0]);
		}

		private void io_set_Click(object sender, System.EventArgs e)
		{
			if(io_car.Text.Length<1)
			{
				System.Windows.Forms.MessageBox.Show("Nu ati selectat in lista din dreapta nici o masina pentru a-i adauga I/O!");
				return;
			}
			// Stays true unless the car in io_car is found in useri marked online "Y"; I/O rules
			// are sent only to online cars.
			bool k=true;
			for (int i=0;i<useri.Items.Count;i++)
				if(useri.Items[i].SubItems[0].Text==io_car.Text && useri.Items[i].SubItems[1].Text=="Y")
				{
					k=false;
					break;
				}
			if(k)
			{
				System.Windows.Forms.MessageBox.Show("Noile reguli pentru I/O pot fi setate numai la masinile care sunt on-line in acest moment");
				return;
			}

			string i_rules ="";
			string o_rules ="";
			// Rebuilds both lists with the same filters and format as io_get_Click, so unchanged
			// rows compare equal to the snapshot.
			for(int i=0;i<io_list.Items.Count;i++)
			{
				if(io_list.Items[i].SubItems[1].Text=="I")
				{
					if(io_list.Items[i].SubItems[2].Text.Split(',').Length==5)
						i_rules=i_rules+io_list.Items[i].SubItems[0].Text+","+io_list.Items[i].SubItems[2].Text+";";
				}
				if(io_list.Items[i].SubItems[1].Text=="O")
				{
					if(io_list.Items[i].SubItems[2].Text.Split(',').Length==3)
						o_rules=o_rules+io_list.Items[i].SubItems[0].Text+","+io_list.Items[i].SubItems[2].Text+";";
				}
			}

			string modificari="";
			if(i_rules!=current_i_rules)
				modificari=modificari+"&i_rules="+i_rules;
			if(o_rules!=current_o_rules)
				modificari=modificari+"&o_rules="+o_rules;
			if(modificari.Length>0)
			{
				string[] mini = servere.Split('\t');
				// The ',' and ';' inside the rule lists are percent-encoded by getPage, while '&'
				// and '=' stay as field separators.
				string postdata="car="+io_car.Text+modificari+"&ran_dom="+DateTime.Now.Millisecond.ToString();
				string httpdate=getPage("http://"+mini[server.SelectedIndex]+"/gps/setio.php",postdata);
				httpdate=httpdate.Substring(httpdate.IndexOf("<body>")+6);
				httpdate=httpdate.Substring(0,httpdate.IndexOf("</body>")).Replace("<br>","\r\n");
				System.Windows.Forms.MessageBox.Show(httpdate);
			}
			else 
				System.Windows.Forms.MessageBox.Show("Regulile au fost setate");
		}

		/// <summary>
		/// Sends the output number in nud_o to cmo.php for the single selected car, after checking
		/// it is online and has no pending command on that output.
		/// </summary>
		private void xpButton4_Click(object sender, System.EventArgs e)
		{
			if(useri.SelectedItems.Count!=1)
			{
				System.Windows.Forms.MessageBox.Show("Puteti trimite aceasta comanda la o masina si numai una bifata!");
				return;
			}
			if(useri.Items[useri.SelectedIndices[0]].SubItems[1].Text!="Y")
			{
				System.Windows.Forms.MessageBox.Show("Puteti trimite aceasta comanda doar la o masina on-line!");
				return;
			}
			if(cmd_o.Text=="Not defined")
			{
				System.Windows.Forms.MessageBox.Show("Aceasta masina nu accepta comenzi la O-uri!");
				return;
			}
			
			// Looks for "n:" at the start of cmd_o or ";n:" later: with cmd_o "3:1;12:0", n=2
			// passes, and n=12 is blocked because ";12:" is found. cmd_o shows the state from the
			// last selection or Check.
			if(cmd_o.Text.IndexOf(nud_o.Value.ToString()+":")==0 || cmd_o.Text.IndexOf(";"+nud_o.Value.ToString()+":")>0)
			{
				System.Windows.Forms.MessageBox.Show("Acest O este deja comandat pe aceasta masina. Asteptati rezolvarea comenzii verificand acest lucru cu butonul Check sau apasati butonul Clear pentru anularea celei vechi si apoi dati iar Send");
				return;
			}
			string[] mini = servere.Split('\t');
			string pagetext="http://"+mini[server.SelectedIndex]+"/gps/cmo.php";
			string post="car="+useri.SelectedItems[0].SubItems[0].Text+"&o="+nud_o.Value.ToString()+"&ran_dom="+DateTime.Now.Millisecond.ToString();
			string httpdate=getPage(pagetext,post);
			httpdate=httpdate.Substring(httpdate.IndexOf("<body>")+6);
			httpdate=httpdate.Substring(0,httpdate.IndexOf("</body>"));
			httpdate=httpdate.Replace("<br>","\r\n");
			System.Windows.Forms.MessageBox.Show(httpdate);
		}

		/// <summary>
		/// Re-reads pending commands for the selected car into cmd_o, parsed the same way as on
		/// selection change.
		/// </summary>
		private void xpButton5_Click(object sender, System.EventArgs e)
		{
			if(useri.SelectedItems.Count!=1)
			{
				System.Windows.Forms.MessageBox.Show("Trebuie sa aveti selectata o masina!");
				return;
			}
			string[] mini = servere.Split('\t');
			string pagetext="http://"+mini[server.SelectedIndex]+"/gps/vercmd.php";
			string post="car="+useri.SelectedItems[0].SubItems[0].Text+"&ran_dom="+DateTime.Now.Millisecond.ToString();
			string httpdate=getPage(pagetext,post);
			httpdate=httpdate.Substring(httpdate.IndexOf("<body>")+6);
			if(httpdate.IndexOf("Eroare")>=0)
			{
				System.Windows.Forms.MessageBox.Show(httpdate);
				return ;
			}
			httpdate=httpdate.Substring(0,httpdate.IndexOf("</body>"));
			if(httpdate=="Not defined")
			{
				this.cmd_o.Text=httpdate;
				return;
			}
			httpdate=httpdate.Replace("<br>","\n").Replace("<>","\t");
			string[] theStrings=httpdate.Split('\n');
			string comenzi="";
			for (int i=0; i<theStrings.Length;i++)
			{
				string[] iStrings=theStrings[i].Split('\t');
				if(iStrings.Length==2 && iStrings[0].Length>5 && iStrings[0].IndexOf(")")> iStrings[0].IndexOf("(") && iStrings[0].Substring(0,4)=="cmo(")
				{
					comenzi=comenzi+(comenzi.Length>0?";":"")+iStrings[0].Substring(iStrings[0].IndexOf("(")+1,iStrings[0].IndexOf(")")-iStrings[0].IndexOf("(")-1)+":"+iStrings[1];
				}
			}
			this.cmd_o.Text=comenzi.Length>0?comenzi:"FREE";
		}

		private void xpButton6_Click(object sender, System.EventArgs e)
		{
			if(useri.SelectedItems.Count!=1)
			{
				System.Windows.Forms.MessageBox.Show("Trebuie sa aveti selectata o masina!");
				return;
			}
            // Deletes the pending command for the output in nud_o, naming it in the same "cmo(n)"
            // form the vercmd parser matches.
            string[] mini = servere.Split('\t');
            string pagetext = "http://" + mini[server.SelectedIndex] + "/gps/delcmd.php";
            string post = "car=" + useri.SelectedItems[0].SubItems[0].Text + "&cmd=cmo(" + nud_o.Value.ToString() + ")&ran_dom=" + DateTime.Now.Millisecond.ToString();
            string httpdate = getPage(pagetext, post);
			httpdate=httpdate.Substring(httpdate.IndexOf("<body>")+6);
			httpdate=httpdate.Substring(0,httpdate.IndexOf("</body>"));
			System.Windows.Forms.MessageBox.Show(httpdate);
		}
	}
}
