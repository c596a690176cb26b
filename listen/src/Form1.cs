/*
 * Runs a small Windows Forms client that logs into a chosen server over HTTP, lists the fleet's
 * cars and shows which are online. The constructor loads server names into the combo box and their
 * hosts into the tab-joined servere string, in matching order. Connect and Refresh download
 * cars_tel.php and then online.php into the temp folder. They read each file back through the
 * hidden container box, parse the HTML body into list rows, and build masinile for the second
 * request. The Servicii button turns the hidden columns of one checked row into rows on a
 * servicii_masina dialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using System.IO;

namespace listen
{
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Reads server.txt from the current directory, one "name&lt;TAB&gt;host" pair per line, so
		/// that combo index i matches servere.Split('\t')[i]. For example, lines "A\th1" and
		/// "B\th2" give servere "h1\th2".
		/// </summary>
		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Shows only the login panel at this size; a successful connect grows the window to
			// 270x460.
			Size=new Size(270,100);

			try
			{
				if(File.Exists(Directory.GetCurrentDirectory()+Path.DirectorySeparatorChar+"server.txt"))
				{
					StreamReader sr=File.OpenText(Directory.GetCurrentDirectory()+Path.DirectorySeparatorChar+"server.txt");
					string s;
					while((s=sr.ReadLine())!=null)
					{
						// A line with no tab makes arrstr[1] throw, which lands in the catch
						// below; lines read before it stay in the combo.
						string[] arrstr=s.Split('\t');
						server.Items.Add(arrstr[0]);
						if(servere.Length>0)
							servere=servere+"\t"+arrstr[1];
						else
							servere=arrstr[1];
					}
					sr.Close();
				}
				else
					MessageBox.Show("Fisierul server.txt fost mutat din directorul aplicatiei, a fost redenumit sau a fost modificat neautorizat.\nPana la remedierea acestui fapt nu puteti accesa serverul");
			}
			catch
			{
				MessageBox.Show("Bing");
			}

		}


		private System.Windows.Forms.Panel panel1;
		/// <summary>
		/// Hidden; used only to load the downloaded temp files and expose their text.
		/// </summary>
		internal System.Windows.Forms.RichTextBox container;
		internal System.Windows.Forms.TextBox user;
		private System.Windows.Forms.Label label1;
		internal System.Windows.Forms.TextBox pass;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		internal Joaqs.UI.XpComboBox server;
		private Joaqs.UI.XpButton xpButton1;
		private System.Windows.Forms.Panel panel2;
		/// <summary>
		/// Columns by subitem index: 0 Car, 1 Telefon, 2 On-line, 3 Details, 4 tel_ruls, 5 io; the
		/// last three have zero width and only carry data.
		/// </summary>
		internal System.Windows.Forms.ListView useri;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private Joaqs.UI.XpButton xpButton13;
		private Joaqs.UI.XpButton xpButton14;
		private Joaqs.UI.XpButton AGPS;
		private Joaqs.UI.XpButton xpButton3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		/// <summary>
		/// Tab-joined hosts, parallel to the items of the server combo.
		/// </summary>
		internal string servere="";
		/// <summary>
		/// Semicolon-joined car names from the last fleet download, sent to online.php.
		/// </summary>
		internal string masinile="";
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			this.AGPS = new Joaqs.UI.XpButton();
			this.useri = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.xpButton13 = new Joaqs.UI.XpButton();
			this.xpButton14 = new Joaqs.UI.XpButton();
			this.xpButton3 = new Joaqs.UI.XpButton();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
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
			this.panel1.Size = new System.Drawing.Size(266, 76);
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
			this.label3.BackColor = System.Drawing.Color.LightGray;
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
			this.panel2.Controls.Add(this.AGPS);
			this.panel2.Controls.Add(this.useri);
			this.panel2.Controls.Add(this.xpButton13);
			this.panel2.Controls.Add(this.xpButton14);
			this.panel2.Controls.Add(this.xpButton3);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel2.Location = new System.Drawing.Point(0, 76);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(266, 431);
			this.panel2.TabIndex = 1;
			this.panel2.Visible = false;
			// 
			// AGPS
			// 
			this.AGPS.Location = new System.Drawing.Point(66, 404);
			this.AGPS.Name = "AGPS";
			this.AGPS.Size = new System.Drawing.Size(54, 22);
			this.AGPS.TabIndex = 8;
			this.AGPS.Text = "Help";
			this.AGPS.Click += new System.EventHandler(this.xpButton2_Click);
			// 
			// useri
			// 
			this.useri.BackColor = System.Drawing.Color.PapayaWhip;
			this.useri.CheckBoxes = true;
			this.useri.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					this.columnHeader1,
																					this.columnHeader3,
																					this.columnHeader2,
																					this.columnHeader4,
																					this.columnHeader5,
																					this.columnHeader6});
			this.useri.Dock = System.Windows.Forms.DockStyle.Top;
			this.useri.FullRowSelect = true;
			this.useri.GridLines = true;
			this.useri.Location = new System.Drawing.Point(0, 0);
			this.useri.MultiSelect = false;
			this.useri.Name = "useri";
			this.useri.Size = new System.Drawing.Size(266, 396);
			this.useri.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.useri.TabIndex = 2;
			this.useri.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Car";
			this.columnHeader1.Width = 90;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Telefon";
			this.columnHeader3.Width = 90;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "On-line";
			this.columnHeader2.Width = 45;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Details";
			this.columnHeader4.Width = 0;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "tel_ruls";
			this.columnHeader5.Width = 0;
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "io";
			this.columnHeader6.Width = 0;
			// 
			// xpButton13
			// 
			this.xpButton13.Location = new System.Drawing.Point(8, 404);
			this.xpButton13.Name = "xpButton13";
			this.xpButton13.Size = new System.Drawing.Size(54, 22);
			this.xpButton13.TabIndex = 8;
			this.xpButton13.Text = "Servicii";
			this.xpButton13.Click += new System.EventHandler(this.xpButton13_Click);
			// 
			// xpButton14
			// 
			this.xpButton14.Location = new System.Drawing.Point(208, 404);
			this.xpButton14.Name = "xpButton14";
			this.xpButton14.Size = new System.Drawing.Size(54, 22);
			this.xpButton14.TabIndex = 8;
			this.xpButton14.Text = "Exit";
			this.xpButton14.Click += new System.EventHandler(this.xpButton14_Click);
			// 
			// xpButton3
			// 
			this.xpButton3.Location = new System.Drawing.Point(152, 404);
			this.xpButton3.Name = "xpButton3";
			this.xpButton3.Size = new System.Drawing.Size(54, 22);
			this.xpButton3.TabIndex = 8;
			this.xpButton3.Text = "Refresh";
			this.xpButton3.Click += new System.EventHandler(this.xpButton3_Click);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(266, 507);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Name = "Form1";
			this.Text = "Servicii";
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		[STAThread]
		static void Main() 
		{
			// Sets en-US on the UI thread before the form runs, so culture-sensitive formatting
			// there uses en-US.
			System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");
			System.Threading.Thread.CurrentThread.CurrentCulture = ci;
			Application.Run(new Form1());
		}

		private void xpButton14_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}

		/// <summary>
		/// Validates the inputs, fetches the fleet, fills the list, marks online cars, then swaps
		/// to the fleet panel.
		/// </summary>
		private void xpButton1_Click(object sender, System.EventArgs e)
		{
			if(server.Text.Length<2)
			{
				MessageBox.Show("Nu ati ales nici un server");
				return;
			}
			if(user.Text.Length<1)
			{
				MessageBox.Show("Nu ati introdus nici un user");
				return;
			}
			if(pass.Text.Length<1)
			{
				MessageBox.Show("Nu ati introdus nici o parola");
				return;
			}
			// Host is picked by SelectedIndex, relying on servere matching the combo order.
			string[] serverul=servere.Split('\t');
			WebClient client = new WebClient();
			try
			{
				client.DownloadFile("http://"+serverul[server.SelectedIndex]+"/gps/cars_tel.php?user="+Uri.EscapeDataString(user.Text)+"&pass="+Uri.EscapeDataString(pass.Text),Directory.GetCurrentDirectory()+Path.DirectorySeparatorChar+"temp"+Path.DirectorySeparatorChar+"cars.txt");
			}
			catch(Exception ma)
			{
				MessageBox.Show("Server sau pagina indisponibila\n  Eroare:\r\n\r\n"+ma.ToString());
				return;
			}
			container.LoadFile(Directory.GetCurrentDirectory()+Path.DirectorySeparatorChar+"temp"+Path.DirectorySeparatorChar+"cars.txt",RichTextBoxStreamType.PlainText);
			// Keeps the text after "<body>"; with no such tag, IndexOf gives -1 and the text
			// starts at index 5.
			string ret=container.Text.Substring(container.Text.IndexOf("<body>")+6);
			
			// A body without "<br>" after its first character is treated as a server message and
			// shown as is.
			if(ret.IndexOf("<br>")<1)
			{
				MessageBox.Show(ret.Replace("</body></html>",""));
				return;
			}
			// Example: "C1<>0721<>x<>y<br>C2<>0722<><>z<br></body>" becomes lines "C1\t0721\tx\ty"
			// and "C2\t0722\t\tz". Each line needs at least four fields.
			ret=ret.Substring(0,ret.IndexOf("<br></body>")).Replace("<br>","\n").Replace("<>","\t");
			string[] fleet=ret.Split('\n');
			useri.Items.Clear();
			masinile="";
			for(int i=0;i<fleet.Length;i++)
			{
				string[] splitter=fleet[i].Split('\t');
				// Builds masinile as "C1;C2" in row order.
				masinile+=(masinile.Length>0?";":"")+splitter[0];
				// Online starts as "N"; the third and fourth fields go into the hidden tel_ruls
				// and io columns.
				ListViewItem rand=useri.Items.Add(new ListViewItem(new string[] {splitter[0],splitter[1],"N","",splitter[2],splitter[3]}));
				// Row colour: both fields longer than one character gives LightBlue, only tel_ruls
				// gives BurlyWood, only io gives PaleGreen, otherwise the default colour.
				if(splitter[2].Length>1)
					if(splitter[3].Length>1)
						rand.BackColor=Color.LightBlue;
					else
						rand.BackColor=Color.BurlyWood;
				else if(splitter[3].Length>1)
					rand.BackColor=Color.PaleGreen;
			}	

			try
			{
				// The millisecond value (0–999) makes the query string differ between calls.
				client.DownloadFile("http://"+serverul[server.SelectedIndex]+"/gps/online.php?cars="+masinile+"&ran_dom="+DateTime.Now.Millisecond.ToString(),Directory.GetCurrentDirectory()+Path.DirectorySeparatorChar+"temp"+Path.DirectorySeparatorChar+"online.txt");
			}
			catch(Exception ma)
			{
				MessageBox.Show("Server sau pagina indisponibila\n  Eroare:\r\n\r\n"+ma.ToString());
				return;
			}
			container.LoadFile(Directory.GetCurrentDirectory()+Path.DirectorySeparatorChar+"temp"+Path.DirectorySeparatorChar+"online.txt",RichTextBoxStreamType.PlainText);
			ret=container.Text.Substring(container.Text.IndexOf("<body>")+6);
			// Any "Eroare" in the body aborts, showing the body without leaving the login panel.
			if(ret.IndexOf("Eroare")>=0)
			{
				MessageBox.Show(ret.Replace("</body></html>",""));
				return;
			}
			// The body is a semicolon list of online car names, turned into one name per line.
			ret=ret.Substring(0,ret.IndexOf("</body>")).Replace(";","\n");

			string[] online=ret.Split('\n');
			for(int i=0;i<online.Length;i++)
				for(int j=0;j<useri.Items.Count;j++)
				{
					// Only the first row whose Car text equals the name gets "Y"; a later row with
					// the same name stays "N".
					if(useri.Items[j].SubItems[0].Text==online[i])
					{
						useri.Items[j].SubItems[2].Text="Y";
						break;
					}
				}

			// Grows the window and shows the fleet panel in place of the login panel.
			Size=new Size(270,460);
			panel2.Visible=true;
			panel1.Visible=false;
		}

		private void xpButton2_Click(object sender, System.EventArgs e)
		{
			Help formnou=new Help();
			
			formnou.mesaj.Text="\tPentru a vedea ce reguli si servicii sunt existente pe o masina bifati masina dorita si apasati pe butonul Servicii\r\n\t";
			formnou.xpButton1.Select();
			formnou.ShowDialog();
		}

		/// <summary>
		/// Returns true when the single character parses with int.Parse, and false through the
		/// caught exception otherwise.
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
		/// Requires exactly one checked car, then opens its services dialog titled with the car
		/// name.
		/// </summary>
		private void xpButton13_Click(object sender, System.EventArgs e)
		{
			if(useri.CheckedItems.Count<1)
			{
				MessageBox.Show("Nu ati bifat nici o masina pentru vizualizare servicii asociate!");
				return;
			}
			if(useri.CheckedItems.Count>1)
			{
				MessageBox.Show("Ati bifat mai mult de o masina pentru vizualizare servicii asociate!");
				return;
			}
			servicii_masina formnou=new servicii_masina(this);

			formnou.Text=useri.CheckedItems[0].SubItems[0].Text;

			// SubItems[4] is the tel_ruls column, filled from the third field of the fleet line.
			if(useri.CheckedItems[0].SubItems[4].Text.Length>0)		// servicii cu telefoane atasate
			{
				formnou.tels.SuspendLayout();
				int calc=0;
				// Entries are separated by ';' and their fields by '~'; outer semicolons are
				// trimmed so no empty first or last entry appears.
				string[] servicii=useri.CheckedItems[0].SubItems[4].Text.Trim(';').Split(';');
				for(int i=0;i<servicii.Length;i++)
				{
					string[] detaliicomanda=servicii[i].Split('~');
					// Only entries with exactly eight fields and "IN" as the second field make a
					// row. calc counts the rows made, so they stack at y = calc*23+1 (1, 24, 47
					// and so on). The name uses i+1, so numbers skip over rejected entries.
					if((detaliicomanda.Length==8)&&(detaliicomanda[1]=="IN"))
					{
						formnou.servicii_tel[calc]=new serviciu(formnou);
						formnou.servicii_tel[calc].Location=new System.Drawing.Point(0,calc*23+1);
						formnou.servicii_tel[calc].Name="ser_"+(i+1).ToString();
						formnou.servicii_tel[calc].Size=new System.Drawing.Size(346, 22);

						formnou.servicii_tel[calc].denumire.Text=detaliicomanda[3];
						// Shows the first field when the sixth equals "client" in any case, and
						// "GSM" otherwise.
						formnou.servicii_tel[calc].telefon.Text=(detaliicomanda[5].ToLower()=="client"?detaliicomanda[0]:"GSM");
						// Keeps the whole raw entry on the row.
						formnou.servicii_tel[calc].detalii.Text=servicii[i];

						formnou.tels.Controls.Add(formnou.servicii_tel[calc]);
						
						calc++;
					}
				}
				formnou.tels.ResumeLayout();
			}

			formnou.ShowDialog();
		}

		/// <summary>
		/// Repeats the Connect downloads with the current user and pass text, but without input
		/// checks, row colouring or the panel swap.
		/// </summary>
		private void xpButton3_Click(object sender, System.EventArgs e)
		{
			string[] serverul=servere.Split('\t');
			WebClient client = new WebClient();
			try
			{
				client.DownloadFile("http://"+serverul[server.SelectedIndex]+"/gps/cars_tel.php?user="+Uri.EscapeDataString(user.Text)+"&pass="+Uri.EscapeDataString(pass.Text),Directory.GetCurrentDirectory()+Path.DirectorySeparatorChar+"temp"+Path.DirectorySeparatorChar+"cars.txt");
			}
			catch(Exception ma)
			{
				MessageBox.Show("Server sau pagina indisponibila\n  Eroare:\r\n\r\n"+ma.ToString());
				return;
			}
			container.LoadFile(Directory.GetCurrentDirectory()+Path.DirectorySeparatorChar+"temp"+Path.DirectorySeparatorChar+"cars.txt",RichTextBoxStreamType.PlainText);
			string ret=container.Text.Substring(container.Text.IndexOf("<body>")+6);
			
			if(ret.IndexOf("<br>")<1)
			{
				MessageBox.Show(ret.Replace("</body></html>",""));
				return;
			}
			ret=ret.Substring(0,ret.IndexOf("<br></body>")).Replace("<br>","\n").Replace("<>","\t");
			string[] fleet=ret.Split('\n');
			useri.Items.Clear();
			masinile="";
			for(int i=0;i<fleet.Length;i++)
			{
				string[] splitter=fleet[i].Split('\t');
				masinile+=(masinile.Length>0?";":"")+splitter[0];
				useri.Items.Add(new ListViewItem(new string[] {splitter[0],splitter[1],"N","",splitter[2],splitter[3]}));
			}	

			try
			{
				client.DownloadFile("http://"+serverul[server.SelectedIndex]+"/gps/online.php?cars="+masinile+"&ran_dom="+DateTime.Now.Millisecond.ToString(),Directory.GetCurrentDirectory()+Path.DirectorySeparatorChar+"temp"+Path.DirectorySeparatorChar+"online.txt");
			}
			catch(Exception ma)
			{
				MessageBox.Show("Server sau pagina indisponibila\n  Eroare:\r\n\r\n"+ma.ToString());
				return;
			}
			container.LoadFile(Directory.GetCurrentDirectory()+Path.DirectorySeparatorChar+"temp"+Path.DirectorySeparatorChar+"online.txt",RichTextBoxStreamType.PlainText);
			ret=container.Text.Substring(container.Text.IndexOf("<body>")+6);
			if(ret.IndexOf("Eroare")>=0)
			{
				MessageBox.Show(ret.Replace("</body></html>",""));
				return;
			}
			ret=ret.Substring(0,ret.IndexOf("</body>")).Replace(";","\n");

			string[] online=ret.Split('\n');
			for(int i=0;i<online.Length;i++)
				for(int j=0;j<useri.Items.Count;j++)
				{
					if(useri.Items[j].SubItems[0].Text==online[i])
					{
						useri.Items[j].SubItems[2].Text="Y";
						break;
					}
				}
		}

	}
}
