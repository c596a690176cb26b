/*
 * Help window whose bold, vertically scrolling multiline text box fills the form and starts empty,
 * so callers set the internal mesaj text; OK closes it.
 */
namespace listen
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class Help : System.Windows.Forms.Form
	{
		internal Joaqs.UI.XpButton xpButton1;
		internal Joaqs.UI.XpTextBox mesaj;
		private System.ComponentModel.Container components = null;

		public Help()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		
		/// <summary>
		/// The button is added before mesaj, so it stays above the docked text box.
		/// </summary>
		private void InitializeComponent()
		{
            this.mesaj = new Joaqs.UI.XpTextBox();
            this.xpButton1 = new Joaqs.UI.XpButton();
            this.SuspendLayout();
            // 
            // mesaj
            // 
            this.mesaj.BackColor = System.Drawing.Color.PapayaWhip;
            this.mesaj.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mesaj.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mesaj.ForeColor = System.Drawing.Color.SteelBlue;
            this.mesaj.Location = new System.Drawing.Point(0, 0);
            this.mesaj.Multiline = true;
            this.mesaj.Name = "mesaj";
            this.mesaj.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.mesaj.Size = new System.Drawing.Size(512, 273);
            this.mesaj.TabIndex = 0;
            this.mesaj.Text = "";
            // 
            // xpButton1
            // 
            this.xpButton1.BackColor = System.Drawing.Color.LightGray;
            this.xpButton1.Location = new System.Drawing.Point(224, 248);
            this.xpButton1.Name = "xpButton1";
            this.xpButton1.Size = new System.Drawing.Size(80, 24);
            this.xpButton1.TabIndex = 1;
            this.xpButton1.Text = "0K";
            this.xpButton1.Click += new System.EventHandler(this.xpButton1_Click);
            // 
            // Help
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(512, 273);
            this.Controls.Add(this.xpButton1);
            this.Controls.Add(this.mesaj);
            this.Name = "Help";
            this.Text = "Help";
            this.ResumeLayout(false);

        }

		private void xpButton1_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

	}
}
