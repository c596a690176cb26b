/*
 * Chat window in which a dispatcher exchanges text messages and forms with other dispatchers
 * through HTTP pages on each dispatcher's server. A timer, and the Refresh button, call refre. It
 * asks the own server for lines newer than the last received timestamp found in discutie, sorts
 * them by time and appends plain lines to discutie. Lines carrying a frm(...) payload become rows
 * of lstformulare instead. Sending posts the text to each checked dispatcher in lstdisp and then
 * records it on the own server, and double-clicking a form row reopens it in a Formular dialog
 * whose editable parts depend on its stage and sender.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Timers;


namespace chat
{
	public class dispecer : System.Windows.Forms.Form
	{
		/// <summary>
		/// Drives the periodic silent refresh; it is not added to components, so Dispose stops it
		/// explicitly.
		/// </summary>
		internal System.Timers.Timer RefreshTimerD;
		private System.Windows.Forms.Panel panel2;
		internal System.Windows.Forms.RichTextBox discutie;
		/// <summary>
		/// Kept hidden and not read anywhere in this file.
		/// </summary>
		internal System.Windows.Forms.ListView useri;
		private Joaqs.UI.XpButton clear;
		private Joaqs.UI.XpButton send;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private Joaqs.UI.XpButton xpButton2;
		private Joaqs.UI.XpButton xpButton4;
		private System.Windows.Forms.RichTextBox mesaj;
		/// <summary>
		/// Dispatchers that can receive messages: column 0 is the name, hidden column 1 the server
		/// host and hidden column 2 the id, read by index in send_Click, refre and the form
		/// dialogs.
		/// </summary>
		internal System.Windows.Forms.ListView lstdisp;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		/// <summary>
		/// One row per received form, in the column order Id_sender, Id_receiver, Sender, Receiver,
		/// Data, Date formular, Etapa; lstformulare_DoubleClick reads SubItems 0, 2, 3, 5 and 6 by
		/// index.
		/// </summary>
		internal System.Windows.Forms.ListView lstformulare;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		private Joaqs.UI.XpButton sendf;
		internal System.Windows.Forms.RichTextBox container;
		private System.Windows.Forms.ColumnHeader columnHeader10;
		internal string server="";
		internal string user="";
		internal string pass="";
		/// <summary>
		/// This dispatcher's id, sent as idd or idds in every request.
		/// </summary>
		internal string iddisp="";
		internal string masinile="";
		/// <summary>
		/// This dispatcher's display name, stored as Receiver on incoming forms and offered first
		/// in the Formular combo.
		/// </summary>
		internal string dispec="";
		internal chat.Form1 parinte=null;
		private System.Windows.Forms.ColumnHeader columnHeader11;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// parinte supplies getPage, iddisp and a date parser, so it must not be null.
		/// </summary>
		public dispecer(Form1 parinte)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Assigned before the timer starts, because every tick reaches parinte.getPage through
			// refre.
			this.parinte=parinte;
			// Polls for new messages every 3000 ms without prompts, on the window's own thread.
			RefreshTimerD=new System.Timers.Timer();
			RefreshTimerD.Elapsed+=new ElapsedEventHandler(this.DisplayTimeEvent);
			RefreshTimerD.Interval =3000;
			RefreshTimerD.SynchronizingObject=this;
			RefreshTimerD.Start();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Stops further ticks once the window is disposed.
				RefreshTimerD.Dispose();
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
			this.panel2 = new System.Windows.Forms.Panel();
			this.container = new System.Windows.Forms.RichTextBox();
			this.lstformulare = new System.Windows.Forms.ListView();
			this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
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
			this.xpButton4 = new Joaqs.UI.XpButton();
			this.sendf = new Joaqs.UI.XpButton();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.Gainsboro;
			this.panel2.Controls.Add(this.container);
			this.panel2.Controls.Add(this.lstformulare);
			this.panel2.Controls.Add(this.lstdisp);
			this.panel2.Controls.Add(this.xpButton2);
			this.panel2.Controls.Add(this.clear);
			this.panel2.Controls.Add(this.mesaj);
			this.panel2.Controls.Add(this.useri);
			this.panel2.Controls.Add(this.discutie);
			this.panel2.Controls.Add(this.send);
			this.panel2.Controls.Add(this.xpButton4);
			this.panel2.Controls.Add(this.sendf);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.ForeColor = System.Drawing.Color.Black;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(576, 461);
			this.panel2.TabIndex = 2;
			// 
			// container
			// 
			this.container.Location = new System.Drawing.Point(298, 202);
			this.container.Name = "container";
			this.container.Size = new System.Drawing.Size(14, 18);
			this.container.TabIndex = 16;
			this.container.Text = "";
			this.container.Visible = false;
			// 
			// lstformulare
			// 
			this.lstformulare.CheckBoxes = true;
			this.lstformulare.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							this.columnHeader8,
																							this.columnHeader6,
																							this.columnHeader7,
																							this.columnHeader9,
																							this.columnHeader10,
																							this.columnHeader11,
																							this.columnHeader12});
			this.lstformulare.FullRowSelect = true;
			this.lstformulare.GridLines = true;
			this.lstformulare.Location = new System.Drawing.Point(4, 224);
			this.lstformulare.MultiSelect = false;
			this.lstformulare.Name = "lstformulare";
			this.lstformulare.Size = new System.Drawing.Size(392, 234);
			this.lstformulare.TabIndex = 6;
			this.lstformulare.View = System.Windows.Forms.View.Details;
			this.lstformulare.DoubleClick += new System.EventHandler(this.lstformulare_DoubleClick);
			// 
			// columnHeader8
			// 
			this.columnHeader8.Text = "Id_sender";
			this.columnHeader8.Width = 0;
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "Id_receiver";
			this.columnHeader6.Width = 0;
			// 
			// columnHeader7
			// 
			this.columnHeader7.Text = "Sender";
			// 
			// columnHeader9
			// 
			this.columnHeader9.Text = "Receiver";
			// 
			// columnHeader10
			// 
			this.columnHeader10.Text = "Data";
			this.columnHeader10.Width = 80;
			// 
			// columnHeader11
			// 
			this.columnHeader11.Text = "Date formular";
			this.columnHeader11.Width = 160;
			// 
			// columnHeader12
			// 
			this.columnHeader12.Text = "Etapa";
			this.columnHeader12.Width = 0;
			// 
			// lstdisp
			// 
			this.lstdisp.BackColor = System.Drawing.Color.PapayaWhip;
			this.lstdisp.CheckBoxes = true;
			this.lstdisp.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.columnHeader3,
																					  this.columnHeader4,
																					  this.columnHeader5});
			this.lstdisp.FullRowSelect = true;
			this.lstdisp.GridLines = true;
			this.lstdisp.Location = new System.Drawing.Point(396, 0);
			this.lstdisp.MultiSelect = false;
			this.lstdisp.Name = "lstdisp";
			this.lstdisp.Size = new System.Drawing.Size(178, 408);
			this.lstdisp.TabIndex = 5;
			this.lstdisp.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Dispecer";
			this.columnHeader3.Width = 150;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "server";
			this.columnHeader4.Width = 0;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "Id";
			this.columnHeader5.Width = 0;
			// 
			// xpButton2
			// 
			this.xpButton2.ForeColor = System.Drawing.Color.Black;
			this.xpButton2.Location = new System.Drawing.Point(520, 436);
			this.xpButton2.Name = "xpButton2";
			this.xpButton2.Size = new System.Drawing.Size(54, 22);
			this.xpButton2.TabIndex = 4;
			this.xpButton2.Text = "Exit";
			this.xpButton2.Click += new System.EventHandler(this.xpButton2_Click);
			// 
			// clear
			// 
			this.clear.ForeColor = System.Drawing.Color.Black;
			this.clear.Location = new System.Drawing.Point(140, 198);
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
			this.mesaj.Location = new System.Drawing.Point(0, 142);
			this.mesaj.MaxLength = 600;
			this.mesaj.Name = "mesaj";
			this.mesaj.Size = new System.Drawing.Size(396, 52);
			this.mesaj.TabIndex = 2;
			this.mesaj.Text = "";
			this.mesaj.KeyUp += new System.Windows.Forms.KeyEventHandler(this.mesaj_KeyUp);
			// 
			// useri
			// 
			this.useri.BackColor = System.Drawing.SystemColors.Window;
			this.useri.CheckBoxes = true;
			this.useri.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					this.columnHeader1,
																					this.columnHeader2});
			this.useri.ForeColor = System.Drawing.Color.Black;
			this.useri.FullRowSelect = true;
			this.useri.GridLines = true;
			this.useri.Location = new System.Drawing.Point(260, 200);
			this.useri.MultiSelect = false;
			this.useri.Name = "useri";
			this.useri.Size = new System.Drawing.Size(22, 22);
			this.useri.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.useri.TabIndex = 1;
			this.useri.View = System.Windows.Forms.View.Details;
			this.useri.Visible = false;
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
			this.discutie.Size = new System.Drawing.Size(396, 142);
			this.discutie.TabIndex = 0;
			this.discutie.Text = "";
			// 
			// send
			// 
			this.send.ForeColor = System.Drawing.Color.Black;
			this.send.Location = new System.Drawing.Point(84, 198);
			this.send.Name = "send";
			this.send.Size = new System.Drawing.Size(54, 22);
			this.send.TabIndex = 3;
			this.send.Text = "Send";
			this.send.Click += new System.EventHandler(this.send_Click);
			// 
			// xpButton4
			// 
			this.xpButton4.ForeColor = System.Drawing.Color.Black;
			this.xpButton4.Location = new System.Drawing.Point(340, 198);
			this.xpButton4.Name = "xpButton4";
			this.xpButton4.Size = new System.Drawing.Size(54, 22);
			this.xpButton4.TabIndex = 3;
			this.xpButton4.Text = "Refresh";
			this.xpButton4.Click += new System.EventHandler(this.xpButton4_Click);
			// 
			// sendf
			// 
			this.sendf.ForeColor = System.Drawing.Color.Black;
			this.sendf.Location = new System.Drawing.Point(396, 434);
			this.sendf.Name = "sendf";
			this.sendf.Size = new System.Drawing.Size(56, 22);
			this.sendf.TabIndex = 3;
			this.sendf.Text = "Formulare";
			this.sendf.Click += new System.EventHandler(this.sendf_Click);
			// 
			// dispecer
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(576, 461);
			this.Controls.Add(this.panel2);
			this.Name = "dispecer";
			this.Text = "Chat";
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Reads a "yyyy-MM-dd HH:mm:ss" text by fixed positions, so the input needs at least 19
		/// characters with digits in those places, or Parse or Substring throws.
		/// </summary>
		internal System.DateTime StringMySQLToDate(string text)
		{
			return new DateTime(Int32.Parse(text.Substring(0, 4)),
				Int32.Parse(text.Substring(5, 2)),
				Int32.Parse(text.Substring(8, 2)),
				Int32.Parse(text.Substring(11, 2)),
				Int32.Parse(text.Substring(14, 2)),
				Int32.Parse(text.Substring(17, 2)));
		}
		internal string DateTimeToStringMySQL(System.DateTime date)
		{
			// Zero-pads every field but the year, so month 7 gives "07" and the result is the
			// 19-character form StringMySQLToDate reads back.
			return date.Year +
				"-" + (date.Month < 10 ? "0" : "") + date.Month +
				"-" + (date.Day < 10 ? "0" : "") + date.Day +
				" " + (date.Hour < 10 ? "0" : "") + date.Hour +
				":" + (date.Minute < 10 ? "0" : "") + date.Minute +
				":" + (date.Second < 10 ? "0" : "") + date.Second;
		}
		private void xpButton2_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void clear_Click(object sender, System.EventArgs e)
		{
			mesaj.Text="";
		}

		private void send_Click(object sender, System.EventArgs e)
		{
			if (mesaj.Text.Trim().Length<1)
				MessageBox.Show("Nu ati scris nimic");
			else if (this.lstdisp.CheckedItems.Count<1)
				MessageBox.Show("Nu ati ales nici un dispecer caruia sa-i trimiteti textul");
			else
			{
				string lista = "";
				// Each checked dispatcher gets its own request, and a failure for one only shows a
				// message and moves on to the next.
				for (int i=0; i<lstdisp.Items.Count; i++)
					if (lstdisp.Items[i].Checked)
					{
						// Builds a comma-separated id list for the log call, e.g. checked ids 3
						// and 7 give "3,7".
						lista = lista + (lista.Length>0?",":"")+lstdisp.Items[i].SubItems[2].Text;
						try
						{
							// The ran_dom value, the current time, makes each request string
							// differ from the previous one.
							string ret=parinte.getPage("http://"+lstdisp.Items[i].SubItems[1].Text+"/gps/"+"txttodisp.php","idds="+this.iddisp+"&idd="+lstdisp.Items[i].SubItems[2].Text+"&user="+Uri.EscapeDataString(user)+"&text="+Uri.EscapeDataString(mesaj.Text)+"&ran_dom="+DateTime.Now.ToString());
							// Keeps only what follows "<body>", and the shown reply drops the
							// closing tags.
							ret = ret.Substring(ret.IndexOf("<body>")+6);
							MessageBox.Show(lstdisp.Items[i].SubItems[0].Text+" a raspuns:\r\n"+ret.Replace("</body></html>",""));
						}
						catch
						{
							MessageBox.Show(lstdisp.Items[i].SubItems[0].Text+" indisponibil.");
						}
					}
				// Recorded on the own server even if every per-dispatcher post failed.
				try
				{
					string ret=parinte.getPage("http://"+server+"/gps/"+"txtdisp.php","idd="+this.iddisp+"&user="+Uri.EscapeDataString(user)+"&disps="+lista+"&text="+Uri.EscapeDataString(mesaj.Text)+"&ran_dom="+DateTime.Now.ToString());
					ret = ret.Substring(ret.IndexOf("<body>")+6);
					// The "Eu" tag marks own lines, which refre skips when looking for the last
					// received timestamp; the echo appears only if the own-server call did not
					// throw.
					this.discutie.AppendText("[Eu<>"+DateTimeToStringMySQL(System.DateTime.Now)+"]: "+mesaj.Text+"\r\n");
				}
				catch(Exception ex)
				{
					MessageBox.Show("Server sau pagina indisponibila\n  Eroare:\r\n\r\n"+ex.ToString());
				}
			}
		}
		/// <summary>
		/// type is 1 from the Refresh button and 0 from the timer; only a positive type shows error
		/// or "no new message" boxes.
		/// </summary>
		private void refre(int type)
		{
			string ultimus = "";
			string des = discutie.Text;
			// Walks discutie backwards one bracketed header at a time, dropping own "[Eu..."
			// lines, until a received header is found or too little text is left.
			while(des.Length>19 && ultimus.Length<10)
			{
				string data=des.Substring(des.LastIndexOf("["),des.LastIndexOf("]")-des.LastIndexOf("["));
				// When the last '[' is at position 0 nothing precedes it, so des becomes empty and
				// the loop ends; otherwise the text is cut one character before that '['.
				if (data.Substring(1,2)=="Eu")
					if (des.LastIndexOf("[")>0)
						des = des.Substring(0,des.LastIndexOf("[")-1);
					else
						des="";
				else
				{
					// The 19 characters before ']' are the timestamp written in the yyyy-MM-dd
					// HH:mm:ss form.
					ultimus = data.Substring(data.Length-19);
					break;
				}
			}
			// With no received line yet, ora is left out and the server picks which lines to
			// return.
			string ret=parinte.getPage("http://"+server+"/gps/"+"readdisp.php","idd="+this.iddisp+(ultimus.Length>0?"&ora="+ultimus:""));
			ret = ret.Substring(ret.IndexOf("<body>")+6);
			if(ret.IndexOf("Eroare")>=0)
			{
				if (type>0)
					MessageBox.Show(ret.Replace("</body></html>",""));
			}
			else
			{
				// Server lines are separated by <br>; after the split, the piece after the last
				// separator is skipped by both loops below.
				ret=ret.Substring(0,ret.IndexOf("</body>")).Replace("<br>","\n");
				if (ret.Length<1)
				{
					if (type>0)
						MessageBox.Show("Nici un mesaj nou");
				}
				else
				{
					string[] Linii=ret.Split('\n');
					// In-place exchange sort by timestamp: after a swap the index steps back
					// (never below 1) to recheck the earlier pair. E.g. times t2,t1,t3 swap to
					// t1,t2, recheck at 1, then advance to the end.
					for (int i=1;i<Linii.Length-1; )
					{
						string a=Linii[i-1].Substring(1,Linii[i-1].LastIndexOf("]")-1);
						string b=Linii[i].Substring(1,Linii[i].LastIndexOf("]")-1);
						a=a.Substring(a.Length-19);
						b=b.Substring(b.Length-19);
						if (StringMySQLToDate(a)>StringMySQLToDate(b))
						{
							string c=Linii[i-1];
							Linii[i-1]=Linii[i];
							Linii[i]=c;
							i=Math.Max(1,i-1);
						}
						else
							i++;
					}
					for (int i=0;i<Linii.Length-1; i++)
					{
						// A line is a form when the text 3 characters after its last ']' (past "]:
						// ") starts with "frm("; the length test ensures at least one character
						// follows it.
						if (Linii[i].Length>Linii[i].LastIndexOf("]")+7 && Linii[i].Substring(Linii[i].LastIndexOf("]")+3).IndexOf("frm(")==0)
						{
							// Sender name is the text between the leading '[' and the first '<'.
							string dispe=Linii[i].Substring(1,Linii[i].IndexOf("<")-1);
							string dat=Linii[i].Substring(1,Linii[i].LastIndexOf("]")-1);
							dat = dat.Substring(dat.Length-19);
							// The payload runs from "frm(" to the last ')' and is ';'-separated;
							// field 0 is the stage, field 1 is what the chat shows.
							string frm=Linii[i].Substring(Linii[i].IndexOf("frm(")+4);
							frm=frm.Substring(0,frm.LastIndexOf(")"));
							string[] det = frm.Split(';');
							this.discutie.AppendText(Linii[i].Substring(0,Linii[i].LastIndexOf("]")+3)+"Formular: "+det[1]+"\r\n");
							// A row is added only for the first lstdisp entry whose name matches
							// the sender; with no match the form shows only as a chat line.
							for (int o=0; o<this.lstdisp.Items.Count; o++)
								if (this.lstdisp.Items[o].SubItems[0].Text==dispe)
								{
									this.lstformulare.Items.Add(new ListViewItem(new string[7]{this.lstdisp.Items[o].SubItems[2].Text,this.iddisp,this.lstdisp.Items[o].SubItems[0].Text,this.dispec,dat,frm,det[0]}));
									break;
								}
						}
						else
							this.discutie.AppendText(Linii[i]+"\r\n");
					}
				}
			}
		}
		private void xpButton4_Click(object sender, System.EventArgs e)
		{
			refre(1);
		}
		public void DisplayTimeEvent(object source, ElapsedEventArgs e)
		{
			refre(0);
		}

		private void mesaj_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Brackets, parentheses and semicolons frame chat lines and form fields and line breaks
			// would split messages, so they are replaced as the user types, and so are "&" and
			// quotes.
			int pozitie=mesaj.SelectionStart;
			string scris=mesaj.Text;
			// Removing a character shortens the text, so the caret goes to the end in that case.
			mesaj.Text=mesaj.Text.Replace(")","}").Replace("(","{").Replace("[","{").Replace("]","}").Replace(";",",").Replace("&","and").Replace("\"","`").Replace("'","`").Replace("\r","").Replace("\n","");
			// Setting Text moves the caret, so it is put back where it was, or at the end when the
			// text changed.
			mesaj.SelectionStart = (mesaj.Text==scris ? pozitie : mesaj.Text.Length);
		}

		private void sendf_Click(object sender, System.EventArgs e)
		{
			Formular form = new Formular(this);
			form.cbxdisp.Items.Add(this.dispec);
			// The own name comes first, followed by every listed dispatcher in list order.
			for (int i=0; i<this.lstdisp.Items.Count; i++)
				form.cbxdisp.Items.Add(lstdisp.Items[i].SubItems[0].Text);
			form.cbxdisp.Text=dispec;
			form.groupBox1.Text=user+"/"+dispec;
			form.ShowDialog();

		}

		private void lstformulare_DoubleClick(object sender, System.EventArgs e)
		{
			if (this.lstformulare.SelectedItems.Count==1)
			{
				// det needs at least 18 fields, since indices 1 to 17 are read; fewer fields throw
				// IndexOutOfRangeException.
				string[] det=this.lstformulare.SelectedItems[0].SubItems[5].Text.Split(';');
				// The Etapa column decides the mode; stage values other than "0" and "1" open
				// nothing.
				switch(this.lstformulare.SelectedItems[0].SubItems[6].Text)
				{
					case "0":
								{
									// The original sender reopens the form with everything
									// editable.
									if (parinte.iddisp==this.lstformulare.SelectedItems[0].SubItems[0].Text)
									{//mod editare;
										Formular form = new Formular(this);
										form.cbxdisp.Items.Add(this.dispec);
										for (int i=0; i<this.lstdisp.Items.Count; i++)
											form.cbxdisp.Items.Add(lstdisp.Items[i].SubItems[0].Text);
										form.cbxdisp.Text=dispec;
										form.groupBox1.Text=lstformulare.SelectedItems[0].SubItems[2].Text;
										form.nr_fisa.Text=det[1];
										form.data1.Value=parinte.StringMySQLToDate(det[2]);
										form.primeste.Text=det[3];
										form.facutade.Text=det[4];
										form.strada.Text=det[5];
										form.nr.Text=det[6];
										form.bl.Text=det[7];
										form.sc.Text=det[8];
										form.etj.Text=det[9];
										form.apt.Text=det[10];
										form.sector.Text=det[11];
										form.telefon.Text=det[12];
										form.problema.Text=det[13];
										form.masuri.Text=det[14];
										form.cui.Text=det[15];
										form.data2.Value=parinte.StringMySQLToDate(det[16]);
										form.modrezolvare.Text=det[17];
										form.ShowDialog();
								
									}
									else
									{//mod replay
										// Another dispatcher gets the form with sender data and
										// recipient choice locked, answering to the Receiver shown
										// in column 3.
										Formular form = new Formular(this);
										form.cbxdisp.Items.Add(this.dispec);
										for (int i=0; i<this.lstdisp.Items.Count; i++)
											form.cbxdisp.Items.Add(lstdisp.Items[i].SubItems[0].Text);
										form.cbxdisp.Text=this.lstformulare.SelectedItems[0].SubItems[3].Text;
										form.groupBox1.Text=lstformulare.SelectedItems[0].SubItems[2].Text;
										form.groupBox2.Text=lstformulare.SelectedItems[0].SubItems[3].Text;
										form.nr_fisa.Text=det[1];
										form.data1.Value=parinte.StringMySQLToDate(det[2]);
										form.primeste.Text=det[3];
										form.facutade.Text=det[4];
										form.strada.Text=det[5];
										form.nr.Text=det[6];
										form.bl.Text=det[7];
										form.sc.Text=det[8];
										form.etj.Text=det[9];
										form.apt.Text=det[10];
										form.sector.Text=det[11];
										form.telefon.Text=det[12];
										form.problema.Text=det[13];
										form.masuri.Text=det[14];
										form.cui.Text=det[15];
										form.data2.Value=parinte.StringMySQLToDate(det[16]);
										form.modrezolvare.Text=det[17];
										form.groupBox1.Enabled=false;
										form.sendto.Enabled=false;
										form.cbxdisp.Enabled=false;
										form.cancel_to.Enabled=false;
										form.ShowDialog();
									}
									break;
								}
					case "1":
								{//mod cit replay
										// Stage "1" is view-only: besides the reply-mode locks,
										// groupBox2 and the replay button are disabled.
										Formular form = new Formular(this);
										form.cbxdisp.Items.Add(this.dispec);
										for (int i=0; i<this.lstdisp.Items.Count; i++)
											form.cbxdisp.Items.Add(lstdisp.Items[i].SubItems[0].Text);
										form.cbxdisp.Text=this.lstformulare.SelectedItems[0].SubItems[3].Text;
										form.groupBox1.Text=lstformulare.SelectedItems[0].SubItems[2].Text;
										form.groupBox2.Text=lstformulare.SelectedItems[0].SubItems[3].Text;
										form.nr_fisa.Text=det[1];
										form.data1.Value=parinte.StringMySQLToDate(det[2]);
										form.primeste.Text=det[3];
										form.facutade.Text=det[4];
										form.strada.Text=det[5];
										form.nr.Text=det[6];
										form.bl.Text=det[7];
										form.sc.Text=det[8];
										form.etj.Text=det[9];
										form.apt.Text=det[10];
										form.sector.Text=det[11];
										form.telefon.Text=det[12];
										form.problema.Text=det[13];
										form.masuri.Text=det[14];
										form.cui.Text=det[15];
										form.data2.Value=parinte.StringMySQLToDate(det[16]);
										form.modrezolvare.Text=det[17];
										form.groupBox1.Enabled=false;
										form.sendto.Enabled=false;
										form.cbxdisp.Enabled=false;
										form.cancel_to.Enabled=false;
										form.groupBox2.Enabled=false;
										form.replay.Enabled=false;
										form.ShowDialog();
								}
						break;
				}
			}
			else
				MessageBox.Show("Nu ati ales nici un formular spre a fi vizualizat");
		}

	}
}
