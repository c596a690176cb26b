/*
 * Runs a small Windows Forms program that logs into a MySQL database using the server, database,
 * user and password typed in. It then copies seven tab-separated report files from conflicte/temp
 * under the current directory into seven tables of that database. The Upload click handler drives
 * everything: it checks that all four boxes are filled, calls Autentificare to open the shared
 * conexiune field and starts a transaction. For each report it reads every line, splits it on tabs
 * and runs one escaped INSERT per line. A missing report shows a message, closes the connection
 * and stops before COMMIT; after all seven succeed it commits and sets facut so later clicks do
 * nothing, while pas counts failed logins and ends the program on the third.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MySQLDriverCS;
using System.IO;
using Joaqs.UI;

namespace load
{
	/// <summary>
	/// Login and upload window; it is also the program's entry type, since Main lives here and runs
	/// an instance of it.
	/// </summary>
	public class FormAutentificare : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBoxAutentificare;
		private System.Windows.Forms.TextBox textBoxCont;
		private System.Windows.Forms.TextBox textBoxParola;
		private System.Windows.Forms.Label labelCont;
		private System.Windows.Forms.Label labelParola;
		private XpButton buttonConectare;
		private XpButton buttonIesire;
		
		/// <summary>
		/// Counts failed logins and is raised in the Upload handler, which exits when a failure
		/// finds it already above 1, so the third wrong login ends the run (0 -&gt; 1, 1 -&gt; 2,
		/// then 2 &gt; 1 exits).
		/// </summary>
		private int		pas;
		/// <summary>
		/// Connection opened by Autentificare and reused by every INSERT, START TRANSACTION and
		/// COMMIT in the Upload handler; each successful login replaces it with a new connection
		/// object.
		/// </summary>
		internal MySQLConnection		conexiune;
		private System.Windows.Forms.Label labelServer;
		private System.Windows.Forms.TextBox textBoxServer;
		private System.Windows.Forms.Label labelBaza;
		private System.Windows.Forms.TextBox textBoxBaza;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Set to true only after COMMIT has run, so a run stopped by a missing report leaves it
		/// false and the user can press Upload again.
		/// </summary>
		private bool facut = false;		//  variable thats decide t make one time.
		
		/// <summary>
		/// Designer container for components; Dispose releases it when the form is disposed with
		/// disposing true.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormAutentificare()
		{
			InitializeComponent();
			// Together with facut's initializer, this is the state the Upload handler starts from.
			pas = 0;
		}

		/// <summary>
		/// Frees designer components only on an explicit dispose (disposing true), then lets the
		/// base Form release its own resources.
		/// </summary>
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
		/// The server, database, user and password boxes sit in the Login group and the password
		/// box masks input with '*'. Enter triggers Upload through AcceptButton and Esc triggers
		/// Exit through CancelButton. With ControlBox false the window shows no close box, which
		/// leaves Exit as the on-screen way out.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBoxAutentificare = new System.Windows.Forms.GroupBox();
			this.labelBaza = new System.Windows.Forms.Label();
			this.textBoxBaza = new System.Windows.Forms.TextBox();
			this.labelServer = new System.Windows.Forms.Label();
			this.textBoxServer = new System.Windows.Forms.TextBox();
			this.labelParola = new System.Windows.Forms.Label();
			this.labelCont = new System.Windows.Forms.Label();
			this.textBoxParola = new System.Windows.Forms.TextBox();
			this.textBoxCont = new System.Windows.Forms.TextBox();
			this.buttonConectare = new XpButton();
			this.buttonIesire = new XpButton();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBoxAutentificare.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxAutentificare
			// 
			this.groupBoxAutentificare.Controls.Add(this.labelBaza);
			this.groupBoxAutentificare.Controls.Add(this.textBoxBaza);
			this.groupBoxAutentificare.Controls.Add(this.labelServer);
			this.groupBoxAutentificare.Controls.Add(this.textBoxServer);
			this.groupBoxAutentificare.Controls.Add(this.labelParola);
			this.groupBoxAutentificare.Controls.Add(this.labelCont);
			this.groupBoxAutentificare.Controls.Add(this.textBoxParola);
			this.groupBoxAutentificare.Controls.Add(this.textBoxCont);
			this.groupBoxAutentificare.ForeColor = System.Drawing.Color.Black;
			this.groupBoxAutentificare.Location = new System.Drawing.Point(8, 8);
			this.groupBoxAutentificare.Name = "groupBoxAutentificare";
			this.groupBoxAutentificare.Size = new System.Drawing.Size(200, 128);
			this.groupBoxAutentificare.TabIndex = 0;
			this.groupBoxAutentificare.TabStop = false;
			this.groupBoxAutentificare.Text = "Login";
			// 
			// labelBaza
			// 
			this.labelBaza.ForeColor = System.Drawing.Color.Black;
			this.labelBaza.Location = new System.Drawing.Point(14, 48);
			this.labelBaza.Name = "labelBaza";
			this.labelBaza.Size = new System.Drawing.Size(56, 16);
			this.labelBaza.TabIndex = 7;
			this.labelBaza.Text = "Database";
			this.labelBaza.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxBaza
			// 
			this.textBoxBaza.BackColor = System.Drawing.Color.PapayaWhip;
			this.textBoxBaza.ForeColor = System.Drawing.Color.Black;
			this.textBoxBaza.Location = new System.Drawing.Point(78, 48);
			this.textBoxBaza.Name = "textBoxBaza";
			this.textBoxBaza.TabIndex = 4;
			this.textBoxBaza.Text = "";
			// 
			// labelServer
			// 
			this.labelServer.ForeColor = System.Drawing.Color.Black;
			this.labelServer.Location = new System.Drawing.Point(22, 24);
			this.labelServer.Name = "labelServer";
			this.labelServer.Size = new System.Drawing.Size(48, 16);
			this.labelServer.TabIndex = 5;
			this.labelServer.Text = "Server";
			this.labelServer.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxServer
			// 
			this.textBoxServer.BackColor = System.Drawing.Color.PapayaWhip;
			this.textBoxServer.ForeColor = System.Drawing.Color.Black;
			this.textBoxServer.Location = new System.Drawing.Point(78, 24);
			this.textBoxServer.Name = "textBoxServer";
			this.textBoxServer.TabIndex = 3;
			this.textBoxServer.Text = "";
			// 
			// labelParola
			// 
			this.labelParola.ForeColor = System.Drawing.Color.Black;
			this.labelParola.Location = new System.Drawing.Point(14, 96);
			this.labelParola.Name = "labelParola";
			this.labelParola.Size = new System.Drawing.Size(56, 16);
			this.labelParola.TabIndex = 3;
			this.labelParola.Text = "Password";
			this.labelParola.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelCont
			// 
			this.labelCont.ForeColor = System.Drawing.Color.Black;
			this.labelCont.Location = new System.Drawing.Point(22, 72);
			this.labelCont.Name = "labelCont";
			this.labelCont.Size = new System.Drawing.Size(48, 16);
			this.labelCont.TabIndex = 2;
			this.labelCont.Text = "User";
			this.labelCont.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxParola
			// 
			this.textBoxParola.BackColor = System.Drawing.Color.PapayaWhip;
			this.textBoxParola.ForeColor = System.Drawing.Color.Black;
			this.textBoxParola.Location = new System.Drawing.Point(78, 96);
			this.textBoxParola.Name = "textBoxParola";
			this.textBoxParola.PasswordChar = '*';
			this.textBoxParola.TabIndex = 6;
			this.textBoxParola.Text = "";
			// 
			// textBoxCont
			// 
			this.textBoxCont.BackColor = System.Drawing.Color.PapayaWhip;
			this.textBoxCont.ForeColor = System.Drawing.Color.Black;
			this.textBoxCont.Location = new System.Drawing.Point(78, 72);
			this.textBoxCont.Name = "textBoxCont";
			this.textBoxCont.TabIndex = 5;
			this.textBoxCont.Text = "";
			// 
			// buttonConectare
			// 
			this.buttonConectare.BackColor = System.Drawing.Color.LightGray;
			this.buttonConectare.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.buttonConectare.ForeColor = System.Drawing.Color.Black;
			this.buttonConectare.Location = new System.Drawing.Point(21, 176);
			this.buttonConectare.Name = "buttonConectare";
			this.buttonConectare.TabIndex = 4;
			this.buttonConectare.Text = "&Upload";
			this.buttonConectare.Click += new System.EventHandler(this.buttonConectare_Click);
			// 
			// buttonIesire
			// 
			this.buttonIesire.BackColor = System.Drawing.Color.LightGray;
			this.buttonIesire.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonIesire.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.buttonIesire.ForeColor = System.Drawing.Color.Black;
			this.buttonIesire.Location = new System.Drawing.Point(117, 176);
			this.buttonIesire.Name = "buttonIesire";
			this.buttonIesire.TabIndex = 5;
			this.buttonIesire.Text = "&Exit";
			this.buttonIesire.Click += new System.EventHandler(this.buttonIesire_Click);
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.LightGray;
			this.label1.ForeColor = System.Drawing.Color.Black;
			this.label1.Location = new System.Drawing.Point(16, 144);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(184, 32);
			this.label1.TabIndex = 6;
			this.label1.Text = "Press upload button if you want to send data in your database.";
			// 
			// FormAutentificare
			// 
			this.AcceptButton = this.buttonConectare;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.LightGray;
			this.CancelButton = this.buttonIesire;
			this.ClientSize = new System.Drawing.Size(212, 210);
			this.ControlBox = false;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonIesire);
			this.Controls.Add(this.buttonConectare);
			this.Controls.Add(this.groupBoxAutentificare);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.Name = "FormAutentificare";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Load";
			this.groupBoxAutentificare.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Single-threaded apartment, as Windows Forms requires for its UI thread.
		/// </summary>
		[STAThread]
		static void Main() 
		{	
			// Fixes the thread's culture to en-US before any form is built, so culture-dependent
			// formatting and parsing on the UI thread do not follow the machine's regional
			// settings.
			System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");
			System.Threading.Thread.CurrentThread.CurrentCulture = ci;
			// Runs the message loop until Application.Exit is called, either from the Exit button
			// or from the third failed login.
			System.Windows.Forms.Application.Run(new FormAutentificare() );
		}

		private void buttonIesire_Click(object sender, System.EventArgs e)
		{
				// Ends the message loop, which returns from Application.Run in Main and so ends
				// the program.
				Application.Exit();
			}
			
			/// <summary>
			/// Builds a MySQL connection string from the four values, opens it and keeps the
			/// connection in conexiune for the insert steps. Any exception from building or opening
			/// is reported only as false, so the caller cannot tell a bad password from an
			/// unreachable server.
			/// </summary>
			private bool Autentificare(string server, string baza, string cont, string parola)
			{
				try 
				{
					conexiune = new MySQLConnection(
						new MySQLConnectionString(server, baza, cont, parola).AsString
					);
					conexiune.Open();

					return true;
				}
				catch (Exception )
				{ 
					// The exception itself is dropped; if Open was the call that failed, conexiune
					// still holds the unopened connection from this attempt.
					return false;
				}
			}

			// escapes a value read from a report file for use inside a quoted SQL literal.
			private static string Escape(string valoare)
			{
				// Null passes through unchanged; the callers only pass pieces from String.Split,
				// which are never null.
				if( valoare == null )
					return valoare;
				// Backslashes are doubled before quotes are escaped, because escaping the quote
				// first would add a backslash that the second pass would double again. For
				// example, a'b\c becomes a\'b\\c, which stays one literal inside the surrounding
				// single quotes.
				return valoare.Replace("\\", "\\\\").Replace("'", "\\'");
			}

			
			/// <summary>
			/// Upload handler: guards against a second run with facut and against empty boxes, logs
			/// in, then fills the seven tables in a fixed order inside one transaction. Each report
			/// block repeats the same pattern: existence check, line loop, per-line INSERT, close.
			/// </summary>
			private void buttonConectare_Click(object sender, System.EventArgs e)
			{
		    // Once facut is true, every later click only shows the already-done message at the end
		    // of the method.
		    if( ! this.facut )
		      if( textBoxServer.Text.Length > 0 && textBoxBaza.Text.Length > 0 && textBoxCont.Text.Length > 0 && textBoxParola.Text.Length > 0 ) // gasire de char.
			    {

            // On a failed login, the else branch near the end counts the attempt in pas instead of
            // uploading.
            if( Autentificare(textBoxServer.Text, textBoxBaza.Text, textBoxCont.Text, textBoxParola.Text) )
		          { 
		            // The reports go in as one transaction: a missing report closes the connection, which
		            // drops the rows already inserted, so the next upload does not insert them twice.
		            new MySQLCommand("START TRANSACTION", conexiune).ExecuteNonQuery();
//	#################//					general_situation			////////////////////

		            if( File.Exists( Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + "conflicte" + System.IO.Path.DirectorySeparatorChar + "temp" + System.IO.Path.DirectorySeparatorChar + "raport_global.txt" ) )
                {
                  
                  // Paths are built from Directory.GetCurrentDirectory, so the reports are looked
                  // up under the working directory the program was started in, not necessarily
                  // beside the executable.
                  StreamReader stream_reader = 	File.OpenText( Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + "conflicte" + System.IO.Path.DirectorySeparatorChar + "temp" + System.IO.Path.DirectorySeparatorChar + "raport_global.txt" );
                  string c = null;
		              // One INSERT per line; an empty file inserts nothing for this table and the
		              // upload goes on to the next report.
		              while( ( c = stream_reader.ReadLine() ) != null )
		              { 
		                // Tabs separate fields; a line with fewer than four fields, an empty line
		                // included, makes grup[3] throw IndexOutOfRangeException, which nothing in
		                // this handler catches.
		                string[] grup = c.Split('\t');
				  							// The database name from the text box qualifies the
				  							// table and every column. The fifth field is optional:
				  							// a four-field line such as d, c, t, 5 gets '-' for
				  							// value_two.
				  							MySQLCommand comanda = new MySQLCommand(
						  						"insert into " + textBoxBaza.Text + ".general_situation (" + textBoxBaza.Text + ".general_situation.day," + textBoxBaza.Text + ".general_situation.car," + textBoxBaza.Text + ".general_situation.type," + textBoxBaza.Text + ".general_situation.value_one,"+ textBoxBaza.Text + ".general_situation.value_two) values('" + Escape(grup[0]) + "','" + Escape(grup[1]) + "','" + Escape(grup[2]) + "','" + Escape(grup[3]) + "','" + ( ( grup.Length > 4 ) ? ( Escape(grup[4]) ) : ( "-" ) ) + "')",
						  						conexiune
					  							);
				  							// Runs inside the open transaction, so the row is not
				  							// final until the COMMIT at the end of the handler.
				  							comanda.ExecuteNonQuery();
				  							comanda.Dispose();
	                }
		              // Closed before moving to the next report; on the missing-file branches no
		              // reader has been opened.
		              stream_reader.Close();
                }
		            else{
		              // Stopping here skips every later report and the COMMIT, and facut stays
		              // false, so Upload can be pressed again once the file is present.
		              MessageBox.Show("The raport_global.txt file dont exist!");
		              conexiune.Close();
		              return;
		              }
//	#################//					io_situation			////////////////////

		            if( File.Exists( Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + "conflicte" + System.IO.Path.DirectorySeparatorChar + "temp" + System.IO.Path.DirectorySeparatorChar + "raport_io.txt" ) )
                {
                  
                  StreamReader stream_reader = 	File.OpenText( Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + "conflicte" + System.IO.Path.DirectorySeparatorChar + "temp" + System.IO.Path.DirectorySeparatorChar + "raport_io.txt" );
                  string c = null;
		              while( ( c = stream_reader.ReadLine() ) != null )
		              { 
		                // io_situation needs seven fields per line, grup[0] to grup[6]; any
		                // shorter line throws at the first missing index.
		                string[] grup = c.Split('\t');
				  							// Columns day, car, time, event, type, latitude_s and
				  							// longitude_s take the seven fields in order, by
				  							// position only.
				  							MySQLCommand comanda = new MySQLCommand(
						  						"insert into " + textBoxBaza.Text + ".io_situation (" + textBoxBaza.Text + ".io_situation.day," + textBoxBaza.Text + ".io_situation.car," + textBoxBaza.Text + ".io_situation.time," + textBoxBaza.Text + ".io_situation.event," + textBoxBaza.Text + ".io_situation.type,"+ textBoxBaza.Text + ".io_situation.latitude_s,"+ textBoxBaza.Text + ".io_situation.longitude_s) values('" + Escape(grup[0]) + "','" + Escape(grup[1]) + "','" + Escape(grup[2]) + "','" + Escape(grup[3]) + "','" + Escape(grup[4]) + "','" + Escape(grup[5]) + "','" + Escape(grup[6]) + "')",
						  						conexiune
					  							);
				  							comanda.ExecuteNonQuery();
				  							comanda.Dispose();
	                }
		              stream_reader.Close();
                }
		            else{
		              // Reached only after the general_situation rows were inserted in this
		              // transaction; returning skips the remaining five reports.
		              MessageBox.Show("The raport_io.txt file dont exist!");
		              conexiune.Close();
		              return;
		              }
//	#################//					tracking_situation			////////////////////

		            if( File.Exists( Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + "conflicte" + System.IO.Path.DirectorySeparatorChar + "temp" + System.IO.Path.DirectorySeparatorChar + "raport_deplasare.txt" ) )
                {
                  
                  StreamReader stream_reader = 	File.OpenText( Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + "conflicte" + System.IO.Path.DirectorySeparatorChar + "temp" + System.IO.Path.DirectorySeparatorChar + "raport_deplasare.txt" );
                  string c = null;
		              while( ( c = stream_reader.ReadLine() ) != null )
		              {
		                // The third field, grup[2], is the row type and picks one of four layouts
		                // below. The comparisons are exact and case-sensitive, so a line with any
		                // other type is read but inserts nothing.
		                string[] grup = c.Split('\t');
                  // Indisponibil rows carry six fields; the nine distance, speed, position and
                  // waiting columns get '-', giving 6 + 9 = 15 values for the 15 listed columns.
                  if( grup[2] == "Indisponibil" )
                  {
				  							MySQLCommand comanda = new MySQLCommand(
						  						"insert into " + textBoxBaza.Text + ".tracking_situation (" 
						  						+ textBoxBaza.Text + ".tracking_situation.day,"
						  						+ textBoxBaza.Text + ".tracking_situation.car,"
						  						+ textBoxBaza.Text + ".tracking_situation.type,"
						  						+ textBoxBaza.Text + ".tracking_situation.duration_string," 
						  						+ textBoxBaza.Text + ".tracking_situation.from,"
						  						+ textBoxBaza.Text + ".tracking_situation.to,"
						  						+ textBoxBaza.Text + ".tracking_situation.distance_g,"
						  						+ textBoxBaza.Text + ".tracking_situation.distance_v,"
						  						+ textBoxBaza.Text + ".tracking_situation.v_med_m,"
						  						+ textBoxBaza.Text + ".tracking_situation.v_med_km,"
						  						+ textBoxBaza.Text + ".tracking_situation.v_max_m,"
						  						+ textBoxBaza.Text + ".tracking_situation.v_max_km,"
						  						+ textBoxBaza.Text + ".tracking_situation.latitude_s,"
						  						+ textBoxBaza.Text + ".tracking_situation.longitude_s,"
						  						+ textBoxBaza.Text + ".tracking_situation.waiting_s"
						  						+ ")" 
										
						  						+ " values('" 
						  						+ Escape(grup[0]) + "','"
						  						+ Escape(grup[1]) + "','"
						  						+ Escape(grup[2]) + "','"
						  						+ Escape(grup[3]) + "','"
						  						+ Escape(grup[4]) + "','"
						  						+ Escape(grup[5]) + "','"
						  						+ "-','-','-','-','-','-','-','-','-')",
						  							conexiune
					  								);
				  							comanda.ExecuteNonQuery();
				  							comanda.Dispose();
	                  
	                  }
	                  
	              // Deplasare rows carry twelve fields, grup[0] to grup[11], filling everything
	              // through v_max_km; only latitude_s, longitude_s and waiting_s get '-' (12 + 3 =
	              // 15).
	              if( grup[2] == "Deplasare" )
	               {
				  							MySQLCommand comanda = new MySQLCommand(
						  						"insert into " + textBoxBaza.Text + ".tracking_situation (" 
						  						+ textBoxBaza.Text + ".tracking_situation.day,"
						  						+ textBoxBaza.Text + ".tracking_situation.car,"
						  						+ textBoxBaza.Text + ".tracking_situation.type,"
						  						+ textBoxBaza.Text + ".tracking_situation.duration_string," 
						  						+ textBoxBaza.Text + ".tracking_situation.from,"
						  						+ textBoxBaza.Text + ".tracking_situation.to,"
						  						+ textBoxBaza.Text + ".tracking_situation.distance_g,"
						  						+ textBoxBaza.Text + ".tracking_situation.distance_v,"
						  						+ textBoxBaza.Text + ".tracking_situation.v_med_m,"
						  						+ textBoxBaza.Text + ".tracking_situation.v_med_km,"
						  						+ textBoxBaza.Text + ".tracking_situation.v_max_m,"
						  						+ textBoxBaza.Text + ".tracking_situation.v_max_km,"
						  						+ textBoxBaza.Text + ".tracking_situation.latitude_s,"
						  						+ textBoxBaza.Text + ".tracking_situation.longitude_s,"
						  						+ textBoxBaza.Text + ".tracking_situation.waiting_s"
						  						+ ")" 
										
						  						+ " values('" 
						  						+ Escape(grup[0]) + "','"
						  						+ Escape(grup[1]) + "','"
						  						+ Escape(grup[2]) + "','"
						  						+ Escape(grup[3]) + "','"
						  						+ Escape(grup[4]) + "','"
						  						+ Escape(grup[5]) + "','"
						  						+ Escape(grup[6]) + "','"
						  						+ Escape(grup[7]) + "','"
						  						+ Escape(grup[8]) + "','"
						  						+ Escape(grup[9]) + "','"
						  						+ Escape(grup[10]) + "','"
						  						+ Escape(grup[11]) + "','-','-','-')",
						  							conexiune
					  								);
				  							comanda.ExecuteNonQuery();
				  							comanda.Dispose();
	                  }
	                  
	              // Stationare rows have six leading fields, after which the six distance and
	              // speed columns are '-'. grup[6], grup[7] and grup[8] then go to latitude_s,
	              // longitude_s and waiting_s, so a nine-field line fills all 15 columns.
	              if( grup[2] == "Stationare" )
	               {
				  							MySQLCommand comanda = new MySQLCommand(
						  						"insert into " + textBoxBaza.Text + ".tracking_situation (" 
						  						+ textBoxBaza.Text + ".tracking_situation.day,"
						  						+ textBoxBaza.Text + ".tracking_situation.car,"
						  						+ textBoxBaza.Text + ".tracking_situation.type,"
						  						+ textBoxBaza.Text + ".tracking_situation.duration_string," 
						  						+ textBoxBaza.Text + ".tracking_situation.from,"
						  						+ textBoxBaza.Text + ".tracking_situation.to,"
						  						+ textBoxBaza.Text + ".tracking_situation.distance_g,"
						  						+ textBoxBaza.Text + ".tracking_situation.distance_v,"
						  						+ textBoxBaza.Text + ".tracking_situation.v_med_m,"
						  						+ textBoxBaza.Text + ".tracking_situation.v_med_km,"
						  						+ textBoxBaza.Text + ".tracking_situation.v_max_m,"
						  						+ textBoxBaza.Text + ".tracking_situation.v_max_km,"
						  						+ textBoxBaza.Text + ".tracking_situation.latitude_s,"
						  						+ textBoxBaza.Text + ".tracking_situation.longitude_s,"
						  						+ textBoxBaza.Text + ".tracking_situation.waiting_s"
						  						+ ")" 
										
						  						+ " values('" 
						  						+ Escape(grup[0]) + "','"
						  						+ Escape(grup[1]) + "','"
						  						+ Escape(grup[2]) + "','"
						  						+ Escape(grup[3]) + "','"
						  						+ Escape(grup[4]) + "','"
						  						+ Escape(grup[5]) + "','-','-','-','-','-','-','"
						  						+ Escape(grup[6]) + "','"
						  						+ Escape(grup[7]) + "','"
						  						+ Escape(grup[8]) + "')",
						  							conexiune
					  								);
				  							comanda.ExecuteNonQuery();
				  							comanda.Dispose();
	                  }
	              // Oprire uses the same six-field layout as Indisponibil. The branches are
	              // separate ifs, but the type strings all differ, so at most one matches per
	              // line.
	              if( grup[2] == "Oprire" )
                  {
				  							MySQLCommand comanda = new MySQLCommand(
						  						"insert into " + textBoxBaza.Text + ".tracking_situation (" 
						  						+ textBoxBaza.Text + ".tracking_situation.day,"
						  						+ textBoxBaza.Text + ".tracking_situation.car,"
						  						+ textBoxBaza.Text + ".tracking_situation.type,"
						  						+ textBoxBaza.Text + ".tracking_situation.duration_string," 
						  						+ textBoxBaza.Text + ".tracking_situation.from,"
						  						+ textBoxBaza.Text + ".tracking_situation.to,"
						  						+ textBoxBaza.Text + ".tracking_situation.distance_g,"
						  						+ textBoxBaza.Text + ".tracking_situation.distance_v,"
						  						+ textBoxBaza.Text + ".tracking_situation.v_med_m,"
						  						+ textBoxBaza.Text + ".tracking_situation.v_med_km,"
						  						+ textBoxBaza.Text + ".tracking_situation.v_max_m,"
						  						+ textBoxBaza.Text + ".tracking_situation.v_max_km,"
						  						+ textBoxBaza.Text + ".tracking_situation.latitude_s,"
						  						+ textBoxBaza.Text + ".tracking_situation.longitude_s,"
						  						+ textBoxBaza.Text + ".tracking_situation.waiting_s"
						  						+ ")" 
										
						  						+ " values('" 
						  						+ Escape(grup[0]) + "','"
						  						+ Escape(grup[1]) + "','"
						  						+ Escape(grup[2]) + "','"
						  						+ Escape(grup[3]) + "','"
						  						+ Escape(grup[4]) + "','"
						  						+ Escape(grup[5]) + "','-','-','-','-','-','-','-','-','-')",
						  							conexiune
					  								);
				  							comanda.ExecuteNonQuery();
				  							comanda.Dispose();
	                  }
                  }
                  // Closes the tracking report once every line, whatever its type, has been read.
                  stream_reader.Close();
                }
		            else{
		              // Returning here leaves the general_situation and io_situation rows
		              // uncommitted.
		              MessageBox.Show("The raport_deplasare.txt file don't exist!");
		              conexiune.Close();
		              return;
		              }
		            
//	#################//					waiting_situation			////////////////////

		            if( File.Exists( Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + "conflicte" + System.IO.Path.DirectorySeparatorChar + "temp" + System.IO.Path.DirectorySeparatorChar + "raport_stationari.txt" ) )
                {
                  
                  StreamReader stream_reader = 	File.OpenText( Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + "conflicte" + System.IO.Path.DirectorySeparatorChar + "temp" + System.IO.Path.DirectorySeparatorChar + "raport_stationari.txt" );
                  string c = null;
		              while( ( c = stream_reader.ReadLine() ) != null )
		              { 
		                // waiting_situation takes eight fields, grup[0] to grup[7]; any further
		                // fields on a line are ignored.
		                string[] grup = c.Split('\t');
				  							// Unlike tracking_situation there is no type column;
				  							// duration_string, from, to, the two coordinates and
				  							// waiting_s follow day and car.
				  							MySQLCommand comanda = new MySQLCommand(
						  						"insert into " + textBoxBaza.Text + ".waiting_situation (" 
						  						+ textBoxBaza.Text + ".waiting_situation.day,"
						  						+ textBoxBaza.Text + ".waiting_situation.car,"
						  						+ textBoxBaza.Text + ".waiting_situation.duration_string," 
						  						+ textBoxBaza.Text + ".waiting_situation.from,"
						  						+ textBoxBaza.Text + ".waiting_situation.to,"
						  						+ textBoxBaza.Text + ".waiting_situation.latitude_s,"
						  						+ textBoxBaza.Text + ".waiting_situation.longitude_s,"
						  						+ textBoxBaza.Text + ".waiting_situation.waiting_s"
						  						+ ")" 
										
						  						+ " values('" 
						  						+ Escape(grup[0]) + "','"
						  						+ Escape(grup[1]) + "','"
						  						+ Escape(grup[2]) + "','"
						  						+ Escape(grup[3]) + "','"
						  						+ Escape(grup[4]) + "','"
						  						+ Escape(grup[5]) + "','"
						  						+ Escape(grup[6]) + "','"
						  						+ Escape(grup[7]) + "')",
						  							conexiune
					  								);
				  							comanda.ExecuteNonQuery();
				  							comanda.Dispose();
	                }
		              stream_reader.Close();
                }
		            else{
		              MessageBox.Show("The raport_stationari.txt file don't exist!");
		              conexiune.Close();
		              return;
		              }

//	#################//					geozone_situation			////////////////////

		            if( File.Exists( Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + "conflicte" + System.IO.Path.DirectorySeparatorChar + "temp" + System.IO.Path.DirectorySeparatorChar + "raport_geozone.txt" ) )
                {
                  
                  StreamReader stream_reader = 	File.OpenText( Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + "conflicte" + System.IO.Path.DirectorySeparatorChar + "temp" + System.IO.Path.DirectorySeparatorChar + "raport_geozone.txt" );
                  string c = null;
		              while( ( c = stream_reader.ReadLine() ) != null )
		              { 
		                // geozone_situation uses six fields per line: day, car, map, name, type
		                // and time, in that order.
		                string[] grup = c.Split('\t');
				  							MySQLCommand comanda = new MySQLCommand(
						  						"insert into " + textBoxBaza.Text + ".geozone_situation (" 
						  						+ textBoxBaza.Text + ".geozone_situation.day,"
						  						+ textBoxBaza.Text + ".geozone_situation.car,"
						  						+ textBoxBaza.Text + ".geozone_situation.map," 
						  						+ textBoxBaza.Text + ".geozone_situation.name,"
						  						+ textBoxBaza.Text + ".geozone_situation.type,"
						  						+ textBoxBaza.Text + ".geozone_situation.time"
						  						+ ")" 
										
						  						+ " values('" 
						  						+ Escape(grup[0]) + "','"
						  						+ Escape(grup[1]) + "','"
						  						+ Escape(grup[2]) + "','"
						  						+ Escape(grup[3]) + "','"
						  						+ Escape(grup[4]) + "','"
						  						+ Escape(grup[5]) + "')",
						  							conexiune
					  								);
				  							comanda.ExecuteNonQuery();
				  							comanda.Dispose();
	                }
		              stream_reader.Close();
                }
		            else{
		              MessageBox.Show("The raport_geozone.txt file don't exist!");
		              conexiune.Close();
		              return;
		              }
		  //	#################//					geopoints_situation			////////////////////

		            if( File.Exists( Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + "conflicte" + System.IO.Path.DirectorySeparatorChar + "temp" + System.IO.Path.DirectorySeparatorChar + "raport_geopuncte.txt" ) )
                {
                  
                  StreamReader stream_reader = 	File.OpenText( Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + "conflicte" + System.IO.Path.DirectorySeparatorChar + "temp" + System.IO.Path.DirectorySeparatorChar + "raport_geopuncte.txt" );
                  string c = null;
		              while( ( c = stream_reader.ReadLine() ) != null )
		              { 
		                // geopoints_situation needs twelve fields per line, grup[0] to grup[11].
		                string[] grup = c.Split('\t');
				  							// Field order in the file must match day, car, name,
				  							// address, time, driver, waiting_string, from, to,
				  							// latitude_s, longitude_s and waiting_s, since values
				  							// are placed by position only.
				  							MySQLCommand comanda = new MySQLCommand(
						  						"insert into " + textBoxBaza.Text + ".geopoints_situation (" 
						  						+ textBoxBaza.Text + ".geopoints_situation.day,"
						  						+ textBoxBaza.Text + ".geopoints_situation.car,"
						  						+ textBoxBaza.Text + ".geopoints_situation.name," 
						  						+ textBoxBaza.Text + ".geopoints_situation.address,"
						  						+ textBoxBaza.Text + ".geopoints_situation.time,"
						  						+ textBoxBaza.Text + ".geopoints_situation.driver,"
						  						+ textBoxBaza.Text + ".geopoints_situation.waiting_string,"
						  						+ textBoxBaza.Text + ".geopoints_situation.from,"
						  						+ textBoxBaza.Text + ".geopoints_situation.to,"
						  						+ textBoxBaza.Text + ".geopoints_situation.latitude_s,"
						  						+ textBoxBaza.Text + ".geopoints_situation.longitude_s,"
						  						+ textBoxBaza.Text + ".geopoints_situation.waiting_s"
						  						+ ")" 
										
						  						+ " values('" 
						  						+ Escape(grup[0]) + "','"
						  						+ Escape(grup[1]) + "','"
						  						+ Escape(grup[2]) + "','"
						  						+ Escape(grup[3]) + "','"
						  						+ Escape(grup[4]) + "','"
						  						+ Escape(grup[5]) + "','"
						  						+ Escape(grup[6]) + "','"
						  						+ Escape(grup[7]) + "','"
						  						+ Escape(grup[8]) + "','"
						  						+ Escape(grup[9]) + "','"
						  						+ Escape(grup[10]) + "','"
						  						+ Escape(grup[11]) + "')",
						  							conexiune
					  								);
				  							comanda.ExecuteNonQuery();
				  							comanda.Dispose();
	                }
		              stream_reader.Close();
                }
		            else{
		              MessageBox.Show("The raport_geopuncte.txt file don't exist!");
		              conexiune.Close();
		              return;
		              }
		              
//	#################//					conflict_situation			////////////////////

		            if( File.Exists( Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + "conflicte" + System.IO.Path.DirectorySeparatorChar + "temp" + System.IO.Path.DirectorySeparatorChar + "raport_conflicte.txt" ) )
                {
                  StreamReader stream_reader = 	File.OpenText( Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + "conflicte" + System.IO.Path.DirectorySeparatorChar + "temp" + System.IO.Path.DirectorySeparatorChar + "raport_conflicte.txt" );
                  string c = null;
		              while( ( c = stream_reader.ReadLine() ) != null )
		              { 
		                // conflict_situation takes six fields per line: day, car, driver, time,
		                // detailed and explanation.
		                string[] grup = c.Split('\t');
		                MySQLCommand comanda = new MySQLCommand(
						  						"insert into " + textBoxBaza.Text + ".conflict_situation (" 
						  						+ textBoxBaza.Text + ".conflict_situation.day,"
						  						+ textBoxBaza.Text + ".conflict_situation.car,"
		                        + textBoxBaza.Text + ".conflict_situation.driver," 
		                        + textBoxBaza.Text + ".conflict_situation.time,"
		                        + textBoxBaza.Text + ".conflict_situation.detailed,"
		                        + textBoxBaza.Text + ".conflict_situation.explanation"
						  						+ ")" 
										
						  						+ " values('" 
						  						+ Escape(grup[0]) + "','"
						  						+ Escape(grup[1]) + "','"
						  						+ Escape(grup[2]) + "','"
						  						+ Escape(grup[3]) + "','"
						  						+ Escape(grup[4]) + "','"
						  						+ Escape(grup[5]) + "')",
						  							conexiune
					  								);
				  							comanda.ExecuteNonQuery();
				  							comanda.Dispose();
	                }
		              stream_reader.Close();
                }
		            else{
		              // This is the last report, so even here the rows of all six earlier tables
		              // remain uncommitted when the method returns.
		              MessageBox.Show("The raport_conflicte.txt file don't exist!");
		              conexiune.Close();
		              return;
		              }

						  /////-------end- uploads -------///////////
							
							new MySQLCommand("COMMIT", conexiune).ExecuteNonQuery();
							// Reached only after all seven reports were read and the COMMIT above
							// ran, so the message means every inserted row has been committed.
							MessageBox.Show("All data are in database");
							// From here on, every further click is turned away by the check at the
							// top of the handler.
							this.facut = true;
							
						}
						else 
						{ 
						// Any failure in Autentificare lands here, whether the credentials or the
						// server address were wrong.
						MessageBox.Show("Wrong autentification dates.","Eroare", MessageBoxButtons.OK, MessageBoxIcon.Error ) ;
						
							// pas holds the number of earlier failures. With 0 or 1 it is raised
							// and the user gets another try; with 2 the program exits, giving
							// three attempts in all.
							if( pas > 1 )
							{ Application.Exit(); }
							else 
							{ 
								pas++;
								// User and password are cleared but server and database are kept,
								// and focus goes back to the first box.
								textBoxCont.Text = "";
								textBoxParola.Text = "";
								textBoxServer.Focus();
							}
						}
					} 
				else 
				{
					// Shown when any of the four boxes is empty; this does not count against pas.
					MessageBox.Show("Some fields is not completed.","Eroare", MessageBoxButtons.OK, MessageBoxIcon.Error ) ;
					}
		else 
				{
					// Shown on every click after a completed upload; nothing is sent again.
					MessageBox.Show("You allready done" ) ;   // task for one button pressing.
					}
			}
		}
	}
