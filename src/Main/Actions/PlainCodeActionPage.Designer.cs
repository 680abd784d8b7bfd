namespace SQLTree.Main.Actions
{
    partial class PlainCodeActionPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tecCode = new ICSharpCode.TextEditor.TextEditorControl();
            this.SuspendLayout();
            // 
            // tecCode
            // 
            this.tecCode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tecCode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tecCode.Location = new System.Drawing.Point(0, 0);
            this.tecCode.Name = "tecCode";
            this.tecCode.ShowEOLMarkers = true;
            this.tecCode.ShowInvalidLines = false;
            this.tecCode.ShowLineNumbers = false;
            this.tecCode.ShowSpaces = true;
            this.tecCode.ShowTabs = true;
            this.tecCode.ShowVRuler = true;
            this.tecCode.Size = new System.Drawing.Size(872, 699);
            this.tecCode.TabIndent = 3;
            this.tecCode.TabIndex = 3;
            // 
            // PlainCodeActionPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tecCode);
            this.Name = "PlainCodeActionPage";
            this.Size = new System.Drawing.Size(872, 699);
            this.ResumeLayout(false);

        }
        
        #endregion
        
        private ICSharpCode.TextEditor.TextEditorControl tecCode;
    }
}
