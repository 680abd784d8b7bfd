namespace SQLTree.Main.Actions
{
    partial class ResultActionPage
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
            this.tecQuery = new ICSharpCode.TextEditor.TextEditorControl();
            this.SuspendLayout();
            // 
            // tecQuery
            // 
            this.tecQuery.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tecQuery.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tecQuery.Location = new System.Drawing.Point(0, 0);
            this.tecQuery.Name = "tecQuery";
            this.tecQuery.Size = new System.Drawing.Size(872, 699);
            this.tecQuery.TabIndex = 0;
            // 
            // ResultActionPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tecQuery);
            this.Name = "ResultActionPage";
            this.Size = new System.Drawing.Size(872, 699);
            this.ResumeLayout(false);
        }

        private ICSharpCode.TextEditor.TextEditorControl tecQuery;
    }
}
