/*
 * Runs a chat window that logs in to a server picked from server.txt, lists the entries returned
 * by its cars_g_sg.php page, marks which of them are online, sends text to checked online entries
 * and polls for new messages. The constructor fills the server combo box and the tab-joined
 * servere string in the same order, so every later request picks its host with
 * server.SelectedIndex. The Connect handler downloads three pages into a temp folder. It reads
 * each one through the hidden container box and fills useri, masinile, dispec, iddisp and lstdisp,
 * then swaps panels and starts the timer. Sending and refreshing go through getPage, and refre
 * finds the newest received message in discutie so it asks only for later ones.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Web;
using System.Text;

namespace chat
{
	public class Form1 : System.Windows.Forms.Form
	{
		//Definesc variabilele globale clasa formei
		internal System.Timers.Timer RefreshTimer;
		private System.Windows.Forms.Panel panel1;
		/// <summary>
		/// Hidden rich text box used only as a loader: each downloaded temp file is read into it
		/// with LoadFile, and its Text is then cut at "&lt;body&gt;".
		/// </summary>
		internal System.Windows.Forms.RichTextBox container;
		internal System.Windows.Forms.TextBox user;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox pass;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Panel panel2;
		private Joaqs.UI.XpButton xpButton1;
		internal Joaqs.UI.XpComboBox server;
		private System.Windows.Forms.RichTextBox discutie;
		/// <summary>
		/// Column 0 holds a name from the first section of the cars reply, and column 1 is "Y" or
		/// "N" for online; send_Click picks rows that are both checked and "Y".
		/// </summary>
		internal System.Windows.Forms.ListView useri;
		private Joaqs.UI.XpButton clear;
		private Joaqs.UI.XpButton send;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private Joaqs.UI.XpButton xpButton2;
		private Joaqs.UI.XpButton xpButton3;
		private Joaqs.UI.XpButton xpButton4;
		private System.Windows.Forms.RichTextBox mesaj;
		private Joaqs.UI.XpButton dispeceri;
		/// <summary>
		/// Hidden list, filled at login with the edisp.php records whose fourth field is not "1";
		/// dispeceri_Click copies its three columns into the dispecer form.
		/// </summary>
		internal System.Windows.Forms.ListView lstdisp;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		/// <summary>
		/// Server addresses joined by tabs, in the same order as server.Items, so element i of
		/// servere.Split('\t') is the address for combo item i.
		/// </summary>
		internal string servere="";
		/// <summary>
		/// First section of the cars reply with tabs turned into semicolons; refre and
		/// xpButton3_Click send it as cars=.
		/// </summary>
		internal string masinile="";
		/// <summary>
		/// Set from the edisp.php record whose fourth field is "1", together with dispec, and
		/// handed to the dispecer form.
		/// </summary>
		internal string iddisp="";
		internal string dispec="";

		private System.ComponentModel.Container components = null;

		//Constructorul clasei Form1
		public Form1()
		{
			// Must run first, because the loop below adds to server.Items, which does not exist
			// until the controls are created.
			InitializeComponent();
			//Se initializeaza timerul RefreshTimer pentru a declansa evenimentul DisplayTimeEvent
			RefreshTimer = new System.Timers.Timer();
			// Elapsed calls refre(0) every 3000 ms, but the timer is started only at the end of a
			// successful login in xpButton1_Click.
			this.RefreshTimer.Elapsed += new System.Timers.ElapsedEventHandler(DisplayTimeEvent);
			//Se defineste intervalul la care se va declansa evenimentul un eveniment DisplayTimeEvent este de 3000 ms (3 sec)
			RefreshTimer.Interval = 3000;
			//Evenimentul ruleaza pe firul ferestrei, unde sunt controalele pe care le modifica
			RefreshTimer.SynchronizingObject = this;

			// A line with no tab makes pieces[1] throw, and the catch then shows the format error;
			// items added from earlier lines stay in the combo box.
			try
			{
				// The file is looked up in the current working directory, which is not necessarily
				// the folder of the executable.
				if (File.Exists(Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar +  "server.txt"))
				{
					//Deschid fisierul "server.txt" pentru citire
					StreamReader sr = File.OpenText(Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar +  "server.txt");
					//Declar variabila line
					string line;
					//Citesc cate o linie pana la terminarea fisierului
					while((line=sr.ReadLine())!=null)
					{
						//Caut in line separatorul de camp "\t"
						string[] pieces = line.Split('\t');
						//Adaug campul cu indexul 0 (descrierea, numele scurt al serverului) in combobox-ul server
						server.Items.Add(pieces[0]);
						//Construiesc o lista de servere
						if (servere.Length>0) servere=servere+"\t"+pieces[1]; else servere=pieces[1]; //1=adresa serverului
					}
					//Inchid fisierul "server.txt"
					sr.Close();
				}
				else  MessageBox.Show("Fisierul server.txt fost mutat din directorul aplicatiei, a fost redenumit sau a fost modificat neautorizat."+"\n"+"Pana la remedierea acestui fapt nu puteti accesa serverul");
			}
			catch{MessageBox.Show("Eroare de format fisier server.txt");}						
		}
		//Suprascrisa, curata resursele utilizate
		protected override void Dispose(bool disposing)
		{
			// Owned components are disposed only on an explicit Dispose, not when called from a
			// finalizer.
			if (disposing)
			{
				if (components != null) components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds two panels. panel1 is docked on top with the login fields, the server combo and
		/// Connect. panel2 fills the rest and stays hidden until login; it holds the chat view, the
		/// message box, the useri list and the buttons, and the Dispeceri button is kept hidden and
		/// disabled until the edisp reply allows it.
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
			this.lstdisp = new System.Windows.Forms.ListView();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.xpButton2 = new Joaqs.UI.XpButton();
			this.clear = new Joaqs.UI.XpButton();
			this.mesaj = new System.Windows.Forms.RichTextBox();
			this.useri = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.discutie = new System.Windows.Forms.RichTextBox();
			this.send = new Joaqs.UI.XpButton();
			this.xpButton3 = new Joaqs.UI.XpButton();
			this.xpButton4 = new Joaqs.UI.XpButton();
			this.dispeceri = new Joaqs.UI.XpButton();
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
			this.panel1.Size = new System.Drawing.Size(576, 28);
			this.panel1.TabIndex = 1;
			// 
			// server
			// 
			this.server.BackColor = System.Drawing.Color.PapayaWhip;
			this.server.ForeColor = System.Drawing.Color.Black;
			this.server.Location = new System.Drawing.Point(252, 5);
			this.server.Name = "server";
			this.server.Size = new System.Drawing.Size(142, 21);
			this.server.TabIndex = 16;
			// 
			// xpButton1
			// 
			this.xpButton1.ForeColor = System.Drawing.Color.Black;
			this.xpButton1.Location = new System.Drawing.Point(394, 4);
			this.xpButton1.Name = "xpButton1";
			this.xpButton1.Size = new System.Drawing.Size(60, 22);
			this.xpButton1.TabIndex = 17;
			this.xpButton1.Text = "Connect";
			this.xpButton1.Click += new System.EventHandler(this.xpButton1_Click);
			// 
			// container
			// 
			this.container.Location = new System.Drawing.Point(456, 4);
			this.container.Name = "container";
			this.container.Size = new System.Drawing.Size(14, 18);
			this.container.TabIndex = 15;
			this.container.Text = "";
			this.container.Visible = false;
			// 
			// user
			// 
			this.user.BackColor = System.Drawing.Color.PapayaWhip;
			this.user.ForeColor = System.Drawing.Color.Black;
			this.user.Location = new System.Drawing.Point(28, 5);
			this.user.Name = "user";
			this.user.Size = new System.Drawing.Size(78, 20);
			this.user.TabIndex = 11;
			this.user.Text = "";
			// 
			// label1
			// 
			this.label1.ForeColor = System.Drawing.Color.Black;
			this.label1.Location = new System.Drawing.Point(2, 7);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(26, 16);
			this.label1.TabIndex = 9;
			this.label1.Text = "user";
			// 
			// pass
			// 
			this.pass.BackColor = System.Drawing.Color.PapayaWhip;
			this.pass.ForeColor = System.Drawing.Color.Black;
			this.pass.Location = new System.Drawing.Point(140, 5);
			this.pass.Name = "pass";
			this.pass.PasswordChar = '*';
			this.pass.Size = new System.Drawing.Size(78, 20);
			this.pass.TabIndex = 12;
			this.pass.Text = "";
			// 
			// label2
			// 
			this.label2.ForeColor = System.Drawing.Color.Black;
			this.label2.Location = new System.Drawing.Point(110, 7);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(32, 16);
			this.label2.TabIndex = 10;
			this.label2.Text = "pass";
			// 
			// label3
			// 
			this.label3.ForeColor = System.Drawing.Color.Black;
			this.label3.Location = new System.Drawing.Point(222, 7);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(34, 16);
			this.label3.TabIndex = 10;
			this.label3.Text = "Flota";
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.Gainsboro;
			this.panel2.Controls.Add(this.lstdisp);
			this.panel2.Controls.Add(this.xpButton2);
			this.panel2.Controls.Add(this.clear);
			this.panel2.Controls.Add(this.mesaj);
			this.panel2.Controls.Add(this.useri);
			this.panel2.Controls.Add(this.discutie);
			this.panel2.Controls.Add(this.send);
			this.panel2.Controls.Add(this.xpButton3);
			this.panel2.Controls.Add(this.xpButton4);
			this.panel2.Controls.Add(this.dispeceri);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.ForeColor = System.Drawing.Color.Black;
			this.panel2.Location = new System.Drawing.Point(0, 28);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(576, 433);
			this.panel2.TabIndex = 2;
			this.panel2.Visible = false;
			// 
			// lstdisp
			// 
			this.lstdisp.CheckBoxes = true;
			this.lstdisp.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.columnHeader3,
																					  this.columnHeader4,
																					  this.columnHeader5});
			this.lstdisp.FullRowSelect = true;
			this.lstdisp.GridLines = true;
			this.lstdisp.Location = new System.Drawing.Point(472, 406);
			this.lstdisp.MultiSelect = false;
			this.lstdisp.Name = "lstdisp";
			this.lstdisp.Size = new System.Drawing.Size(26, 24);
			this.lstdisp.TabIndex = 5;
			this.lstdisp.View = System.Windows.Forms.View.Details;
			this.lstdisp.Visible = false;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "dispecer";
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "server";
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "Id";
			// 
			// xpButton2
			// 
			this.xpButton2.ForeColor = System.Drawing.Color.Black;
			this.xpButton2.Location = new System.Drawing.Point(514, 400);
			this.xpButton2.Name = "xpButton2";
			this.xpButton2.Size = new System.Drawing.Size(54, 22);
			this.xpButton2.TabIndex = 4;
			this.xpButton2.Text = "Exit";
			this.xpButton2.Click += new System.EventHandler(this.xpButton2_Click);
			// 
			// clear
			// 
			this.clear.ForeColor = System.Drawing.Color.Black;
			this.clear.Location = new System.Drawing.Point(400, 374);
			this.clear.Name = "clear";
			this.clear.Size = new System.Drawing.Size(54, 22);
			this.clear.TabIndex = 3;
			this.clear.Text = "Clear";
			this.clear.Click += new System.EventHandler(this.clear_Click);
			// 
			// mesaj
			// 
			this.mesaj.BackColor = System.Drawing.Color.PapayaWhip;
			this.mesaj.ForeColor = System.Drawing.Color.Black;
			this.mesaj.Location = new System.Drawing.Point(0, 344);
			this.mesaj.MaxLength = 600;
			this.mesaj.Name = "mesaj";
			this.mesaj.Size = new System.Drawing.Size(396, 116);
			this.mesaj.TabIndex = 2;
			this.mesaj.Text = "";
			this.mesaj.KeyUp += new System.Windows.Forms.KeyEventHandler(this.mesaj_KeyUp);
			// 
			// useri
			// 
			this.useri.BackColor = System.Drawing.Color.PapayaWhip;
			this.useri.CheckBoxes = true;
			this.useri.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					this.columnHeader1,
																					this.columnHeader2});
			this.useri.ForeColor = System.Drawing.Color.Black;
			this.useri.FullRowSelect = true;
			this.useri.GridLines = true;
			this.useri.Location = new System.Drawing.Point(396, 0);
			this.useri.MultiSelect = false;
			this.useri.Name = "useri";
			this.useri.Size = new System.Drawing.Size(178, 344);
			this.useri.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.useri.TabIndex = 1;
			this.useri.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "User";
			this.columnHeader1.Width = 120;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "On-line";
			this.columnHeader2.Width = 50;
			// 
			// discutie
			// 
			this.discutie.BackColor = System.Drawing.Color.PapayaWhip;
			this.discutie.ForeColor = System.Drawing.Color.Black;
			this.discutie.Location = new System.Drawing.Point(0, 0);
			this.discutie.Name = "discutie";
			this.discutie.ReadOnly = true;
			this.discutie.Size = new System.Drawing.Size(396, 344);
			this.discutie.TabIndex = 0;
			this.discutie.Text = "";
			// 
			// send
			// 
			this.send.ForeColor = System.Drawing.Color.Black;
			this.send.Location = new System.Drawing.Point(400, 348);
			this.send.Name = "send";
			this.send.Size = new System.Drawing.Size(54, 22);
			this.send.TabIndex = 3;
			this.send.Text = "Send";
			this.send.Click += new System.EventHandler(this.send_Click);
			// 
			// xpButton3
			// 
			this.xpButton3.ForeColor = System.Drawing.Color.Black;
			this.xpButton3.Location = new System.Drawing.Point(514, 348);
			this.xpButton3.Name = "xpButton3";
			this.xpButton3.Size = new System.Drawing.Size(54, 22);
			this.xpButton3.TabIndex = 3;
			this.xpButton3.Text = "On-line";
			this.xpButton3.Click += new System.EventHandler(this.xpButton3_Click);
			// 
			// xpButton4
			// 
			this.xpButton4.ForeColor = System.Drawing.Color.Black;
			this.xpButton4.Location = new System.Drawing.Point(400, 400);
			this.xpButton4.Name = "xpButton4";
			this.xpButton4.Size = new System.Drawing.Size(54, 22);
			this.xpButton4.TabIndex = 3;
			this.xpButton4.Text = "Refresh";
			this.xpButton4.Click += new System.EventHandler(this.xpButton4_Click);
			// 
			// dispeceri
			// 
			this.dispeceri.Enabled = false;
			this.dispeceri.ForeColor = System.Drawing.Color.Black;
			this.dispeceri.Location = new System.Drawing.Point(514, 374);
			this.dispeceri.Name = "dispeceri";
			this.dispeceri.Size = new System.Drawing.Size(54, 22);
			this.dispeceri.TabIndex = 3;
			this.dispeceri.Text = "Dispeceri";
			this.dispeceri.Visible = false;
			this.dispeceri.Click += new System.EventHandler(this.dispeceri_Click);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(576, 461);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Name = "Form1";
			this.Text = "Chat";
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#region propagramul principal

		//Punctul de start al aplicatiei
		[STAThread]
		static void Main() 
		{	
			// Fixes the UI thread's culture, so culture-dependent formatting such as
			// DateTime.Now.ToString() in send_Click does not follow the machine's regional
			// settings; timer events run on this thread too, through SynchronizingObject.
			System.Globalization.CultureInfo myculture = new System.Globalization.CultureInfo("en-US");
			System.Threading.Thread.CurrentThread.CurrentCulture = myculture;
			Application.Run(new Form1());
		}
		//Functia GetPage - se connecteaza si preia pagina web ca si parametru adresa
		public string getPage(string url, string payload)
		{
			// Stays null unless GetResponse returns, so the finally block closes only a response
			// that was actually obtained.
			WebResponse resp=null;
			string desc="";
			// Any failure, from creating the request to reading the reply, is turned into an
			// HTML-like string holding the exception text and "Eroare", so callers always get a
			// string to cut at "<body>".
			try
			{
				try
				{		
					//Request along with the HTTP POST method
					WebRequest req = WebRequest.Create(url);
					req.ContentType = "application/x-www-form-urlencoded";
					StringBuilder data = new StringBuilder();

					//encode parameters; valorile libere vin deja codate cu Uri.EscapeDataString, asa ca '%' trece neschimbat
					char[] reserved = {'?', '=', '&', '%'};
					byte[] buffer = null;
					int i = 0;
					int j;
					// With a payload the request is a POST with a form-encoded UTF-8 body; an
					// empty payload still posts, with a zero-length body.
					if (payload!=null)
					{
						req.Method="POST";
						i = 0;
						while (i < payload.Length)
						{
							// Each pass URL-encodes the text up to the next reserved character and
							// copies that character unchanged, so the separators survive; for
							// example "cars=A 1&user=bob" becomes "cars=A+1&user=bob".
							j = payload.IndexOfAny(reserved, i);
							if (j == -1)
							{
								data.Append(HttpUtility.UrlEncode(payload.Substring(i, 
									payload.Length - i)));
								break;
							}
							data.Append(HttpUtility.UrlEncode(payload.Substring(i, j - i)));
							data.Append(payload.Substring(j, 1));
							i = j + 1;
						}
						// ContentLength is the UTF-8 byte count, not the character count, and it
						// is set before the request stream is opened.
						buffer = Encoding.UTF8.GetBytes(data.ToString());
						req.ContentLength = buffer.Length;
						Stream PostData = req.GetRequestStream();
						PostData.Write(buffer, 0, buffer.Length);
						PostData.Close();
					}
					else req.ContentLength=0;
					//Get Response
					resp = req.GetResponse();
					Stream             receiveStream = resp.GetResponseStream();
					// Pipes the stream to a higher level stream reader with the required encoding format. 
					// UTF-8 = encoding, la fel ca textul trimis
					Encoding encode = System.Text.Encoding.UTF8;
					StreamReader readStream = new StreamReader(receiveStream,encode);
					Char[] read = new Char[256];
					// Read 256 charcters at a time.    
					int count = readStream.Read(read, 0, 256);
					// Read returns 0 only at the end of the stream, so the whole reply is
					// collected in chunks of up to 256 characters.
					while (count > 0) 
					{
						// Dump the HTML into a string.
						String str = new String(read, 0, count);
						desc=desc+str;
						count = readStream.Read(read, 0, 256);
					}
				}
				catch(Exception er)
				{
					// A failure after some chunks were read replaces desc entirely with the error
					// text.
					desc="<html><body>\r\n"+er.ToString()+"\r\nEroare de transmisie</body></html>";
				} 
			}
			finally
			{
				if(resp!=null)
					resp.Close();
			}
			return desc;//Returnez continutul paginii
		}
		//Functia StringMySQLToDate - converteste string in DateTime
		
		internal DateTime StringMySQLToDate(string text)
		{	//text="2003-02-03 08:09:10"
			//       0123456789012345678
			return new DateTime(int.Parse(text.Substring(0,4)),int.Parse(text.Substring(5,2)),int.Parse(text.Substring(8,2)),
				int.Parse(text.Substring(11,2)),int.Parse(text.Substring(14,2)),int.Parse(text.Substring(17,2)));
		}
		//Functia DateTimeToStringMySQL converteste din DateTime in DateTimeMySQL
		internal string DateTimeToStringMySQL(DateTime date)
		{
			// Month, day, hour, minute and second are zero-padded to two digits, giving the fixed
			// layout that StringMySQLToDate reads back; for example, hour 9 and minute 5 give
			// "09:05". The year is not padded, so only four-digit years keep the 19-character
			// length.
			return date.Year.ToString() + '-' + (date.Month < 10 ? "0" : "") + date.Month.ToString() + "-" + (date.Day < 10 ? "0" : "") + date.Day.ToString() + " "
				+ (date.Hour < 10 ? "0" : "") + date.Hour.ToString() + ":" + (date.Minute < 10 ? "0" : "") + date.Minute.ToString() + ":" + (date.Second < 10 ? "0" : "") + date.Second.ToString();
		}
		//Determin care este serverul ales si preiau fisierele de pe server pentru a prelua lista masinilor si userul si parola de acces
		private void xpButton1_Click(object sender, System.EventArgs e)
		{
			// The checks run in order and stop at the first failure; server.Text needs at least
			// two characters.
			if (server.Text.Length<2) MessageBox.Show("Nu ati ales nici un server");
			else
			if (user.Text.Length<1) MessageBox.Show("Nu ati introdus nici un user");
			else
			if (pass.Text.Length<1) MessageBox.Show("Nu ati introdus nici o parola");
			else
			{
				//Lista adreselor serverelor
				string[] dirs=servere.Split('\t');
				// One client is reused for all three downloads, and each file is overwritten on
				// every login.
				WebClient myWebClient = new WebClient(); 
				string s;
				try
				{
					// user and pass are escaped so characters such as & or = stay inside their
					// values. A failed download shows the exception and leaves the login panel in
					// place.
					myWebClient.DownloadFile("http://"+dirs[server.SelectedIndex]+"/gps/cars_g_sg.php?user="+Uri.EscapeDataString(user.Text)+"&pass="+Uri.EscapeDataString(pass.Text), System.IO.Directory.GetCurrentDirectory()+Path.DirectorySeparatorChar+"temp"+Path.DirectorySeparatorChar+"cars.txt");
				}
				catch(Exception er)
				{
					MessageBox.Show("Server sau pagina indisponibila\n  Eroare:\r\n\r\n"+er.ToString());
					return;
				}
				//Incarc fisierul in container controlul nevizibil
				container.LoadFile(System.IO.Directory.GetCurrentDirectory()+Path.DirectorySeparatorChar+"temp"+Path.DirectorySeparatorChar+"cars.txt",RichTextBoxStreamType.PlainText);
				//Aleg partea dorita si elimin HTML
				s=container.Text.Substring(container.Text.IndexOf("<body>")+6);
				// A reply with no "<br>", or one that starts with it, is taken as a server message
				// and shown instead of parsed.
				if (s.IndexOf("<br>")<1) MessageBox.Show(s.Replace("</body></html>",""));
				else
				{
					// The order matters. Section headers become line breaks before the plain
					// "<br>" tags become tabs, and "<br>Subgrupuri-Masini<br>" is replaced before
					// "Masini<br>" can eat part of it. For example,
					// "Masini<br>A<br>B<br>Firme<br>X" becomes "A\tB\nX", so pieces[0] is "A\tB".
					s=s.Substring(0,s.IndexOf("</body>")).Replace("<br>Firme<br>","\n").Replace("<br>Subgrupuri-Masini<br>","\n").Replace("Masini<br>","").Replace("<br>Grupuri<br>","\n").Replace("<br>Grupuri-Subgrupuri<br>","\n").Replace("<br>Subgrupuri<br>","\n").Replace("<br>","\t");
					//Construiesc o lista pentru masini
					string[] pieces = s.Split('\n');
					//Golesc fereastra useri
					useri.Items.Clear();
					//Construiesc o lista pentru masini
					string[] pieces2 = pieces[0].Split('\t');
					//Salvez lista masinilor
					masinile=pieces[0].Replace("\t",";");
					//Adaug masinile la fereastra useri
					for(int i=0; i<pieces2.Length; i++)
					{
						// Every row starts as "N" until online.php lists it; the list sorts
						// ascending, so rows do not keep the order of the reply.
						useri.Items.Add(new ListViewItem(new string[2]{pieces2[i],"N"}));
					}
					//Citire online
					try
					{
						myWebClient.DownloadFile("http://"+dirs[server.SelectedIndex]+"/gps/online.php?cars="+pieces[0].Replace("\t",";"), System.IO.Directory.GetCurrentDirectory()+Path.DirectorySeparatorChar+"temp"+Path.DirectorySeparatorChar+"online.txt");
					}
					catch(Exception er)
					{
						MessageBox.Show("Server sau pagina indisponibila\n  Eroare:\r\n\r\n"+er.ToString());
						return;
					}
					//Incarc fisierul in container controlul nevizibil
					container.LoadFile(System.IO.Directory.GetCurrentDirectory()+Path.DirectorySeparatorChar+"temp"+Path.DirectorySeparatorChar+"online.txt",RichTextBoxStreamType.PlainText);
					//Aleg partea dorita si elimin HTML
					s=container.Text.Substring(container.Text.IndexOf("<body>")+6);
					// Any reply containing "Eroare" is shown, and the login stops there.
					if (s.IndexOf("Eroare")>=0) MessageBox.Show(s.Replace("</body></html>",""));
					else
					{
						// Semicolons become line breaks, so the reply splits into one name per
						// element, and each name marks the first row with exactly that text.
						s=s.Substring(0,s.IndexOf("</body>")).Replace(";","\n");
						//Construiesc o lista pentru masini
						string[] pieces3 = s.Split('\n');
						for(int i=0; i<pieces3.Length; i++)
						{
							for(int j=0; j<useri.Items.Count; j++)
							{
								//Daca masinile sunt la fel
								if (useri.Items[j].SubItems[0].Text==pieces3[i])
								{
									//Bifez ca este on-line
									useri.Items[j].SubItems[1].Text="Y";
									break;
								}
							}
						}
						//Citire cerere-raspuns dispeceri
						try
						{
							// Asks edisp.php with the same escaped credentials; a reply of "NU"
							// leaves the Dispeceri button hidden.
							myWebClient.DownloadFile("http://"+dirs[server.SelectedIndex]+"/gps/edisp.php?user="+Uri.EscapeDataString(user.Text)+"&pass="+Uri.EscapeDataString(pass.Text), System.IO.Directory.GetCurrentDirectory()+Path.DirectorySeparatorChar+"temp"+Path.DirectorySeparatorChar+"edisp.txt");
						}
						catch(Exception er)
						{
							MessageBox.Show("Server sau pagina indisponibila\n  Eroare:\r\n\r\n"+er.ToString());
							return;
						}
						//Incarc fisierul in container controlul nevizibil
						container.LoadFile(System.IO.Directory.GetCurrentDirectory()+Path.DirectorySeparatorChar+"temp"+Path.DirectorySeparatorChar+"edisp.txt",RichTextBoxStreamType.PlainText);
						//Aleg partea dorita si elimin HTML
						s=container.Text.Substring(container.Text.IndexOf("<body>")+6);
						if (s.IndexOf("Eroare")>=0) MessageBox.Show(s.Replace("</body></html>",""));
						else
						{
							//Daca sunt eligibil ca dispecer (answer=NU inseamna ca nu sunt)
							if (s.Replace("</body></html>","").Trim()!="NU")
							{
								//Se face vizibil buton de dispeceri
								this.dispeceri.Visible=true;
								this.dispeceri.Enabled=true;
								//Construiesc o lista pentru dispeceri
								string[] pieces4 = s.Substring(0,s.IndexOf("</body>")).Split(';');
								// Records are separated by ';' and their fields by ','. Fields 0
								// to 2 fill the three lstdisp columns, and field 3 is compared
								// with "1".
								foreach	(string str in pieces4)
								{
									string[] pieces5 = str.Split(',');
									//listare dispeceri
									if (pieces5[3]=="1")
									{
										// The record flagged "1" is not listed; a later flagged
										// record overwrites dispec and iddisp from an earlier one.
										dispec=pieces5[0];
										iddisp=pieces5[2];
									}
									else lstdisp.Items.Add(new ListViewItem(new string[3] {pieces5[0],pieces5[1],pieces5[2]})); 
								}
							}
							//Afisez fereastra a doua
							panel2.Visible=true;
							// This point is reached whether or not the edisp reply was "NU"; only
							// an "Eroare" reply keeps the login panel. The timer starts only after
							// masinile and the server choice are set, since refre needs both.
							panel1.Visible=false;
							//Pornesc timer-ul pentru refresh automat
							RefreshTimer.Start();
						}
					}
				}
			}
		}
		//Butonul de inchidere al aplicatiei
		private void xpButton2_Click(object sender, System.EventArgs e)
		{
			// Closes every open form, including any dispecer windows, and ends Application.Run.
			Application.Exit();
		}
		//Golesc mesajul
		private void clear_Click(object sender, System.EventArgs e)
		{
			this.mesaj.Text="";
		}
		//Trimiterea mesajului catre masinile bifate fiind on-line
		private void send_Click(object sender, System.EventArgs e)
		{
			// Text made only of whitespace counts as empty.
			if (mesaj.Text.Trim().Length<1)	MessageBox.Show("Nu ati scris nimic");
			else
			{
				string masini="";
				//Caut masinile bifate si on-line
				for(int i=0; i<useri.Items.Count; i++)
				{
					// Only rows that are both checked and marked "Y" are sent, joined with commas;
					// checked rows A and C give "A,C".
					if (useri.Items[i].Checked && useri.Items[i].SubItems[1].Text=="Y")
						masini=masini+(masini.Length>0?",":"")+useri.Items[i].SubItems[0].Text;
				}
				if (masini.Length<1) MessageBox.Show("Nu ati ales nici o masina on-line careia sa-i trimiteti textul");
				else
				{
					// getPage URL-encodes each part between = and &; user is lowercased, and
					// ran_dom carries the current time formatted under en-US.
					string[] dirs=servere.Split('\t');
					//Transmit mesajul serverului
					string ret=getPage("http://"+dirs[server.SelectedIndex]+"/gps/serial.php","cars="+masini+"&user="+Uri.EscapeDataString(user.Text.ToLower())+"&text="+Uri.EscapeDataString(mesaj.Text)+"&ran_dom="+DateTime.Now.ToString());
					ret=ret.Substring(ret.IndexOf("<body>")+6);
					MessageBox.Show("Server-ul a raspuns:\r\n"+ret.Replace("</body></html>",""));
					// The local echo is tagged "[User<>" plus the 19-character time, so refre can
					// recognise it and skip it when looking for the last received message.
					discutie.AppendText("[User<>"+DateTimeToStringMySQL(DateTime.Now)+"]: "+mesaj.Text+"\r\n");
				}
			}
		}
		//Functia de refresh primeste ca parametru daca a fost apelata manual (type=1) sau automat (type=0)
		void refre(int type)
		{
			//Preiau ultimul mesaj si salvez data lui
			string ultimus="";
			//Preiau continutul chatului
			string des=discutie.Text;
			//Stringul cu data sa
			string data="";
			//Preiau data ultimul mesaj primit de la server
			while (des.Length>19 && ultimus.Length<10)
			{
				//La fiecare bucla preiau ultima eticheta [..]
				data=des.Substring(des.LastIndexOf("["),des.LastIndexOf("]")-des.LastIndexOf("["));
				//Daca este postat de mine
				if (data.Substring(1,4)=="User")
				{
					//Il sterg
					if (des.LastIndexOf("[")>0)
						des=des.Substring(0,des.LastIndexOf("[")-1);
					else
						des="";
				}
				else
				{
					// Own messages, whose tag starts with "User", are cut off the copy and the
					// search moves back; the first other tag gives ultimus, its last 19
					// characters. If the copy shrinks to 19 characters or fewer, ultimus stays
					// empty and read.php is asked without ora.
					ultimus=data.Substring(data.Length-19);
					break;
				}
			}
			//Citire mesaj
			string[] serveresc=servere.Split('\t');
			//Transmit cererea la server
			string ret=getPage("http://"+serveresc[server.SelectedIndex]+"/gps/read.php","cars="+masinile+(ultimus.Length>0?"&ora="+ultimus:""));
			ret=ret.Substring(ret.IndexOf("<body>")+6);
			// Errors, including getPage's transport error text, are shown only for a manual
			// refresh (type 1); timer calls stay silent.
			if (ret.IndexOf("Eroare")>=0)
			{
				if (type>0) MessageBox.Show(ret.Replace("</body></html>",""));
			}
			else
			{
				// After splitting, the text after the last break is the final element, which both
				// loops below skip, so each server line is expected to end in "<br>".
				ret=ret.Substring(0,ret.IndexOf("</body>")).Replace("<br>","\n");
				if (ret.Length<1) 
				{
					//Daca nu sunt mesaje si a fost solicitat manual
					if (type>0) MessageBox.Show("Nici un mesaj nou");
				}
				else
				{
					//Sortez mesajul dupa data
					string[] strings = ret.Split('\n');
					//Daca interschimb, pozitia se modifica deci verific din nou perechea anterioara
					int i=1;
					// Sorts by the 19-character time before each line's last ']'. On a swap, i
					// steps back one (not below 1) to recheck the previous pair; otherwise it
					// moves on. Times 3,1,2 become 1,3,2, then 1,2,3, then both pairs check in
					// order.
					while (i<strings.Length-1)
					{
						// Each line must start with '[' and hold at least 19 characters before its
						// last ']', or Substring throws.
						string data1=strings[i-1].Substring(1,strings[i-1].LastIndexOf("]")-1);
						string data2=strings[i].Substring(1,strings[i].LastIndexOf("]")-1);
						data1=data1.Substring(data1.Length-19);
						data2=data2.Substring(data2.Length-19);

						if (StringMySQLToDate(data1)>StringMySQLToDate(data2))
						{
							string a=strings[i-1];
							strings[i-1]=strings[i];
							strings[i]=a;
							i=Math.Max(1,i-1);
						}
						else i++;
					}
					//Adaug mesajul in discutie
					for(i=0; i<strings.Length-1; i++)
						discutie.AppendText(strings[i]+"\r\n");
				}
			}
		}
		//Actualiserea manuala
		private void xpButton4_Click(object sender, System.EventArgs e)
		{
			//1 - se efectueaza din buton
			refre(1);
		}
		//Metoda DisplayTimeEvent este apelata automat la timpul initializat
		public void DisplayTimeEvent (object source, System.Timers.ElapsedEventArgs e)
		{
			//0 - se efectueaza din timer
			refre(0);
		}
		//Cine este masina on-line , se efectueaza api call catre server
		private void xpButton3_Click(object sender, System.EventArgs e)
		{
			// Repeats the login's online check with masinile. It first resets every row to "N", so
			// entries no longer listed are cleared, then confirms with "OK".
			WebClient myWebClient = new WebClient(); 
			string s;
			//Cine este "on-line"
			string[] dirs=servere.Split('\t');
			try
			{
				myWebClient.DownloadFile("http://"+dirs[server.SelectedIndex]+"/gps/online.php?cars="+masinile, System.IO.Directory.GetCurrentDirectory()+Path.DirectorySeparatorChar+"temp"+Path.DirectorySeparatorChar+"online.txt");
			}
			catch(Exception er)
			{
				MessageBox.Show("Server sau pagina indisponibila\n  Eroare:\r\n\r\n"+er.ToString());
				return;
			}
			//Incarc fisierul in container controlul nevizibil
			container.LoadFile(System.IO.Directory.GetCurrentDirectory()+Path.DirectorySeparatorChar+"temp"+Path.DirectorySeparatorChar+"online.txt",RichTextBoxStreamType.PlainText);
			//Aleg partea dorita si elimin HTML
			s=container.Text.Substring(container.Text.IndexOf("<body>")+6);
			if (s.IndexOf("Eroare")>=0) MessageBox.Show(s.Replace("</body></html>",""));
			else
			{
				s=s.Substring(0,s.IndexOf("</body>")).Replace(";","\n");
				//Construiesc o lista pentru on-line useri
				string[] pieces3 = s.Split('\n');
				//Toate masinile sunt off-line
				for(int i=0; i<useri.Items.Count; i++)
					useri.Items[i].SubItems[1].Text="N";
				for(int i=0; i<pieces3.Length; i++)
				{
					for(int j=0; j<useri.Items.Count; j++)
					{
						//Daca masinile sunt la fel
						if (useri.Items[j].SubItems[0].Text==pieces3[i])
						{
							//Bifez ca este on-line
							useri.Items[j].SubItems[1].Text="Y";
							break;
						}
					}
				}
				MessageBox.Show("OK");
			}
		}
		//Inlocuiesc caracterele necorespunzatoare
		private void mesaj_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Runs after every key release and rewrites the whole text. Brackets are replaced
			// because refre finds tags in discutie with LastIndexOf, and sent text is echoed
			// there; line breaks are also dropped. The caret stays put only if nothing changed.
			int pozitie=mesaj.SelectionStart;
			string scris=mesaj.Text;
			//Inlocuiesc ()
			mesaj.Text=mesaj.Text.Replace(")","}").Replace("(","{");
			//Inlocuiesc []
			mesaj.Text=mesaj.Text.Replace("[","{").Replace("]","}");
			//Inlocuiesc ;
			mesaj.Text=mesaj.Text.Replace(";",",");
			//Inlocuiesc &
			mesaj.Text=mesaj.Text.Replace("&","and");
			//Inlocuiesc "
			mesaj.Text=mesaj.Text.Replace("\"","`");
			//Inlocuiesc '
			mesaj.Text=mesaj.Text.Replace("\'","`");
			//Inlocuiesc \r\n -end of line
			mesaj.Text=mesaj.Text.Replace("\r","").Replace("\n","");
			//Pozitionez cursorul la sfarsit daca textul s-a schimbat, altfel il las unde era
			mesaj.SelectionStart=(mesaj.Text==scris ? pozitie : mesaj.Text.Length);
		}
		//Apelez fereastra de dispeceri
		private void dispeceri_Click(object sender, System.EventArgs e)
		{
			// dispecer receives this form in its constructor, and its fields are set before Show.
			dispecer frm = new dispecer(this);
			//Setez propietatile ferestrei dispecer
			string[] dirs=servere.Split('\t');
			frm.server=dirs[server.SelectedIndex];
			frm.user=user.Text.ToLower();
			frm.pass=pass.Text.ToLower();
			frm.iddisp=iddisp;
			frm.dispec=dispec;
			// Rows are copied as new items, because a ListViewItem can belong to only one ListView
			// at a time.
			frm.lstdisp.Items.Clear();
			for(int i=0; i<lstdisp.Items.Count; i++)
			{
				frm.lstdisp.Items.Add(new ListViewItem(new string[3]{lstdisp.Items[i].SubItems[0].Text,lstdisp.Items[i].SubItems[1].Text,lstdisp.Items[i].SubItems[2].Text}));
			}
			// Show is modeless, so each click opens another dispecer window.
			frm.Show();
		}
		#endregion
	}
}
