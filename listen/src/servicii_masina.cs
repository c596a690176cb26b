/*
 * Window with two bordered, auto-scrolling panels, tels on top and ios below the "Senzori" label,
 * plus a Close button; the panels and the serviciu array are internal and empty here, so other
 * code in the assembly fills them.
 */
namespace listen
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

    public class servicii_masina : System.Windows.Forms.Form
	{
		private Joaqs.UI.XpButton xpButton2;
		internal System.Windows.Forms.Panel tels;
		internal System.Windows.Forms.Panel ios;
        private System.Windows.Forms.Label label1;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set by the constructor; nothing in this class reads it.
		/// </summary>
		internal Form1 parinte = null;

        /// <summary>
        /// Ten slots, each null until assigned.
        /// </summary>
        internal serviciu[] servicii_tel = new serviciu[10];
        public servicii_masina(Form1 parinte)
		{
			InitializeComponent();
			this.parinte = parinte;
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
		private void InitializeComponent()
		{
			this.xpButton2 = new Joaqs.UI.XpButton();
			this.tels = new System.Windows.Forms.Panel();
			this.ios = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // xpButton2
            // 
            this.xpButton2.Location = new System.Drawing.Point(162, 420);
            this.xpButton2.Name = "xpButton2";
            this.xpButton2.Size = new System.Drawing.Size(56, 22);
            this.xpButton2.TabIndex = 2;
            this.xpButton2.Text = "Close";
            this.xpButton2.Click += new System.EventHandler(this.xpButton2_Click);
            // 
            // tels
            // 
            this.tels.AutoScroll = true;
            this.tels.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tels.Location = new System.Drawing.Point(0, 2);
            this.tels.Name = "tels";
            this.tels.Size = new System.Drawing.Size(384, 198);
            this.tels.TabIndex = 3;
            // 
            // ios
            // 
            this.ios.AutoScroll = true;
            this.ios.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ios.Location = new System.Drawing.Point(0, 218);
            this.ios.Name = "ios";
            this.ios.Size = new System.Drawing.Size(384, 198);
            this.ios.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(2, 204);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 16);
            this.label1.TabIndex = 4;
            this.label1.Text = "Senzori";
            // 
            // servicii_masina
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.LightGray;
            this.ClientSize = new System.Drawing.Size(384, 455);
            this.Controls.Add(this.ios);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tels);
            this.Controls.Add(this.xpButton2);
            this.Name = "servicii_masina";
            this.Text = "servicii_masina";
            this.ResumeLayout(false);

        }
		#endregion

		private void xpButton2_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void xpButton1_Click(object sender, System.EventArgs e)
		{
		
		}

	}
}
