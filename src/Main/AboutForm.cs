/*
 * About dialog showing the running assembly's name and version, plus a licence line that callers
 * can overwrite through License after construction.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace SQLTree.Main
{
    /// <summary>
    /// Shows the program's name, version and the licence line.
    /// </summary>
    public class AboutForm : Form
    {
        private Label lblProduct;
        private Label lblLicense;
        private Button btnOK;

        public AboutForm()
        {
            // Must run before the label texts are set, since the labels are null until it creates
            // them.
            InitializeComponent();
            AssemblyName name = Assembly.GetExecutingAssembly().GetName();
            lblProduct.Text = name.Name + " " + name.Version;
            lblLicense.Text = "Licensed to: ";
        }

        public string License
        {
            get { return lblLicense.Text; }
            set { lblLicense.Text = value; }
        }

        private void InitializeComponent()
        {
            this.lblProduct = new Label();
            this.lblLicense = new Label();
            this.btnOK = new Button();
            this.SuspendLayout();
            // 
            // lblProduct
            // 
            this.lblProduct.Font = new Font(this.Font.FontFamily, 12F, FontStyle.Bold);
            this.lblProduct.Location = new Point(12, 12);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Size = new Size(330, 24);
            // 
            // lblLicense
            // 
            this.lblLicense.Location = new Point(12, 48);
            this.lblLicense.Name = "lblLicense";
            this.lblLicense.Size = new Size(330, 40);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(267, 96);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "OK";
            // 
            // AboutForm
            // 
            this.AcceptButton = this.btnOK;
            this.ClientSize = new Size(354, 131);
            this.Controls.Add(this.lblProduct);
            this.Controls.Add(this.lblLicense);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About SQLTree";
            this.ResumeLayout(false);
        }
    }
}
