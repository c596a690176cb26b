/*
 * Reads server labels and hosts from server.txt, logs in against the chosen host over HTTP, and
 * parses the HTML reply into hidden list views of cars, groups, subgroups, their links and firms.
 * Every download is saved under a temp folder in the working directory and read back through the
 * hidden RichTextBox container. After a successful Connect the login panel is hidden and the
 * second panel lets the user narrow group, subgroup and car, fetch sales for a date range, and
 * view a sale's details. All handlers share the selected server index, the tab-joined hosts in
 * servere, grupuri and masinile, so Connect must succeed before any other button is used.
 */
using System;
using System.IO;
using System.Net;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace sales
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
public class Form1 : System.Windows.Forms.Form
{
	private System.Windows.Forms.Panel panel1;
	/// <summary>
	/// Hidden; each handler loads a downloaded file into it and reads its Text as the response
	/// body.
	/// </summary>
	internal System.Windows.Forms.RichTextBox container;
	internal System.Windows.Forms.TextBox user;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.TextBox pass;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.Label label3;
	private System.Windows.Forms.Panel panel2;
	private Joaqs.UI.XpButton xpButton1;
	/// <summary>
	/// Item N of this combo pairs with host N of servere, so SelectedIndex picks the host.
	/// </summary>
	internal Joaqs.UI.XpComboBox server;
	/// <summary>
	/// One row per car from the first section of the login reply; the second column holds "Y" or
	/// "N" for on-line.
	/// </summary>
	private System.Windows.Forms.ListView useri;
	private System.Windows.Forms.ColumnHeader columnHeader1;
	private System.Windows.Forms.ColumnHeader columnHeader2;
	private Joaqs.UI.XpButton xpButton2;
	/// <summary>
	/// One "id;third field" entry per group, in the same order as the group names in grup12.
	/// "Toate" is appended to grup12 last and has no entry here, so every lookup checks for "Toate"
	/// before indexing.
	/// </summary>
	internal string[] grupuri = null;
	/// <summary>
	/// Hosts joined by tabs, in the same order as the server combo items.
	/// </summary>
	internal string servere = "";
	private Joaqs.UI.XpButton xpButton3;
	private System.Windows.Forms.ColumnHeader columnHeader3;
	private System.Windows.Forms.ColumnHeader columnHeader4;
	private Joaqs.UI.XpButton get12;
	private System.Windows.Forms.DateTimePicker to12;
	private System.Windows.Forms.Label l_to12;
	private System.Windows.Forms.ComboBox car12;
	private System.Windows.Forms.Label l_car12;
	private System.Windows.Forms.Label l_from12;
	private System.Windows.Forms.DateTimePicker from12;
	private System.Windows.Forms.ComboBox subgrup12;
	private System.Windows.Forms.Label l_sg12;
	private System.Windows.Forms.ComboBox grup12;
	private System.Windows.Forms.Label l_g12;
	/// <summary>
	/// Hidden table of subgroup id and name.
	/// </summary>
	private System.Windows.Forms.ListView lst_subgrupuri;
	private System.Windows.Forms.ColumnHeader columnHeader131;
	private System.Windows.Forms.ColumnHeader columnHeader132;
	/// <summary>
	/// Hidden link table: group id to subgroup id.
	/// </summary>
	private System.Windows.Forms.ListView grupuri_subgrupuri;
	private System.Windows.Forms.ColumnHeader columnHeader133;
	private System.Windows.Forms.ColumnHeader columnHeader134;
	/// <summary>
	/// Hidden link table: subgroup id to car name.
	/// </summary>
	private System.Windows.Forms.ListView subgrupuri_masini;
	private System.Windows.Forms.ColumnHeader columnHeader135;
	private System.Windows.Forms.ColumnHeader columnHeader136;
	/// <summary>
	/// Hidden table of car name and the ";"-wrapped names of the groups the car belongs to.
	/// </summary>
	private System.Windows.Forms.ListView lst_masini;
	private System.Windows.Forms.ColumnHeader columnHeader140;
	private System.Windows.Forms.ColumnHeader columnHeader206;
	private System.Windows.Forms.ListView lst_grupuri;
	private System.Windows.Forms.ColumnHeader columnHeader207;
	private System.Windows.Forms.ColumnHeader columnHeader208;
	/// <summary>
	/// Hidden table of id and name from the last section of the login reply.
	/// </summary>
	private System.Windows.Forms.ListView firme;
	private System.Windows.Forms.ColumnHeader columnHeader137;
	private System.Windows.Forms.ColumnHeader columnHeader138;
	/// <summary>
	/// The car names from Connect joined by ";"; the On-line button sends it again.
	/// </summary>
	internal string masinile = "";
	private System.Windows.Forms.ColumnHeader columnHeader5;
	private System.Windows.Forms.ColumnHeader columnHeader6;
	private System.Windows.Forms.ColumnHeader columnHeader7;
	/// <summary>
	/// Sales rows. SubItems[3] holds the full sale text with ";" separators, and the zero-width
	/// "latlon" column holds the fourth reply column.
	/// </summary>
	private System.Windows.Forms.ListView lst_vanzari;
	private Joaqs.UI.XpButton xpButton4;
	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.Container components = null;

	public Form1()
	{
		//
		// Required for Windows Form Designer support
		//
		InitializeComponent();

				try
				{

					// The path is built from the current working directory, so the file must sit
					// in whatever directory the program was started from.
					if(File.Exists(Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + "server.txt"))
					{
						StreamReader in2 = File.OpenText(Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar  + "server.txt");
						string s;
						// Each line is "label<TAB>host". A line without a tab adds its label and
						// then throws on words[1]. The outer catch then shows the startup error
						// and the remaining lines are not read.
						while ((s = in2.ReadLine()) != null) 
						{
							string[] words = s.Split('\t');
							server.Items.Add(words[0]);

							// Builds servere in the same order as the combo items, so both can be
							// indexed by SelectedIndex.
							if(servere.Length > 0)
								servere += "\t" + words[1];
							else
								servere = words[1];
						}
	
						in2.Close();
					}
					else
					{
						// The server combo stays empty in this case, so Connect cannot pick a
						// host.
						MessageBox.Show("Fisierul server.txt fost mutat din directorul aplicatiei, a fost redenumit sau a fost modificat neautorizat.\nPana la remedierea acestui fapt nu puteti accesa serverul");
					}
				}
				catch  
				{
					MessageBox.Show("Eroare de pornire program");
				}

	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if(disposing)
		{
			if(components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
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
			this.get12 = new Joaqs.UI.XpButton();
			this.to12 = new System.Windows.Forms.DateTimePicker();
			this.l_to12 = new System.Windows.Forms.Label();
			this.car12 = new System.Windows.Forms.ComboBox();
			this.l_car12 = new System.Windows.Forms.Label();
			this.l_from12 = new System.Windows.Forms.Label();
			this.from12 = new System.Windows.Forms.DateTimePicker();
			this.subgrup12 = new System.Windows.Forms.ComboBox();
			this.l_sg12 = new System.Windows.Forms.Label();
			this.grup12 = new System.Windows.Forms.ComboBox();
			this.l_g12 = new System.Windows.Forms.Label();
			this.xpButton2 = new Joaqs.UI.XpButton();
			this.useri = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.xpButton3 = new Joaqs.UI.XpButton();
			this.lst_vanzari = new System.Windows.Forms.ListView();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.lst_subgrupuri = new System.Windows.Forms.ListView();
			this.columnHeader131 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader132 = new System.Windows.Forms.ColumnHeader();
			this.grupuri_subgrupuri = new System.Windows.Forms.ListView();
			this.columnHeader133 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader134 = new System.Windows.Forms.ColumnHeader();
			this.subgrupuri_masini = new System.Windows.Forms.ListView();
			this.columnHeader135 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader136 = new System.Windows.Forms.ColumnHeader();
			this.lst_masini = new System.Windows.Forms.ListView();
			this.columnHeader140 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader206 = new System.Windows.Forms.ColumnHeader();
			this.lst_grupuri = new System.Windows.Forms.ListView();
			this.columnHeader207 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader208 = new System.Windows.Forms.ColumnHeader();
			this.firme = new System.Windows.Forms.ListView();
			this.columnHeader137 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader138 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
			this.xpButton4 = new Joaqs.UI.XpButton();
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
			this.panel1.Size = new System.Drawing.Size(992, 28);
			this.panel1.TabIndex = 1;
			// 
			// server
			// 
			this.server.BackColor = System.Drawing.Color.PapayaWhip;
			this.server.ForeColor = System.Drawing.Color.Black;
			this.server.Location = new System.Drawing.Point(252, 5);
			this.server.Name = "server";
			this.server.Size = new System.Drawing.Size(142, 21);
			this.server.TabIndex = 17;
			// 
			// xpButton1
			// 
			this.xpButton1.ForeColor = System.Drawing.Color.Black;
			this.xpButton1.Location = new System.Drawing.Point(394, 4);
			this.xpButton1.Name = "xpButton1";
			this.xpButton1.Size = new System.Drawing.Size(60, 22);
			this.xpButton1.TabIndex = 16;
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
			this.user.TabIndex = 12;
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
			this.pass.TabIndex = 11;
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
			this.panel2.Controls.Add(this.firme);
			this.panel2.Controls.Add(this.lst_subgrupuri);
			this.panel2.Controls.Add(this.grupuri_subgrupuri);
			this.panel2.Controls.Add(this.subgrupuri_masini);
			this.panel2.Controls.Add(this.lst_masini);
			this.panel2.Controls.Add(this.lst_grupuri);
			this.panel2.Controls.Add(this.get12);
			this.panel2.Controls.Add(this.to12);
			this.panel2.Controls.Add(this.l_to12);
			this.panel2.Controls.Add(this.car12);
			this.panel2.Controls.Add(this.l_car12);
			this.panel2.Controls.Add(this.l_from12);
			this.panel2.Controls.Add(this.from12);
			this.panel2.Controls.Add(this.subgrup12);
			this.panel2.Controls.Add(this.l_sg12);
			this.panel2.Controls.Add(this.grup12);
			this.panel2.Controls.Add(this.l_g12);
			this.panel2.Controls.Add(this.xpButton2);
			this.panel2.Controls.Add(this.useri);
			this.panel2.Controls.Add(this.xpButton3);
			this.panel2.Controls.Add(this.lst_vanzari);
			this.panel2.Controls.Add(this.xpButton4);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel2.ForeColor = System.Drawing.Color.Black;
			this.panel2.Location = new System.Drawing.Point(0, 28);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(992, 609);
			this.panel2.TabIndex = 2;
			this.panel2.Visible = false;
			// 
			// get12
			// 
			this.get12.BackColor = System.Drawing.Color.LightGray;
			this.get12.ForeColor = System.Drawing.Color.Black;
			this.get12.Location = new System.Drawing.Point(450, 2);
			this.get12.Name = "get12";
			this.get12.Size = new System.Drawing.Size(50, 22);
			this.get12.TabIndex = 28;
			this.get12.Text = "Get";
			this.get12.Click += new System.EventHandler(this.get12_Click);
			// 
			// to12
			// 
			this.to12.CustomFormat = "dd-MMM-yyyy HH:mm:ss";
			this.to12.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.to12.Location = new System.Drawing.Point(52, 26);
			this.to12.Name = "to12";
			this.to12.Size = new System.Drawing.Size(152, 20);
			this.to12.TabIndex = 26;
			// 
			// l_to12
			// 
			this.l_to12.ForeColor = System.Drawing.Color.Black;
			this.l_to12.Location = new System.Drawing.Point(4, 28);
			this.l_to12.Name = "l_to12";
			this.l_to12.Size = new System.Drawing.Size(40, 16);
			this.l_to12.TabIndex = 24;
			this.l_to12.Text = "To";
			this.l_to12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// car12
			// 
			this.car12.BackColor = System.Drawing.Color.PapayaWhip;
			this.car12.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.car12.ForeColor = System.Drawing.Color.Black;
			this.car12.Location = new System.Drawing.Point(268, 48);
			this.car12.Name = "car12";
			this.car12.Size = new System.Drawing.Size(152, 21);
			this.car12.TabIndex = 19;
			// 
			// l_car12
			// 
			this.l_car12.ForeColor = System.Drawing.Color.Black;
			this.l_car12.Location = new System.Drawing.Point(214, 50);
			this.l_car12.Name = "l_car12";
			this.l_car12.Size = new System.Drawing.Size(48, 16);
			this.l_car12.TabIndex = 23;
			this.l_car12.Text = "Car";
			// 
			// l_from12
			// 
			this.l_from12.ForeColor = System.Drawing.Color.Black;
			this.l_from12.Location = new System.Drawing.Point(4, 6);
			this.l_from12.Name = "l_from12";
			this.l_from12.Size = new System.Drawing.Size(40, 16);
			this.l_from12.TabIndex = 25;
			this.l_from12.Text = "From";
			this.l_from12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// from12
			// 
			this.from12.CustomFormat = "dd-MMM-yyyy HH:mm:ss";
			this.from12.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.from12.Location = new System.Drawing.Point(52, 4);
			this.from12.Name = "from12";
			this.from12.Size = new System.Drawing.Size(152, 20);
			this.from12.TabIndex = 27;
			// 
			// subgrup12
			// 
			this.subgrup12.BackColor = System.Drawing.Color.PapayaWhip;
			this.subgrup12.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.subgrup12.ForeColor = System.Drawing.Color.Black;
			this.subgrup12.Location = new System.Drawing.Point(268, 26);
			this.subgrup12.Name = "subgrup12";
			this.subgrup12.Size = new System.Drawing.Size(152, 21);
			this.subgrup12.TabIndex = 18;
			this.subgrup12.SelectedIndexChanged += new System.EventHandler(this.subgrup12_SelectedIndexChanged);
			// 
			// l_sg12
			// 
			this.l_sg12.ForeColor = System.Drawing.Color.Black;
			this.l_sg12.Location = new System.Drawing.Point(214, 28);
			this.l_sg12.Name = "l_sg12";
			this.l_sg12.Size = new System.Drawing.Size(54, 16);
			this.l_sg12.TabIndex = 21;
			this.l_sg12.Text = "Subgroup";
			// 
			// grup12
			// 
			this.grup12.BackColor = System.Drawing.Color.PapayaWhip;
			this.grup12.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.grup12.ForeColor = System.Drawing.Color.Black;
			this.grup12.Location = new System.Drawing.Point(268, 4);
			this.grup12.Name = "grup12";
			this.grup12.Size = new System.Drawing.Size(152, 21);
			this.grup12.TabIndex = 20;
			this.grup12.SelectedIndexChanged += new System.EventHandler(this.grup12_SelectedIndexChanged);
			// 
			// l_g12
			// 
			this.l_g12.ForeColor = System.Drawing.Color.Black;
			this.l_g12.Location = new System.Drawing.Point(214, 6);
			this.l_g12.Name = "l_g12";
			this.l_g12.Size = new System.Drawing.Size(54, 16);
			this.l_g12.TabIndex = 22;
			this.l_g12.Text = "Group";
			// 
			// xpButton2
			// 
			this.xpButton2.ForeColor = System.Drawing.Color.Black;
			this.xpButton2.Location = new System.Drawing.Point(932, 584);
			this.xpButton2.Name = "xpButton2";
			this.xpButton2.Size = new System.Drawing.Size(58, 22);
			this.xpButton2.TabIndex = 4;
			this.xpButton2.Text = "Exit";
			this.xpButton2.Click += new System.EventHandler(this.xpButton2_Click);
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
			this.useri.Location = new System.Drawing.Point(812, 2);
			this.useri.MultiSelect = false;
			this.useri.Name = "useri";
			this.useri.Size = new System.Drawing.Size(178, 578);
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
			// xpButton3
			// 
			this.xpButton3.ForeColor = System.Drawing.Color.Black;
			this.xpButton3.Location = new System.Drawing.Point(870, 584);
			this.xpButton3.Name = "xpButton3";
			this.xpButton3.Size = new System.Drawing.Size(62, 22);
			this.xpButton3.TabIndex = 3;
			this.xpButton3.Text = "On-line";
			this.xpButton3.Click += new System.EventHandler(this.xpButton3_Click);
			// 
			// lst_vanzari
			// 
			this.lst_vanzari.BackColor = System.Drawing.Color.PapayaWhip;
			this.lst_vanzari.CheckBoxes = true;
			this.lst_vanzari.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						  this.columnHeader3,
																						  this.columnHeader5,
																						  this.columnHeader6,
																						  this.columnHeader4,
																						  this.columnHeader7});
			this.lst_vanzari.ForeColor = System.Drawing.Color.Black;
			this.lst_vanzari.FullRowSelect = true;
			this.lst_vanzari.GridLines = true;
			this.lst_vanzari.Location = new System.Drawing.Point(0, 70);
			this.lst_vanzari.MultiSelect = false;
			this.lst_vanzari.Name = "lst_vanzari";
			this.lst_vanzari.Size = new System.Drawing.Size(810, 564);
			this.lst_vanzari.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.lst_vanzari.TabIndex = 1;
			this.lst_vanzari.View = System.Windows.Forms.View.Details;
			this.lst_vanzari.DoubleClick += new System.EventHandler(this.lst_vanzari_DoubleClick);
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Car";
			this.columnHeader3.Width = 120;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Vanzare";
			this.columnHeader4.Width = 400;
			// 
			// lst_subgrupuri
			// 
			this.lst_subgrupuri.BackColor = System.Drawing.Color.PapayaWhip;
			this.lst_subgrupuri.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							  this.columnHeader131,
																							  this.columnHeader132});
			this.lst_subgrupuri.FullRowSelect = true;
			this.lst_subgrupuri.GridLines = true;
			this.lst_subgrupuri.Location = new System.Drawing.Point(664, 48);
			this.lst_subgrupuri.MultiSelect = false;
			this.lst_subgrupuri.Name = "lst_subgrupuri";
			this.lst_subgrupuri.Size = new System.Drawing.Size(38, 22);
			this.lst_subgrupuri.TabIndex = 32;
			this.lst_subgrupuri.View = System.Windows.Forms.View.Details;
			this.lst_subgrupuri.Visible = false;
			// 
			// columnHeader131
			// 
			this.columnHeader131.Text = "Id";
			// 
			// columnHeader132
			// 
			this.columnHeader132.Text = "denumire";
			// 
			// grupuri_subgrupuri
			// 
			this.grupuri_subgrupuri.BackColor = System.Drawing.Color.PapayaWhip;
			this.grupuri_subgrupuri.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								  this.columnHeader133,
																								  this.columnHeader134});
			this.grupuri_subgrupuri.FullRowSelect = true;
			this.grupuri_subgrupuri.GridLines = true;
			this.grupuri_subgrupuri.Location = new System.Drawing.Point(702, 48);
			this.grupuri_subgrupuri.MultiSelect = false;
			this.grupuri_subgrupuri.Name = "grupuri_subgrupuri";
			this.grupuri_subgrupuri.Size = new System.Drawing.Size(38, 22);
			this.grupuri_subgrupuri.TabIndex = 33;
			this.grupuri_subgrupuri.View = System.Windows.Forms.View.Details;
			this.grupuri_subgrupuri.Visible = false;
			// 
			// columnHeader133
			// 
			this.columnHeader133.Text = "Id_group";
			// 
			// columnHeader134
			// 
			this.columnHeader134.Text = "Id_subgroup";
			// 
			// subgrupuri_masini
			// 
			this.subgrupuri_masini.BackColor = System.Drawing.Color.PapayaWhip;
			this.subgrupuri_masini.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								 this.columnHeader135,
																								 this.columnHeader136});
			this.subgrupuri_masini.FullRowSelect = true;
			this.subgrupuri_masini.GridLines = true;
			this.subgrupuri_masini.Location = new System.Drawing.Point(740, 48);
			this.subgrupuri_masini.MultiSelect = false;
			this.subgrupuri_masini.Name = "subgrupuri_masini";
			this.subgrupuri_masini.Size = new System.Drawing.Size(38, 22);
			this.subgrupuri_masini.TabIndex = 31;
			this.subgrupuri_masini.View = System.Windows.Forms.View.Details;
			this.subgrupuri_masini.Visible = false;
			// 
			// columnHeader135
			// 
			this.columnHeader135.Text = "Id_subgroup";
			// 
			// columnHeader136
			// 
			this.columnHeader136.Text = "car";
			// 
			// lst_masini
			// 
			this.lst_masini.BackColor = System.Drawing.Color.PapayaWhip;
			this.lst_masini.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						  this.columnHeader140,
																						  this.columnHeader206});
			this.lst_masini.FullRowSelect = true;
			this.lst_masini.GridLines = true;
			this.lst_masini.Location = new System.Drawing.Point(776, 48);
			this.lst_masini.MultiSelect = false;
			this.lst_masini.Name = "lst_masini";
			this.lst_masini.Size = new System.Drawing.Size(32, 22);
			this.lst_masini.TabIndex = 29;
			this.lst_masini.View = System.Windows.Forms.View.Details;
			this.lst_masini.Visible = false;
			// 
			// columnHeader140
			// 
			this.columnHeader140.Text = "Name";
			// 
			// columnHeader206
			// 
			this.columnHeader206.Text = "grupuri";
			// 
			// lst_grupuri
			// 
			this.lst_grupuri.BackColor = System.Drawing.Color.PapayaWhip;
			this.lst_grupuri.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						  this.columnHeader207,
																						  this.columnHeader208});
			this.lst_grupuri.FullRowSelect = true;
			this.lst_grupuri.GridLines = true;
			this.lst_grupuri.Location = new System.Drawing.Point(624, 48);
			this.lst_grupuri.MultiSelect = false;
			this.lst_grupuri.Name = "lst_grupuri";
			this.lst_grupuri.Size = new System.Drawing.Size(38, 22);
			this.lst_grupuri.TabIndex = 30;
			this.lst_grupuri.View = System.Windows.Forms.View.Details;
			this.lst_grupuri.Visible = false;
			// 
			// columnHeader207
			// 
			this.columnHeader207.Text = "Id";
			// 
			// columnHeader208
			// 
			this.columnHeader208.Text = "Name";
			// 
			// firme
			// 
			this.firme.BackColor = System.Drawing.Color.PapayaWhip;
			this.firme.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					 this.columnHeader137,
																					 this.columnHeader138});
			this.firme.FullRowSelect = true;
			this.firme.GridLines = true;
			this.firme.Location = new System.Drawing.Point(586, 48);
			this.firme.MultiSelect = false;
			this.firme.Name = "firme";
			this.firme.Size = new System.Drawing.Size(38, 22);
			this.firme.TabIndex = 34;
			this.firme.View = System.Windows.Forms.View.Details;
			this.firme.Visible = false;
			// 
			// columnHeader137
			// 
			this.columnHeader137.Text = "Id";
			// 
			// columnHeader138
			// 
			this.columnHeader138.Text = "Name";
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "Data";
			this.columnHeader5.Width = 100;
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "Client";
			this.columnHeader6.Width = 100;
			// 
			// columnHeader7
			// 
			this.columnHeader7.Text = "latlon";
			this.columnHeader7.Width = 0;
			// 
			// xpButton4
			// 
			this.xpButton4.BackColor = System.Drawing.Color.LightGray;
			this.xpButton4.ForeColor = System.Drawing.Color.Black;
			this.xpButton4.Location = new System.Drawing.Point(450, 26);
			this.xpButton4.Name = "xpButton4";
			this.xpButton4.Size = new System.Drawing.Size(50, 22);
			this.xpButton4.TabIndex = 28;
			this.xpButton4.Text = "Map";
			this.xpButton4.Click += new System.EventHandler(this.xpButton4_Click);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(992, 637);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Name = "Form1";
			this.Text = "Sales";
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

	}
	#endregion

	/// <summary>
	/// The main entry point for the application.
	/// </summary>
	[STAThread]
	static void Main() 
	{
		// Pins the UI thread to en-US, so number parsing and culture-sensitive date text do not
		// depend on the machine's settings.
		System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");
		System.Threading.Thread.CurrentThread.CurrentCulture = ci;

		Application.Run(new Form1());
	}

    /// <summary>
    /// Expects the fixed layout "yyyy-MM-dd HH:mm:ss" and reads fields by position, e.g. the hour
    /// at index 11 and the seconds at 17. Any input shorter than 19 characters throws.
    /// </summary>
    internal DateTime StringMySQLToDate(string text)
        {
            return new DateTime(  int.Parse(text.Substring(0, 4)),
                                  int.Parse(text.Substring(5, 2)),
                                 int.Parse(text.Substring(8, 2)),
            int.Parse(text.Substring(11, 2)), int.Parse(text.Substring(14, 2)), int.Parse(text.Substring(17, 2)));
        }

        /// <summary>
        /// Pads every field except the year to two digits, so hour 7, minute 5 and second 30 become
        /// "07:05:30".
        /// </summary>
        internal string DateTimeToStringMySQL(DateTime date)
        {
            return date.Year + "-" + (date.Month < 10 ? "0" : "") + date.Month + "-" + (date.Day < 10 ? "0" : "") + date.Day + " " +
                (date.Hour < 10 ? "0" : "") + date.Hour + ":" + (date.Minute < 10 ? "0" : "") + date.Minute + ":" + (date.Second < 10 ? "0" : "") + date.Second;
        }

		private void xpButton1_Click(object sender, System.EventArgs e)
		{
			// Only the text length is checked. A typed name that matches no item leaves
			// SelectedIndex at -1, and the later servss[-1] throws inside the try, which reports
			// it like a failed download.
			if(server.Text.Length < 2)
			{
					MessageBox.Show("Nu ati ales nici un server");
			}
			else if(user.Text.Length < 1)
			{
					MessageBox.Show("Nu ati introdus nici un user");
			}
			else if(pass.Text.Length < 1)
			{
					MessageBox.Show("Nu ati introdus nici o parola");
			}
			else
			{
				string[] servss = servere.Split('\t');

				WebClient Client = new WebClient (); 

				try
				{
						// The temp folder must already exist. If it does not, DownloadFile throws
						// and the error is shown.
						Client.DownloadFile("http://" + servss[server.SelectedIndex] + "/gps/cars_g_sg.php?user=" + Uri.EscapeDataString(user.Text) + "&pass=" + Uri.EscapeDataString(pass.Text), Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + "temp" + Path.DirectorySeparatorChar + "cars.txt");
				}

				catch (Exception ex) 
				{
					MessageBox.Show("Server sau pagina indisponibila\n  Eroare:\r\n\r\n" + ex.ToString());
					return;
				}		
				container.LoadFile(Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + "temp" + Path.DirectorySeparatorChar + "cars.txt", RichTextBoxStreamType.PlainText);

				// The +6 skips the length of "<body>". If the tag is missing, IndexOf returns -1
				// and the text is taken from index 5.
				string strHeaders = container.Text.Substring(container.Text.IndexOf("<body>")+6);

				// With no "<br>" past the first character, the reply is treated as a message
				// rather than data and shown without its closing tags.
				if(strHeaders.IndexOf("<br>") < 1)
				{
					MessageBox.Show(strHeaders.Replace("</body></html>",""));			
				}
				else
				{
					// Section headers become newlines and all remaining "<br>" become tabs. The
					// header replacements must run before the bare "<br>" one, or the headers
					// would be split into tab fields. "<br>Subgrupuri-Masini<br>" must be matched
					// before "Masini<br>" is dropped. The resulting sections are: 0 cars, 1
					// groups, 2 subgroups, 3 group-subgroup, 4 subgroup-car, 5 firms.
					strHeaders = strHeaders.Substring(0, strHeaders.IndexOf("</body>")).Replace("<br>Firme<br>", "\n").Replace("<br>Subgrupuri-Masini<br>", "\n").Replace("Masini<br>", "").Replace("<br>Grupuri<br>", "\n").Replace("<br>Grupuri-Subgrupuri<br>", "\n").Replace("<br>Subgrupuri<br>", "\n").Replace("<br>", "\t");
			
					string[] words = strHeaders.Split('\n');

					useri.Items.Clear();

					string[] words00 = words[0].Split('\t');

					masinile = words[0].Replace("\t", ";");

					for (int ii= 0; ii < words00.Length; ii++)
					{
						// Every car starts as "N"; the online reply below flips matches to "Y".
						useri.Items.Add(new ListViewItem(new string[] {words00[ii], "N"}));
					}

					try
					{
						Client.DownloadFile("http://" + servss[server.SelectedIndex] + "/gps/online.php?cars=" + words[0].Replace("\t", ";"), Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + "temp" + Path.DirectorySeparatorChar + "online.txt");
					}

					catch (Exception ex) 
					{

						MessageBox.Show("Server sau pagina indisponibila\n  Eroare:\r\n\r\n" + ex.ToString());
						return;
					}		
			
					container.LoadFile(Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + "temp" + Path.DirectorySeparatorChar + "online.txt", RichTextBoxStreamType.PlainText);

					strHeaders = container.Text.Substring(container.Text.IndexOf("<body>")+6);

					// Any occurrence of "Eroare" in the online reply is treated as an error
					// message.
					if(strHeaders.IndexOf("Eroare") >= 0)
					{
						MessageBox.Show(strHeaders.Replace("</body></html>",""));			
					}
					else
					{
						// The reply is a ";"-separated list of car names. Each name marks only the
						// first matching row, because of the break.
						strHeaders =  strHeaders.Substring(0, strHeaders.IndexOf("</body>")).Replace(";", "\n");
		
						string[] words0 = strHeaders.Split('\n');

						for (int ii= 0; ii < words0.Length; ii++)
						{
							for (int jj= 0; jj < useri.Items.Count; jj++)
							{
			
								if(useri.Items[jj].SubItems[0].Text == words0[ii])
								{
									useri.Items[jj].SubItems[1].Text = "Y";
									break;
								}
							}
						}	

					
						
						// The container now holds the online reply, so the saved login reply is
						// loaded again and re-parsed the same way.
						container.LoadFile(Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + "temp" + Path.DirectorySeparatorChar + "cars.txt", RichTextBoxStreamType.PlainText);

						strHeaders = container.Text.Substring(container.Text.IndexOf("<body>")+6);

						if(strHeaders.IndexOf("<br>") < 1)
						{
							MessageBox.Show(strHeaders.Replace("</body></html>",""));			
						}
						else
						{
							strHeaders = strHeaders.Substring(0, strHeaders.IndexOf("</body>")).Replace("<br>Firme<br>", "\n").Replace("<br>Subgrupuri-Masini<br>", "\n").Replace("Masini<br>", "").Replace("<br>Grupuri<br>", "\n").Replace("<br>Grupuri-Subgrupuri<br>", "\n").Replace("<br>Subgrupuri<br>", "\n").Replace("<br>", "\t");
			
							words = strHeaders.Split('\n');

							lst_masini.Items.Clear();

							string[] words1 = words[0].Split('\t');

							for (int ii= 0; ii < words1.Length; ii++)
							{

								// The second column stays empty until the group-name pass at the
								// end of this method fills it.
								lst_masini.Items.Add(new ListViewItem(new string[] {words1[ii], ""}));
							}

							grup12.Items.Clear();

							string strgroups = "";
							string[] words2 = words[1].Split('\t');

							for (int ii= 0; ii < words2.Length; ii++)
							{	
								// Only entries with a ";" after the first character are kept. Each
								// one needs at least three fields, because grp[2] is read without
								// a check.
								if(words2[ii].IndexOf(";") > 0)
								{
									string[] grp = words2[ii].Split(';');
									grup12.Items.Add(grp[1]);
									// For example, "4;North;x" adds "North" to the combo and "4;x"
									// to strgroups.
									strgroups += (strgroups.Length > 0 ? "\t" : "") + grp[0] +";" + grp[2];
								}
							}
							grupuri = strgroups.Split('\t');
							grup12.Items.Add("Toate");
							// Selecting "Toate" runs grup12_SelectedIndexChanged, which in turn
							// runs the subgroup handler. That chain only needs lst_masini, which
							// is already filled at this point.
							grup12.Text = "Toate";


							lst_subgrupuri.Items.Clear();

							string[] words20 = words[2].Split('\t');

							for (int ii= 0; ii < words20.Length; ii++)
							{

								if(words20[ii].IndexOf(";") > 0)
								
									lst_subgrupuri.Items.Add(new ListViewItem(new string[] {words20[ii].Substring(0, words20[ii].IndexOf(";")), words20[ii].Substring(words20[ii].IndexOf(";")+1)}));

							}

							grupuri_subgrupuri.Items.Clear();

							string[] words3 = words[3].Split('\t');

							for (int ii= 0; ii < words3.Length; ii++)
							{

								if(words3[ii].IndexOf(";") > 0)								
								
									grupuri_subgrupuri.Items.Add(new ListViewItem(new string[] {words3[ii].Substring(0, words3[ii].IndexOf(";")), words3[ii].Substring(words3[ii].IndexOf(";")+1)}));
								
							}

						
							subgrupuri_masini.Items.Clear();

							string[] words4 = words[4].Split('\t');

							for (int ii= 0; ii < words4.Length; ii++)
							{

								if(words4[ii].IndexOf(";") > 0)								
								
									subgrupuri_masini.Items.Add(new ListViewItem(new string[] {words4[ii].Substring(0, words4[ii].IndexOf(";")), words4[ii].Substring(words4[ii].IndexOf(";")+1)}));
								
							}

							firme.Items.Clear();

							string[] words5 = words[5].Split('\t');

							// The loop stops at Length-1, so the last tab-separated piece of the
							// firm section is never added.
							for (int ii= 0; ii < words5.Length-1; ii++)
							{
								if(words5[ii].IndexOf(";") > 0)
									firme.Items.Add(new ListViewItem(new string[] {words5[ii].Substring(0, words5[ii].IndexOf(";")), words5[ii].Substring(words5[ii].IndexOf(";")+1)}));
							}

							// For each car, walks car → subgroup ids → group ids → group names
							// through the link tables.
							for (int ii= 0; ii < lst_masini.Items.Count; ii++)
							{
								string Id_sg = ";";
								string Id_gr = ";";								
								string Id_gg = ";";

								for (int jj= 0; jj < subgrupuri_masini.Items.Count; jj++)
								{
									if(lst_masini.Items[ii].SubItems[0].Text == subgrupuri_masini.Items[jj].SubItems[1].Text)

										Id_sg += (Id_sg.Replace(";" + subgrupuri_masini.Items[jj].SubItems[0].Text + ";","").Length == Id_sg.Length ? subgrupuri_masini.Items[jj].SubItems[0].Text + ";" : "");
								}
								
								// A length above 2 means at least one id. The Substring strips the
								// outer ";" before splitting.
								if(Id_sg.Length > 2)
								{
									string[] IdSgString = Id_sg.Substring(1, Id_sg.Length-2).Split(';');

									for (int jj= 0; jj < IdSgString.Length; jj++)
									{
										for (int ll= 0; ll < grupuri_subgrupuri.Items.Count; ll++)
										{

											if(IdSgString[jj] == grupuri_subgrupuri.Items[ll].SubItems[1].Text)
	
												Id_gr+= (Id_gr.Replace(";" + grupuri_subgrupuri.Items[ll].SubItems[0].Text + ";","").Length == Id_gr.Length ? grupuri_subgrupuri.Items[ll].SubItems[0].Text + ";" : "");
										}
									}
								}
								
								if(Id_gr.Length > 2)
								{
									string[] IdGrString = Id_gr.Substring(1, Id_gr.Length-2).Split(';');

									for (int jj= 0; jj < IdGrString.Length; jj++)
									{
										for (int ll= 0; ll < grupuri.Length; ll++)
										{
											// Position ll in grupuri matches item ll in grup12, so
											// grup12.Items[ll] is this group's name.
											if(IdGrString[jj] == grupuri[ll].Split(';')[0])
													
												Id_gg+= (Id_gg.Replace(";" + grup12.Items[ll].ToString() + ";","").Length == Id_gg.Length ? grup12.Items[ll].ToString() + ";" : "");
										}
									}
								}


								// Stored as, e.g., ";North;South;", or ";" when the car has no
								// group.
								lst_masini.Items[ii].SubItems[1].Text = Id_gg;
							}

							// Swaps the login panel for the working panel only after the whole
							// parse has succeeded.
							panel2.Visible = true;
							panel1.Visible = false;
						}
					}
				}
			}
		}

		private void xpButton2_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}

		/// <summary>
		/// Re-queries on-line state for the cars saved in masinile by Connect, using the same host
		/// index.
		/// </summary>
		private void xpButton3_Click(object sender, System.EventArgs e)
		{
			WebClient Client = new WebClient (); 

			string[] servss = servere.Split('\t');

			try
			{
				Client.DownloadFile("http://" + servss[server.SelectedIndex] + "/gps/online.php?cars=" + masinile, Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + "temp" + Path.DirectorySeparatorChar + "online.txt");
			}

			catch (Exception ex) 
			{
				MessageBox.Show("Server sau pagina indisponibila\n  Eroare:\r\n\r\n" + ex.ToString());
				return;
			}		
			
			container.LoadFile(Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + "temp" + Path.DirectorySeparatorChar + "online.txt", RichTextBoxStreamType.PlainText);

			string strHeaders = container.Text.Substring(container.Text.IndexOf("<body>")+6);

			if(strHeaders.IndexOf("Eroare") >= 0)
			{
				MessageBox.Show(strHeaders.Replace("</body></html>",""));			
			}
			else
			{
				strHeaders =  strHeaders.Substring(0, strHeaders.IndexOf("</body>")).Replace(";", "\n");
		
				string[] words0 = strHeaders.Split('\n');

				for (int ii= 0; ii < useri.Items.Count; ii++)
				{
					// Resets every row first, so cars that went off-line lose their "Y".
					useri.Items[ii].SubItems[1].Text = "N";
				}	

				for (int ii= 0; ii < words0.Length; ii++)
				{
					for (int jj= 0; jj < useri.Items.Count; jj++)
					{
			
						if(useri.Items[jj].SubItems[0].Text == words0[ii])
						{
							useri.Items[jj].SubItems[1].Text = "Y";
							break;
						}
					}
				}



				MessageBox.Show("OK");
			}
		}

		/// <summary>
		/// Rebuilds the subgroup choices for the chosen group and always ends with "Toate"
		/// selected.
		/// </summary>
		private void grup12_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(grup12.Text.Length > 0)
			{
				if (grup12.Text == "Toate" )
				
				{
					subgrup12.Items.Clear();
			
					subgrup12.Items.Add("Toate");			

					subgrup12.Text = "Toate";
				}

				else
				{
					subgrup12.Items.Clear();
			
					for (int ii= 0; ii < grupuri_subgrupuri.Items.Count; ii++)
					{
						// The group id is the first field of the grupuri entry at the combo index.
						if(grupuri_subgrupuri.Items[ii].SubItems[0].Text == grupuri[grup12.SelectedIndex].Split(';')[0])
						{
							for (int jj= 0; jj < lst_subgrupuri.Items.Count; jj++)
							{
							
								if(grupuri_subgrupuri.Items[ii].SubItems[1].Text == lst_subgrupuri.Items[jj].SubItems[0].Text)
										subgrup12.Items.Add(lst_subgrupuri.Items[jj].SubItems[1].Text);
							}
						}
					}

					// Selecting "Toate" here runs subgrup12_SelectedIndexChanged, which rebuilds
					// the car list.
					subgrup12.Items.Add("Toate");			

					subgrup12.Text = "Toate";
				}

			}		
		}

		/// <summary>
		/// Fills car12 in one of three ways. With "Toate" in both combos, every car is listed. With
		/// a specific group and subgroup "Toate", every car in any subgroup of that group is
		/// listed. With a specific subgroup, that subgroup's cars within the chosen group are
		/// listed.
		/// </summary>
		private void subgrup12_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(subgrup12.Text.Length > 0)
			{
				if(subgrup12.Text == "Toate")
				{
					if(grup12.Text == "Toate")
					{
						car12.Items.Clear();
			
						for (int ii= 0; ii < lst_masini.Items.Count; ii++)
						{
							car12.Items.Add(lst_masini.Items[ii].SubItems[0].Text);
						}

						car12.Items.Add("Toate");			

						car12.Text = "Toate";
					}
				
					else
					{
						string strSG12="";

						car12.Items.Clear();
			
						for (int ii= 0; ii < grupuri_subgrupuri.Items.Count; ii++)
						{
							if(grupuri_subgrupuri.Items[ii].SubItems[0].Text == grupuri[grup12.SelectedIndex].Split(';')[0])
							{
								for (int jj= 0; jj < subgrupuri_masini.Items.Count; jj++)
								{
							
									if(subgrupuri_masini.Items[jj].SubItems[0].Text == grupuri_subgrupuri.Items[ii].SubItems[1].Text)
										strSG12 += (Array.IndexOf(strSG12.Split('\t'), subgrupuri_masini.Items[jj].SubItems[1].Text) < 0 ? (strSG12.Length > 0 ? "\t" : "") + subgrupuri_masini.Items[jj].SubItems[1].Text : "");
									
								}
							}
						}

						// If no car matched, the split yields one empty string, so an empty entry
						// precedes "Toate".
						string[] car12s = strSG12.Split('\t');
						for (int ii= 0; ii < car12s.Length; ii++)
						{
							car12.Items.Add(car12s[ii]);
						}

						car12.Items.Add("Toate");			

						car12.Text = "Toate";
					}
				}
				else
				{
					car12.Items.Clear();
			
					for (int ii= 0; ii < grupuri_subgrupuri.Items.Count; ii++)
					{
						if(grupuri_subgrupuri.Items[ii].SubItems[0].Text == grupuri[grup12.SelectedIndex].Split(';')[0])
						{
							for (int jj= 0; jj < lst_subgrupuri.Items.Count; jj++)
							{
							
								// The subgroup is matched by name and must also belong to the
								// selected group, since different groups may share a subgroup
								// name.
								if(lst_subgrupuri.Items[jj].SubItems[1].Text == subgrup12.Text && grupuri_subgrupuri.Items[ii].SubItems[1].Text == lst_subgrupuri.Items[jj].SubItems[0].Text)
								{
									for (int ll= 0; ll < subgrupuri_masini.Items.Count; ll++)
									{
		
										if(lst_subgrupuri.Items[jj].SubItems[0].Text == subgrupuri_masini.Items[ll].SubItems[0].Text)
											car12.Items.Add(subgrupuri_masini.Items[ll].SubItems[1].Text);
									}
								}
							}
						}
					}

					car12.Items.Add("Toate");			

					car12.Text = "Toate";
				}
			}
		}

		/// <summary>
		/// Sends the chosen filters and date range to the sales page and fills lst_vanzari from the
		/// HTML table it returns.
		/// </summary>
		private void get12_Click(object sender, System.EventArgs e)
		{
			lst_vanzari.Items.Clear();

			// "0" is sent for any filter left at "Toate".
			string Id_grup = "0";
			string Id_subgrup = "0";
			string nr_masina = "0";

			if (grup12.Text != "Toate" )
			{
				Id_grup = grupuri[grup12.SelectedIndex].Split(';')[0];
			}			
			
			// This branch only runs for a specific subgroup, which the group handler offers only
			// when a specific group is chosen, so grup12.SelectedIndex indexes grupuri.
			if (subgrup12.Text != "Toate" )
			{
				for (int ii= 0; ii < grupuri_subgrupuri.Items.Count; ii++)
				{
					if(grupuri_subgrupuri.Items[ii].SubItems[0].Text == grupuri[grup12.SelectedIndex].Split(';')[0])
					{
						for (int jj= 0; jj < lst_subgrupuri.Items.Count; jj++)
						{
							
							if(lst_subgrupuri.Items[jj].SubItems[1].Text == subgrup12.Text && grupuri_subgrupuri.Items[ii].SubItems[1].Text == lst_subgrupuri.Items[jj].SubItems[0].Text)
								Id_subgrup = lst_subgrupuri.Items[jj].SubItems[0].Text;
						}
					}
				}
			}

			if (car12.Text != "Toate" )
			{
				nr_masina = car12.Text;
			}

			// Replaces ":" with "_" and the space with "~", so a time part "07:05:30" is sent as
			// "~07_05_30".
			string dela = DateTimeToStringMySQL(from12.Value).Replace(":","_").Replace(" ","~");
			string panala = DateTimeToStringMySQL(to12.Value).Replace(":","_").Replace(" ","~");

			string[] servss = servere.Split('\t');

			WebClient Client = new WebClient (); 

			try
			{
				// The reply overwrites the cars.txt saved by Connect.
				Client.DownloadFile("http://" + servss[server.SelectedIndex] + "/gps/vnz.php?user=" + Uri.EscapeDataString(user.Text) + "&pass=" + Uri.EscapeDataString(pass.Text) + "&Id_grup=" + Id_grup + "&Id_subgrup=" + Id_subgrup + "&nr_masina=" + nr_masina + "&dela=" + dela + "&panala=" + panala, Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + "temp" + Path.DirectorySeparatorChar + "cars.txt");
			}

			catch (Exception ex) 
			{
				MessageBox.Show("Server sau pagina indisponibila\n  Eroare:\r\n\r\n" + ex.ToString());
				return;
			}		
			
			container.LoadFile(Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + "temp" + Path.DirectorySeparatorChar + "cars.txt", RichTextBoxStreamType.PlainText);

			// Turns table rows into lines, cells into tabs, and "<br>" into ";". The wrapper
			// strings are removed only when they match exactly.
			string strHeaders = container.Text.Replace("<html><body><table><tr><td>","").Replace("</td></tr></table></body></html>","").Replace("</td></tr><tr><td>", "\n").Replace("</td><td>", "\t").Replace("<br>", ";");
			
			string[] words = strHeaders.Split('\n');

			foreach(string linie in words) 
			{
				string[] OneLineInformation = linie.Split('\t');
				// A line without columns (an empty table, or a line break at the end) is no sale
				if(OneLineInformation.Length < 4)
					continue;
						
				// Column 2 is the sale text. Its first ";" part goes to the Client column, while
				// the full text goes to SubItems[3] and column 3 to the hidden latlon column.
				string[] insideString = OneLineInformation[2].Split(';');
				lst_vanzari.Items.Add(new ListViewItem(new string[] {OneLineInformation[0], OneLineInformation[1], insideString[0],OneLineInformation[2], OneLineInformation[3]}));
			}

		}

		/// <summary>
		/// Shows the selected sale's full text with each ";" part on its own indented line and
		/// every ")" removed.
		/// </summary>
		private void lst_vanzari_DoubleClick(object sender, System.EventArgs e)
		{
			if(lst_vanzari.SelectedItems.Count > 0)
			{
				MessageBox.Show(lst_vanzari.Items[lst_vanzari.SelectedIndices[0]].SubItems[3].Text.Replace(";", "\r\n     ").Replace(")", ""));
			}
		}

		/// <summary>
		/// Uses only the first checked row and shows the same sale text as a double-click, not the
		/// latlon column.
		/// </summary>
		private void xpButton4_Click(object sender, System.EventArgs e)
		{
			if(lst_vanzari.CheckedItems.Count > 0)
			{
				MessageBox.Show(lst_vanzari.CheckedItems[0].SubItems[3].Text.Replace(";", "\r\n     ").Replace(")", ""));
			}
			else
			{
				MessageBox.Show("Nu aveti nici o vanzare bifata pentru a fi vizualizata");
		
			}

	}
}
}
