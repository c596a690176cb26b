/*
 * Shows one vehicle command as a strip holding a read-only name, a read-only phone number, a GO
 * button and a HELP button, and keeps the command's parameters in a hidden label as a
 * '~'-separated string. GO reads that string and, for inbound commands, does one of two things: it
 * tells the user to dial the vehicle from their own phone, or it calls a server script over HTTP.
 * In the second case it saves the reply to a temp folder, loads it into the grandparent's shared
 * text box and shows the text between <body> and </body>. For the listen command it first tries a
 * GPRS request when the checked vehicle is marked "Y", and takes the GSM path only if that reply
 * lacks "go to listen". HELP shows timing guidance for the listen command only. Every request
 * reads state held by parinte.parinte: the server list and its selection, the first checked row of
 * useri, the login fields and the container text box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using Joaqs.UI;

namespace listen
{
	/// <summary>
	/// GO and HELP read denumire, telefon and detalii only when clicked, and this class sets them
	/// to nothing but empty text, so they must be filled before either button is pressed.
	/// </summary>
	public class serviciu : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Read-only name of the command; each successful server reply is shown prefixed with it
		/// and a colon.
		/// </summary>
		internal Joaqs.UI.InputTextBox denumire;
		internal Joaqs.UI.XpButton xpButton1;
		internal Joaqs.UI.XpButton xpButton2;
		/// <summary>
		/// Read-only phone number that the user is told to call from whenever the command is marked
		/// "client".
		/// </summary>
		internal Joaqs.UI.InputTextBox telefon;
		/// <summary>
		/// Hidden label used only as storage for the command fields split on '~': [0] is sent as
		/// telcom, [1] must be "IN" for GO to act, [2] is the command code sent as semnif, [4]
		/// equal to "CSD" sends tip=0 and anything else tip=1, and [5] equal to "client" in any
		/// letter case selects the manual-dial instructions; [3] is never read.
		/// </summary>
		internal System.Windows.Forms.Label detalii;
		/// <summary>
		/// Owner of this row; both click handlers reach through parinte.parinte for servere,
		/// server, useri, container, user and pass, so it must be set before any button is clicked.
		/// </summary>
		internal servicii_masina parinte=null;

		private System.ComponentModel.Container components = null;

		
		/// <summary>
		/// Builds the controls first and then stores the owner; a null owner leaves construction
		/// working but makes GO throw on its first line.
		/// </summary>
		public serviciu(servicii_masina parinte)
		{
			InitializeComponent();
            this.parinte=parinte;
		}

		/// <summary>
		/// Disposes components only when it exists; InitializeComponent never creates it, so it
		/// stays null, and the child controls are released by base.Dispose.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Lays out a 346x22 silver strip: name at x 1–161, phone at 162–242, GO at 242–294 and
		/// HELP at 293–345, with the hidden detalii label placed over the name so it holds data
		/// without ever showing.
		/// </summary>
		private void InitializeComponent()
		{
			this.denumire = new Joaqs.UI.InputTextBox();
			this.xpButton1 = new Joaqs.UI.XpButton();
			this.telefon = new Joaqs.UI.InputTextBox();
			this.xpButton2 = new Joaqs.UI.XpButton();
			this.detalii = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// denumire
			// 
			this.denumire.Location = new System.Drawing.Point(1, 1);
			this.denumire.Name = "denumire";
			this.denumire.ReadOnly = true;
			this.denumire.Size = new System.Drawing.Size(160, 20);
			this.denumire.TabIndex = 0;
			this.denumire.Text = "";
			// 
			// xpButton1
			// 
			this.xpButton1.Location = new System.Drawing.Point(242, 1);
			this.xpButton1.Name = "xpButton1";
			this.xpButton1.Size = new System.Drawing.Size(52, 20);
			this.xpButton1.TabIndex = 1;
			this.xpButton1.Text = "GO";
			this.xpButton1.Click += new System.EventHandler(this.xpButton1_Click);
			// 
			// telefon
			// 
			this.telefon.Location = new System.Drawing.Point(162, 1);
			this.telefon.Name = "telefon";
			this.telefon.ReadOnly = true;
			this.telefon.Size = new System.Drawing.Size(80, 20);
			this.telefon.TabIndex = 0;
			this.telefon.Text = "";
			// 
			// xpButton2
			// 
			this.xpButton2.Location = new System.Drawing.Point(293, 1);
			this.xpButton2.Name = "xpButton2";
			this.xpButton2.Size = new System.Drawing.Size(52, 20);
			this.xpButton2.TabIndex = 1;
			this.xpButton2.Text = "HELP";
			this.xpButton2.Click += new System.EventHandler(this.xpButton2_Click);
			// 
			// detalii
			// 
			this.detalii.Location = new System.Drawing.Point(2, 0);
			this.detalii.Name = "detalii";
			this.detalii.Size = new System.Drawing.Size(144, 18);
			this.detalii.TabIndex = 2;
			this.detalii.Visible = false;
			// 
			// serviciu
			// 
			this.BackColor = System.Drawing.Color.Silver;
			this.Controls.Add(this.xpButton1);
			this.Controls.Add(this.denumire);
			this.Controls.Add(this.telefon);
			this.Controls.Add(this.xpButton2);
			this.Controls.Add(this.detalii);
			this.Name = "serviciu";
			this.Size = new System.Drawing.Size(346, 22);
			this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Needs at least one checked row in parinte.parinte.useri and uses only the first: column
        /// 0 is sent as car, column 1 is the number the user is told to dial, and column 2 decides
        /// whether GPRS listening is tried.
        /// </summary>
        private void xpButton1_Click(object sender, System.EventArgs e)
        {
            // servere is a tab-separated address list that lines up with the entries of the server
            // selector; for example "a\tb" with SelectedIndex 1 sends requests to "b".
            string[] ips = this.parinte.parinte.servere.Split('\t');
            // For example "T~IN~3~x~CSD~client" splits into six fields: direction "IN", code "3",
            // tip 0 because field 4 is "CSD", and the manual-dial branch because field 5 is
            // "client".
            string[] detaliicomanda=this.detalii.Text.Split('~');
            bool arecurent=true;

            // Only the exact text "Y" in the third column of the checked row allows the GPRS
            // listen attempt in case "6"; any other value goes straight to the GSM path.
            if (parinte.parinte.useri.CheckedItems[0].SubItems[2].Text!="Y")
                arecurent=false;

            // Only "IN" has a branch; any other direction value makes GO do nothing.
            switch (detaliicomanda[1])
            {
                case "IN":
                    switch(detaliicomanda[2])
                    {
                        // Codes "0" to "4" share one pattern: either manual-dial instructions, or
                        // a request to the same script whose reply is shown or reported as an
                        // error. Only the message wording differs between them.
                        case "0":
                            bool merge=true;
                            // When the number belongs to the user, nothing is sent; the message
                            // tells them to call the vehicle number from telefon and hang up once
                            // the line is busy.
                            if(detaliicomanda[5].ToLower()=="client")
                            {
                                MessageBox.Show("Deoarece numarul de telefon utilizat pentru trecere in GPRS este al dumneavoastra,\r\npentru pentru a trece in GPRS trebuie sa procedati astfel:\r\n\r\n\t1. Dati telefon de pe telefonul cu numarul "+ telefon.Text+" la numarul "+parinte.parinte.useri.CheckedItems[0].SubItems[1].Text+"\r\n\t2. Dupa ce incepe sa sune ocupat inchideti. Aparatul este trecut in acest moment in GPRS.\r\n\t3. Daca vi se pare ca ceva nu este in regula dati din nou telefon");
                            }
                            else
                            {
                                WebClient wcc=new WebClient();
                                try
                                {
                                    // The query carries the vehicle, the telcom field, the code
                                    // and the CSD flag, plus ran_dom, the current millisecond
                                    // (0–999), so repeated requests rarely use the same URL; the
                                    // reply overwrites temp/pentru_protel.txt under the current
                                    // directory.
                                    wcc.DownloadFile("http://"+ips[this.parinte.parinte.server.SelectedIndex]+"/gps/pentru_protel.php?car="+parinte.parinte.useri.CheckedItems[0].SubItems[0].Text+"&telcom="+detaliicomanda[0]+"&semnif="+detaliicomanda[2]+"&tip="+((detaliicomanda[4]=="CSD")?"0":"1")+"&ran_dom="+DateTime.Now.Millisecond.ToString(),System.IO.Directory.GetCurrentDirectory()+System.IO.Path.DirectorySeparatorChar+"temp"+System.IO.Path.DirectorySeparatorChar+"pentru_protel.txt");
                                }
                                catch (Exception ea)
                                {
                                    // Any download failure is shown with the full exception text,
                                    // and merge is cleared so the reply file is not read.
                                    System.Windows.Forms.MessageBox.Show("Server sau pagina indisponibila\r\n  Eroare:\r\n\r\n"+ea.ToString()+"\r\n\r\nIncercati din nou peste un minut");
                                    merge=false;
                                }
                                if(merge)
                                {
                                    // The grandparent's text box serves as a scratch buffer: it is
                                    // cleared and then filled from the saved reply so its Text can
                                    // be searched.
                                    this.parinte.parinte.container.Text="";
                                    this.parinte.parinte.container.LoadFile(System.IO.Directory.GetCurrentDirectory()+System.IO.Path.DirectorySeparatorChar+"temp"+System.IO.Path.DirectorySeparatorChar+"pentru_protel.txt" ,RichTextBoxStreamType.PlainText);
                                    // Adding 6 skips the length of "<body>", so aiahtml starts
                                    // right after that tag and still includes the closing tags.
                                    string aiahtml=this.parinte.parinte.container.Text.Substring(this.parinte.parinte.container.Text.IndexOf("<body>")+6);
                                    // "ERROR" anywhere after <body> counts as a failure; the
                                    // message shows the text with "</body></html>" removed and
                                    // asks the user to retry in a minute.
                                    if(aiahtml.IndexOf("ERROR")>=0)
                                    {
                                        MessageBox.Show(aiahtml.Replace("</body></html>","")+"\r\n\r\nIncercati din nou peste un minut");
                                        merge=false;
                                    }
                                    else
                                    {
                                        // Example: for "<html><body>OK;sent<br>done</body></html>"
                                        // the text before </body> is "OK;sent<br>done", which
                                        // becomes "OK\nsent<br>done" and is shown as "name: OK",
                                        // "sent", "done" on three lines.
                                        aiahtml=aiahtml.Substring(0,aiahtml.IndexOf("</body>")).Replace(";","\n");
                                        MessageBox.Show(this.denumire.Text+": "+aiahtml.Replace("<br>","\r\n"));
                                    }
                                    
                                }
                            }
                            break;
                        // Same flow as code "0" with GSM wording; merge is the variable declared
                        // in case "0", since all switch sections share one scope, and it is
                        // assigned here before use.
                        case "1":
                            merge=true;
                            if(detaliicomanda[5].ToLower()=="client")
                            {
                                MessageBox.Show("Deoarece numarul de telefon utilizat pentru trecere in GSM este al dumneavoastra,\r\npentru pentru a trece in GSM trebuie sa procedati astfel:\r\n\r\n\t1. Dati telefon de pe telefonul cu numarul "+ telefon.Text+" la numarul "+parinte.parinte.useri.CheckedItems[0].SubItems[1].Text+"\r\n\t2. Dupa ce incepe sa sune ocupat inchideti. Aparatul este in acest moment doar in GSM.\r\n\t3. Daca vi se pare ca ceva nu este in regula dati din nou telefon");
                            }
                            else
                            {
                                WebClient wcc=new WebClient();
                                try
                                {
                                    wcc.DownloadFile("http://"+ips[this.parinte.parinte.server.SelectedIndex]+"/gps/pentru_protel.php?car="+parinte.parinte.useri.CheckedItems[0].SubItems[0].Text+"&telcom="+detaliicomanda[0]+"&semnif="+detaliicomanda[2]+"&tip="+((detaliicomanda[4]=="CSD")?"0":"1")+"&ran_dom="+DateTime.Now.Millisecond.ToString(),System.IO.Directory.GetCurrentDirectory()+System.IO.Path.DirectorySeparatorChar+"temp"+System.IO.Path.DirectorySeparatorChar+"pentru_protel.txt");
                                }
                                catch (Exception ea)
                                {
                                    System.Windows.Forms.MessageBox.Show("Server sau pagina indisponibila\r\n  Eroare:\r\n\r\n"+ea.ToString()+"\r\n\r\nIncercati din nou peste un minut");
                                    merge=false;
                                }
                                if(merge)
                                {
                                    this.parinte.parinte.container.Text="";
                                    this.parinte.parinte.container.LoadFile(System.IO.Directory.GetCurrentDirectory()+System.IO.Path.DirectorySeparatorChar+"temp"+System.IO.Path.DirectorySeparatorChar+"pentru_protel.txt" ,RichTextBoxStreamType.PlainText);
                                    string aiahtml= this.parinte.parinte.container.Text.Substring(this.parinte.parinte.container.Text.IndexOf("<body>")+6);
                                    if(aiahtml.IndexOf("ERROR")>=0)
                                    {
                                        MessageBox.Show(aiahtml.Replace("</body></html>","")+"\r\n\r\nIncercati din nou peste un minut");
                                        merge=false;
                                    }
                                    else
                                    {
                                        aiahtml=aiahtml.Substring(0,aiahtml.IndexOf("</body>")).Replace(";","\n");
                                        MessageBox.Show(this.denumire.Text+": "+aiahtml.Replace("<br>","\r\n"));
                                    }
                                    
                                }
                            }
                            break;
                        // Same flow with GSM+GPS wording; here merge is set only in the server
                        // branch, the only place it is read.
                        case "2":
                            if(detaliicomanda[5].ToLower()=="client")
                            {
                                MessageBox.Show("Deoarece numarul de telefon utilizat pentru trecere in GSM+GPS este al dumneavoastra,\r\npentru pentru a trece in GSM+GPS trebuie sa procedati astfel:\r\n\r\n\t1. Dati telefon de pe telefonul cu numarul "+ telefon.Text+" la numarul "+parinte.parinte.useri.CheckedItems[0].SubItems[1].Text+"\r\n\t2. Dupa ce incepe sa sune ocupat inchideti. Aparatul este in acest moment doar in GSM+GPS.\r\n\t3. Daca vi se pare ca ceva nu este in regula dati din nou telefon");
                            }
                            else
                            {
                                merge=true;
                                WebClient wcc=new WebClient();
                                try
                                {
                                    wcc.DownloadFile("http://"+ips[this.parinte.parinte.server.SelectedIndex]+"/gps/pentru_protel.php?car="+parinte.parinte.useri.CheckedItems[0].SubItems[0].Text+"&telcom="+detaliicomanda[0]+"&semnif="+detaliicomanda[2]+"&tip="+((detaliicomanda[4]=="CSD")?"0":"1")+"&ran_dom="+DateTime.Now.Millisecond.ToString(),System.IO.Directory.GetCurrentDirectory()+System.IO.Path.DirectorySeparatorChar+"temp"+System.IO.Path.DirectorySeparatorChar+"pentru_protel.txt");
                                }
                                catch (Exception ea)
                                {
                                    System.Windows.Forms.MessageBox.Show("Server sau pagina indisponibila\r\n  Eroare:\r\n\r\n"+ea.ToString()+"\r\n\r\nIncercati din nou peste un minut");
                                    merge=false;
                                }
                                if(merge)
                                {
                                    this.parinte.parinte.container.Text="";
                                    this.parinte.parinte.container.LoadFile(System.IO.Directory.GetCurrentDirectory()+System.IO.Path.DirectorySeparatorChar+"temp"+System.IO.Path.DirectorySeparatorChar+"pentru_protel.txt" ,RichTextBoxStreamType.PlainText);
                                    string aiahtml= this.parinte.parinte.container.Text.Substring(this.parinte.parinte.container.Text.IndexOf("<body>")+6);
                                    if(aiahtml.IndexOf("ERROR")>=0)
                                    {
                                        MessageBox.Show(aiahtml.Replace("</body></html>","")+"\r\n\r\nIncercati din nou peste un minut");
                                        merge=false;
                                    }
                                    else
                                    {
                                        aiahtml=aiahtml.Substring(0,aiahtml.IndexOf("</body>")).Replace(";","\n");
                                        MessageBox.Show(this.denumire.Text+": "+aiahtml.Replace("<br>","\r\n"));
                                    }
                                }
                            }
                            break;
                        // Same flow with engine-blocking wording.
                        case "3":
                            if(detaliicomanda[5].ToLower()=="client")
                            {
                                MessageBox.Show("Deoarece numarul de telefon utilizat pentru blocare motor este al dumneavoastra,\r\npentru pentru a bloca motorul trebuie sa procedati astfel:\r\n\r\n\t1. Dati telefon de pe telefonul cu numarul "+ telefon.Text+" la numarul "+parinte.parinte.useri.CheckedItems[0].SubItems[1].Text+"\r\n\t2. Dupa ce incepe sa sune ocupat inchideti. Motorul este in acest moment blocat.\r\n\t3. Daca vi se pare ca ceva nu este in regula dati din nou telefon");
                            }
                            else
                            {
                                merge=true;
                                WebClient wcc=new WebClient();
                                try
                                {
                                    wcc.DownloadFile("http://"+ips[this.parinte.parinte.server.SelectedIndex]+"/gps/pentru_protel.php?car="+parinte.parinte.useri.CheckedItems[0].SubItems[0].Text+"&telcom="+detaliicomanda[0]+"&semnif="+detaliicomanda[2]+"&tip="+((detaliicomanda[4]=="CSD")?"0":"1")+"&ran_dom="+DateTime.Now.Millisecond.ToString(),System.IO.Directory.GetCurrentDirectory()+System.IO.Path.DirectorySeparatorChar+"temp"+System.IO.Path.DirectorySeparatorChar+"pentru_protel.txt");
                                }
                                catch (Exception ea)
                                {
                                    System.Windows.Forms.MessageBox.Show("Server sau pagina indisponibila\r\n  Eroare:\r\n\r\n"+ea.ToString()+"\r\n\r\nIncercati din nou peste un minut");
                                    merge=false;
                                }
                                if(merge)
                                {
                                    this.parinte.parinte.container.Text="";
                                    this.parinte.parinte.container.LoadFile(System.IO.Directory.GetCurrentDirectory()+System.IO.Path.DirectorySeparatorChar+"temp"+System.IO.Path.DirectorySeparatorChar+"pentru_protel.txt" ,RichTextBoxStreamType.PlainText);
                                    string aiahtml= this.parinte.parinte.container.Text.Substring(this.parinte.parinte.container.Text.IndexOf("<body>")+6);
                                    if(aiahtml.IndexOf("ERROR")>=0)
                                    {
                                        MessageBox.Show(aiahtml.Replace("</body></html>","")+"\r\n\r\nIncercati din nou peste un minut");
                                        merge=false;
                                    }
                                    else
                                    {
                                        aiahtml=aiahtml.Substring(0,aiahtml.IndexOf("</body>")).Replace(";","\n");
                                        MessageBox.Show(this.denumire.Text+": "+aiahtml.Replace("<br>","\r\n"));
                                    }
                                }
                            }
                            break;
                        // Same flow with engine-unblocking wording.
                        case "4":
                            if(detaliicomanda[5].ToLower()=="client")
                            {
                                MessageBox.Show("Deoarece numarul de telefon utilizat pentru deblocare motor este al dumneavoastra,\r\npentru pentru a debloca motorul trebuie sa procedati astfel:\r\n\r\n\t1. Dati telefon de pe telefonul cu numarul "+ telefon.Text+" la numarul "+parinte.parinte.useri.CheckedItems[0].SubItems[1].Text+"\r\n\t2. Dupa ce incepe sa sune ocupat inchideti. Motorul este in acest moment deblocat.\r\n\t3. Daca vi se pare ca ceva nu este in regula dati din nou telefon");
                            }
                            else
                            {
                                merge=true;
                                WebClient wcc=new WebClient();
                                try
                                {
                                    wcc.DownloadFile("http://"+ips[this.parinte.parinte.server.SelectedIndex]+"/gps/pentru_protel.php?car="+parinte.parinte.useri.CheckedItems[0].SubItems[0].Text+"&telcom="+detaliicomanda[0]+"&semnif="+detaliicomanda[2]+"&tip="+((detaliicomanda[4]=="CSD")?"0":"1")+"&ran_dom="+DateTime.Now.Millisecond.ToString(),System.IO.Directory.GetCurrentDirectory()+System.IO.Path.DirectorySeparatorChar+"temp"+System.IO.Path.DirectorySeparatorChar+"pentru_protel.txt");
                                }
                                catch (Exception ea)
                                {
                                    System.Windows.Forms.MessageBox.Show("Server sau pagina indisponibila\r\n  Eroare:\r\n\r\n"+ea.ToString()+"\r\n\r\nIncercati din nou peste un minut");
                                    merge=false;
                                }
                                if(merge)
                                {
                                    this.parinte.parinte.container.Text="";
                                    this.parinte.parinte.container.LoadFile(System.IO.Directory.GetCurrentDirectory()+System.IO.Path.DirectorySeparatorChar+"temp"+System.IO.Path.DirectorySeparatorChar+"pentru_protel.txt" ,RichTextBoxStreamType.PlainText);
                                    string aiahtml= this.parinte.parinte.container.Text.Substring(this.parinte.parinte.container.Text.IndexOf("<body>")+6);
                                    if(aiahtml.IndexOf("ERROR")>=0)
                                    {
                                        MessageBox.Show(aiahtml.Replace("</body></html>","")+"\r\n\r\nIncercati din nou peste un minut");
                                        merge=false;
                                    }
                                    else
                                    {
                                        aiahtml=aiahtml.Substring(0,aiahtml.IndexOf("</body>")).Replace(";","\n");
                                        MessageBox.Show(this.denumire.Text+": "+aiahtml.Replace("<br>","\r\n"));
                                    }
                                    
                                }
                            }
                            break;
                        // Code "5" has no action on GO.
                        case "5":
                            break;
                        // Listening tries GPRS first through listen.php and falls back to the GSM
                        // command only while merge stays true; merge becomes false only when the
                        // GPRS reply contains "go to listen".
                        case "6": 
                            merge=true;
                            if(arecurent)
                            {
                            // merge2 tracks only the GPRS attempt, so its failure never blocks the
                            // GSM fallback that follows.
                            bool merge2=true;

                            WebClient wc=new WebClient();
                            try
                            {
                            // This request sends the vehicle and the login fields with URI
                            // escaping, plus the same ran_dom value, and writes to its own
                            // temp/listen.txt so it never overwrites the GSM reply file.
                            wc.DownloadFile("http://"+ips[this.parinte.parinte.server.SelectedIndex]+"/gps/listen.php?car="+parinte.parinte.useri.CheckedItems[0].SubItems[0].Text+"&user="+Uri.EscapeDataString(parinte.parinte.user.Text)+"&pass="+Uri.EscapeDataString(parinte.parinte.pass.Text)+"&ran_dom="+DateTime.Now.Millisecond.ToString(),System.IO.Directory.GetCurrentDirectory()+System.IO.Path.DirectorySeparatorChar+"temp"+System.IO.Path.DirectorySeparatorChar+"listen.txt");
                            }
                            catch (Exception ea)
                            {
                            // A failed GPRS download only reports the error; merge stays true, so
                            // the GSM activation below still runs.
                            System.Windows.Forms.MessageBox.Show("Server sau pagina indisponibila\r\n  Eroare:\r\n\r\n"+ea.ToString()+"\r\n\r\nVa fi incercata in continuare activarea prin GSM");
                            merge2=false;
                            }
                             if(merge2)
                             {
                              this.parinte.parinte.container.Text="";
                              this.parinte.parinte.container.LoadFile(System.IO.Directory.GetCurrentDirectory()+System.IO.Path.DirectorySeparatorChar+"temp"+System.IO.Path.DirectorySeparatorChar+"listen.txt" ,RichTextBoxStreamType.PlainText);
                              string aiahtml= this.parinte.parinte.container.Text.Substring(this.parinte.parinte.container.Text.IndexOf("<body>")+6);
                              // An "ERROR" reply likewise leaves merge true and moves on to GSM.
                              if(aiahtml.IndexOf("ERROR")>=0)
                              {
                               MessageBox.Show(aiahtml.Replace("</body></html>","")+"\r\n\r\nVa fi incercata in continuare activarea prin GSM");
                               merge2=false;
                              }
                              else
                              {
                                // When "</body>" is missing, IndexOf returns -1 and Substring
                                // throws; the catch below treats that the same as a vehicle that
                                // is not online.
                                try
                                {
                               aiahtml=aiahtml.Substring(0,aiahtml.IndexOf("</body>")).Replace(";","\n");
                                // "go to listen" in the reply means the GPRS activation took
                                // effect; the reply is shown and merge is cleared so no GSM
                                // command follows.
                                if( aiahtml.IndexOf("go to listen")>=0)
                               {
                                    MessageBox.Show(aiahtml.Replace("<br>","\r\n"));
                                    merge=false;
                                }
                                else
                                {
                                 // Any other reply means the vehicle is not reachable over GPRS;
                                 // merge stays true and GSM is tried next.
                                 MessageBox.Show("Masina nu e online pe GPRS.\r\nVa fi incercata in continuare activarea prin GSM");
                                    merge2=false;
                                }
                                }
                                catch
                                    {
                                        MessageBox.Show("Masina nu e online pe GPRS.\r\nVa fi incercata in continuare activarea prin GSM");
                                    merge2=false;
                                    }



                                }
                             }
                             }
                            // This brace-less if guards the whole client/server if-else below, so
                            // the GSM step runs only while merge is still true.
                            if(merge) 
                            if(detaliicomanda[5].ToLower()=="client")
                            {
                                // The manual GSM listen procedure takes two calls: call once and
                                // hang up when the line is busy, then call the vehicle number
                                // again after about 10–15 seconds.
                                MessageBox.Show("Deoarece aparatul nu poate fi activat prin GPRS si deoarece numarul de telefon utilizat pentru trecerea in ascultare prin GSM este al dumneavoastra,\r\npentru trecre in ascultare trebuie sa procedati astfel:\r\n\r\n\t1. Dati telefon de pe telefonul cu numarul "+ telefon.Text+" la numarul "+parinte.parinte.useri.CheckedItems[0].SubItems[1].Text+"\r\n\t2. Dupa ce incepe sa sune ocupat inchideti si sunati din nou dupa circa 10-15 secunde la "+parinte.parinte.useri.CheckedItems[0].SubItems[1].Text+", moment in care telefonul de pe masina va trece automat in ascultare\r\n\t3. Daca vi se pare ca ceva nu este in regula reluati procedura de trecere in ascultare dupa un minut");
                            }
                            else
                            {
                                // merge3 is a separate flag so the outcome of the GSM request
                                // cannot change merge, which recorded the GPRS result.
                                bool merge3=true;
                                WebClient wcc=new WebClient();
                                try
                                {
                                    // This is the same pentru_protel.php request and temp file as
                                    // codes "0" to "4", sent with semnif "6".
                                    wcc.DownloadFile("http://"+ips[this.parinte.parinte.server.SelectedIndex]+"/gps/pentru_protel.php?car="+parinte.parinte.useri.CheckedItems[0].SubItems[0].Text+"&telcom="+detaliicomanda[0]+"&semnif="+detaliicomanda[2]+"&tip="+((detaliicomanda[4]=="CSD")?"0":"1")+"&ran_dom="+DateTime.Now.Millisecond.ToString(),System.IO.Directory.GetCurrentDirectory()+System.IO.Path.DirectorySeparatorChar+"temp"+System.IO.Path.DirectorySeparatorChar+"pentru_protel.txt");
                                }
                                catch (Exception ea)
                                {
                                    System.Windows.Forms.MessageBox.Show("Server sau pagina indisponibila\r\n  Eroare:\r\n\r\n"+ea.ToString()+"\r\n\r\nIncercati din nou peste un minut");
                                    merge3=false;
                                }
                                if(merge3)
                                {
                                    this.parinte.parinte.container.Text="";
                                    this.parinte.parinte.container.LoadFile(System.IO.Directory.GetCurrentDirectory()+System.IO.Path.DirectorySeparatorChar+"temp"+System.IO.Path.DirectorySeparatorChar+"pentru_protel.txt" ,RichTextBoxStreamType.PlainText);
                                    string aiahtml= this.parinte.parinte.container.Text.Substring(this.parinte.parinte.container.Text.IndexOf("<body>")+6);
                                    if(aiahtml.IndexOf("ERROR")>=0)
                                    {
                                        MessageBox.Show(aiahtml.Replace("</body></html>","")+"\r\n\r\nIncercati din nou peste un minut");
                                        merge3=false;
                                    }
                                    else
                                    {
                                        aiahtml=aiahtml.Substring(0,aiahtml.IndexOf("</body>")).Replace(";","\n");
                                        MessageBox.Show(this.denumire.Text+": "+aiahtml.Replace("<br>","\r\n"));
                                    }
                                    
                                }
                            }
                            break;
                    }
                    // Ends the "IN" branch; the empty default means other direction values are
                    // silently ignored.
                    break;
            }
        }

        /// <summary>
        /// HELP reads only field [2] and ignores the direction, so the detalii text needs at least
        /// three '~'-separated fields.
        /// </summary>
        private void xpButton2_Click(object sender, System.EventArgs e)
        {
            string[] detaliicomanda=this.detalii.Text.Split('~');

            
            // Codes "0" to "5" have no help text, and any other code falls through without a
            // message.
            switch (detaliicomanda[2])
            {
                case "0":
                        break;
                case "1":
                        break;
                    case "2":
                        break;
                    case "3":
                        break;
                    case "4":
                        break;
                    case "5":
                        break;
                    case "6":
                        // The message says the listening mode is ready from 15 seconds up to 2
                        // minutes after the command; a call placed in that window can last as long
                        // as the user keeps the line open, and if no call comes the vehicle
                        // returns to normal mode and the steps must be repeated.
                        System.Windows.Forms.MessageBox.Show("Regimul de ascultare este valabil dupa 15 secunde si pana la 2 minute de la darea acestei comenzi. Daca nu ati telefonat in acest interval masina trece automat inapoi la regimul normal de lucru si trebuie sa reluati procedeul. Daca ati initiat ascultarea timpul de ascultare este nelimitat (pana inchideti telefonul).");
                        break;
            }
        

        }


    }
}
