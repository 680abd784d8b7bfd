namespace SQLTree.Main.Actions
{
    partial class SQLScriptActionPage
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tecSQL = new ICSharpCode.TextEditor.TextEditorControl();
            this.SuspendLayout();
            // 
            // tecSQL
            // 
            this.tecSQL.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tecSQL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tecSQL.Location = new System.Drawing.Point(0, 0);
            this.tecSQL.Name = "tecSQL";
            this.tecSQL.Size = new System.Drawing.Size(872, 699);
            this.tecSQL.TabIndex = 0;
            // 
            // SQLScriptActionPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tecSQL);
            this.Name = "SQLScriptActionPage";
            this.Size = new System.Drawing.Size(872, 699);
            this.ResumeLayout(false);
        }

        private ICSharpCode.TextEditor.TextEditorControl tecSQL;
    }
}
