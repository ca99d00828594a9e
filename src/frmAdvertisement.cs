using System;
using System.Windows.Forms;

namespace 弹窗防火墙
{
	public class frmAdvertisement : Form
	{
		private Label lblShop;
		private Label lblShopAddress;

		private System.ComponentModel.Container components = null;
		public frmAdvertisement()
		{
			InitializeComponent();
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
            this.lblShop = new System.Windows.Forms.Label();
            this.lblShopAddress = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblShop
            // 
            this.lblShop.AutoSize = true;
            this.lblShop.Location = new System.Drawing.Point(12, 12);
            this.lblShop.Name = "lblShop";
            this.lblShop.Size = new System.Drawing.Size(125, 12);
            this.lblShop.TabIndex = 0;
            this.lblShop.Text = "欢迎光临我的淘宝小店";
            // 
            // lblShopAddress
            // 
            this.lblShopAddress.AutoSize = true;
            this.lblShopAddress.Location = new System.Drawing.Point(12, 36);
            this.lblShopAddress.Name = "lblShopAddress";
            this.lblShopAddress.Size = new System.Drawing.Size(143, 12);
            this.lblShopAddress.TabIndex = 1;
            this.lblShopAddress.Text = "http://shop.example/";
            // 
            // frmAdvertisement
            // 
            this.ClientSize = new System.Drawing.Size(234, 66);
            this.Controls.Add(this.lblShop);
            this.Controls.Add(this.lblShopAddress);
            this.MaximizeBox = false;
            this.Name = "frmAdvertisement";
            this.Text = "广告";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
	}
}
