/*
 * Provides the window shown when the program starts with no arguments. The user picks a source and
 * a destination file through file dialogs, types an address and ticks the zero-check and backup
 * options. Go checks that the three fields are filled, passes them to a CFileOP and shows the
 * outcome in the read-only status box, using the same messages as the command line.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AddBin
{
	/// <summary>
	/// Summary description for frmISF.
	/// </summary>
	public class frmISF : System.Windows.Forms.Form
	{	private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Label lblSource;
		private System.Windows.Forms.TextBox txtSource;
		private System.Windows.Forms.Label lblDest;
		private System.Windows.Forms.TextBox txtDest;
		private System.Windows.Forms.Button btnSource;
		private System.Windows.Forms.Button btnDest;
		private System.Windows.Forms.Button btnGo;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.TextBox txtStatus;
		private System.Windows.Forms.TextBox txtAddress;
		private System.Windows.Forms.Label lbAddress;
		private System.Windows.Forms.CheckBox chbCheckZero;
		private System.Windows.Forms.CheckBox chbBak;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmISF()
		{	//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Fills in address zero in hex form, so the field starts with a value the parser
			// accepts.
			this.txtAddress.Text = "0x00";
		}

		/// <summary>
		/// Clean up any resources being used.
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{	System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmISF));
			this.lblSource = new System.Windows.Forms.Label();
			this.txtSource = new System.Windows.Forms.TextBox();
			this.lblDest = new System.Windows.Forms.Label();
			this.txtDest = new System.Windows.Forms.TextBox();
			this.txtStatus = new System.Windows.Forms.TextBox();
			this.txtAddress = new System.Windows.Forms.TextBox();
			this.lbAddress = new System.Windows.Forms.Label();
			this.btnSource = new System.Windows.Forms.Button();
			this.btnDest = new System.Windows.Forms.Button();
			this.lblStatus = new System.Windows.Forms.Label();
			this.btnGo = new System.Windows.Forms.Button();
			this.btnExit = new System.Windows.Forms.Button();
			this.chbCheckZero = new System.Windows.Forms.CheckBox();
			this.chbBak = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// lblSource
			// 
			this.lblSource.Location = new System.Drawing.Point(33, 31);
			this.lblSource.Name = "lblSource";
			this.lblSource.Size = new System.Drawing.Size(54, 15);
			this.lblSource.TabIndex = 0;
			this.lblSource.Text = "Source";
			// 
			// txtSource
			// 
			this.txtSource.Location = new System.Drawing.Point(113, 28);
			this.txtSource.Name = "txtSource";
			this.txtSource.Size = new System.Drawing.Size(220, 20);
			this.txtSource.TabIndex = 1;
			this.txtSource.Text = "";
			// 
			// lblDest
			// 
			this.lblDest.Location = new System.Drawing.Point(33, 73);
			this.lblDest.Name = "lblDest";
			this.lblDest.Size = new System.Drawing.Size(54, 21);
			this.lblDest.TabIndex = 2;
			this.lblDest.Text = "Dest.";
			// 
			// txtDest
			// 
			this.txtDest.Location = new System.Drawing.Point(113, 76);
			this.txtDest.Name = "txtDest";
			this.txtDest.Size = new System.Drawing.Size(220, 20);
			this.txtDest.TabIndex = 3;
			this.txtDest.Text = "";
			// 
			// txtStatus
			// 
			this.txtStatus.Location = new System.Drawing.Point(113, 166);
			this.txtStatus.Name = "txtStatus";
			this.txtStatus.ReadOnly = true;
			this.txtStatus.Size = new System.Drawing.Size(220, 20);
			this.txtStatus.TabIndex = 4;
			this.txtStatus.Text = "";
			// 
			// txtAddress
			// 
			this.txtAddress.Location = new System.Drawing.Point(113, 125);
			this.txtAddress.Name = "txtAddress";
			this.txtAddress.Size = new System.Drawing.Size(220, 20);
			this.txtAddress.TabIndex = 5;
			this.txtAddress.Text = "";
			// 
			// lbAddress
			// 
			this.lbAddress.Location = new System.Drawing.Point(33, 121);
			this.lbAddress.Name = "lbAddress";
			this.lbAddress.Size = new System.Drawing.Size(54, 21);
			this.lbAddress.TabIndex = 6;
			this.lbAddress.Text = "Address";
			// 
			// btnSource
			// 
			this.btnSource.Location = new System.Drawing.Point(367, 28);
			this.btnSource.Name = "btnSource";
			this.btnSource.Size = new System.Drawing.Size(66, 27);
			this.btnSource.TabIndex = 7;
			this.btnSource.Text = "Select...";
			this.btnSource.Click += new System.EventHandler(this.btnSource_Click);
			// 
			// btnDest
			// 
			this.btnDest.Location = new System.Drawing.Point(367, 76);
			this.btnDest.Name = "btnDest";
			this.btnDest.Size = new System.Drawing.Size(66, 28);
			this.btnDest.TabIndex = 8;
			this.btnDest.Text = "Select...";
			this.btnDest.Click += new System.EventHandler(this.btnDest_Click);
			// 
			// lblStatus
			// 
			this.lblStatus.Location = new System.Drawing.Point(33, 169);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(54, 14);
			this.lblStatus.TabIndex = 9;
			this.lblStatus.Text = "Status";
			// 
			// btnGo
			// 
			this.btnGo.Location = new System.Drawing.Point(367, 125);
			this.btnGo.Name = "btnGo";
			this.btnGo.Size = new System.Drawing.Size(66, 28);
			this.btnGo.TabIndex = 10;
			this.btnGo.Text = "Go!";
			this.btnGo.Click += new System.EventHandler(this.btnGo_Click);
			// 
			// btnExit
			// 
			this.btnExit.Location = new System.Drawing.Point(367, 173);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(66, 28);
			this.btnExit.TabIndex = 11;
			this.btnExit.Text = "Exit";
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// chbCheckZero
			// 
			this.chbCheckZero.Location = new System.Drawing.Point(40, 208);
			this.chbCheckZero.Name = "chbCheckZero";
			this.chbCheckZero.Size = new System.Drawing.Size(288, 24);
			this.chbCheckZero.TabIndex = 12;
			this.chbCheckZero.Text = "Check dest. area is all zero.";
			// 
			// chbBak
			// 
			this.chbBak.Location = new System.Drawing.Point(40, 248);
			this.chbBak.Name = "chbBak";
			this.chbBak.Size = new System.Drawing.Size(288, 16);
			this.chbBak.TabIndex = 13;
			this.chbBak.Text = "Make back up.";
			// 
			// frmISF
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(459, 285);
			this.Controls.Add(this.chbBak);
			this.Controls.Add(this.chbCheckZero);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.btnGo);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.btnDest);
			this.Controls.Add(this.btnSource);
			this.Controls.Add(this.lbAddress);
			this.Controls.Add(this.txtAddress);
			this.Controls.Add(this.txtStatus);
			this.Controls.Add(this.txtDest);
			this.Controls.Add(this.txtSource);
			this.Controls.Add(this.lblDest);
			this.Controls.Add(this.lblSource);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmISF";
			this.Text = "AddBin - adding binary to file";
			this.ResumeLayout(false);

		}
		#endregion
		
		
		private void btnExit_Click(object sender, System.EventArgs e)
		{	Application.Exit();		}

		private void btnSource_Click(object sender, System.EventArgs e)
		{	this.txtStatus.Text = "";			
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Multiselect = false;
			openFileDialog.ShowDialog();
			// A new dialog is made on each click, and the text box changes only when a file was
			// picked, so cancelling keeps the earlier path.
			if(openFileDialog.FileNames.Length > 0)
			{	this.txtSource.Text = openFileDialog.FileName;		}	
		}

		private void btnDest_Click(object sender, System.EventArgs e)
		{	this.txtStatus.Text = "";			
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Multiselect = false;
			openFileDialog.ShowDialog();
			// As with the source, cancelling the dialog leaves the destination path unchanged.
			if(openFileDialog.FileNames.Length > 0)
			{	this.txtDest.Text = openFileDialog.FileName;		}	
		}

		/// <summary>
		/// Empty fields are caught before any file work. The checks run in field order, so only the
		/// first missing field is reported.
		/// </summary>
		private void btnGo_Click(object sender, System.EventArgs e)
		{	this.txtStatus.Text = "";
			//param check
			if(this.txtSource.Text.Length == 0) 
			{	this.txtStatus.Text = "Select source.";				return;		}
			if(this.txtDest.Text.Length == 0) 
			{	this.txtStatus.Text = "Select Dest.";				return;		}
			if(this.txtAddress.Text.Length == 0) 
			{	this.txtStatus.Text = "Input Address.";				return;		}
			//file op
			e_IF retVal = e_IF.ERR_OTHER;
			// InsertFile catches its own exceptions and returns ERR_OTHER, so an exception that
			// reaches this catch comes from the constructor's address parsing, which is why it is
			// reported as an address error.
			try
			{	CFileOP cFileOP = new CFileOP(this.txtSource.Text,
				                                 this.txtDest.Text,
				                                 this.txtAddress.Text,
				                                 this.chbCheckZero.Checked,
				                                 this.chbBak.Checked);
				retVal = cFileOP.InsertFile();
			}	
			catch
			{	this.txtStatus.Text = "Error: Wrong dest address format!"	;		return;		}
			if(e_IF.OK == retVal)		
			{	this.txtStatus.Text = "Done!";				}
			else	
			{	this.txtStatus.Text = CMain.GetErrMsg(retVal);		}
		}
	}//form over
}
