namespace SQLTree.Main.Actions
{
    partial class ChangeValueCodeActionPage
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
            this.pnlSelect = new System.Windows.Forms.Panel();
            this.lblTarget = new System.Windows.Forms.Label();
            this.txtTarget = new System.Windows.Forms.TextBox();
            this.lblModifier = new System.Windows.Forms.Label();
            this.txtModifier = new System.Windows.Forms.TextBox();
            this.lblPrimaryKey = new System.Windows.Forms.Label();
            this.txtPrimaryKey = new System.Windows.Forms.TextBox();
            this.lblDataColumn = new System.Windows.Forms.Label();
            this.txtDataColumn = new System.Windows.Forms.TextBox();
            this.lblExtraColumns = new System.Windows.Forms.Label();
            this.txtExtraColumns = new System.Windows.Forms.TextBox();
            this.lblClause = new System.Windows.Forms.Label();
            this.txtClause = new System.Windows.Forms.TextBox();
            this.tecCode = new ICSharpCode.TextEditor.TextEditorControl();
            this.pnlSelect.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlSelect
            // 
            this.pnlSelect.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSelect.Location = new System.Drawing.Point(0, 0);
            this.pnlSelect.Name = "pnlSelect";
            this.pnlSelect.Size = new System.Drawing.Size(872, 162);
            this.pnlSelect.TabIndex = 0;
            // 
            // lblTarget
            // 
            this.lblTarget.AutoSize = true;
            this.lblTarget.Location = new System.Drawing.Point(6, 9);
            this.lblTarget.Name = "lblTarget";
            this.lblTarget.Text = "Target:";
            // 
            // txtTarget
            // 
            this.txtTarget.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTarget.Location = new System.Drawing.Point(100, 6);
            this.txtTarget.Name = "txtTarget";
            this.txtTarget.Size = new System.Drawing.Size(766, 20);
            this.txtTarget.TabIndex = 0;
            this.pnlSelect.Controls.Add(this.lblTarget);
            this.pnlSelect.Controls.Add(this.txtTarget);
            // 
            // lblModifier
            // 
            this.lblModifier.AutoSize = true;
            this.lblModifier.Location = new System.Drawing.Point(6, 35);
            this.lblModifier.Name = "lblModifier";
            this.lblModifier.Text = "Modifier:";
            // 
            // txtModifier
            // 
            this.txtModifier.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtModifier.Location = new System.Drawing.Point(100, 32);
            this.txtModifier.Name = "txtModifier";
            this.txtModifier.Size = new System.Drawing.Size(766, 20);
            this.txtModifier.TabIndex = 1;
            this.pnlSelect.Controls.Add(this.lblModifier);
            this.pnlSelect.Controls.Add(this.txtModifier);
            // 
            // lblPrimaryKey
            // 
            this.lblPrimaryKey.AutoSize = true;
            this.lblPrimaryKey.Location = new System.Drawing.Point(6, 61);
            this.lblPrimaryKey.Name = "lblPrimaryKey";
            this.lblPrimaryKey.Text = "Primary Key:";
            // 
            // txtPrimaryKey
            // 
            this.txtPrimaryKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPrimaryKey.Location = new System.Drawing.Point(100, 58);
            this.txtPrimaryKey.Name = "txtPrimaryKey";
            this.txtPrimaryKey.Size = new System.Drawing.Size(766, 20);
            this.txtPrimaryKey.TabIndex = 2;
            this.pnlSelect.Controls.Add(this.lblPrimaryKey);
            this.pnlSelect.Controls.Add(this.txtPrimaryKey);
            // 
            // lblDataColumn
            // 
            this.lblDataColumn.AutoSize = true;
            this.lblDataColumn.Location = new System.Drawing.Point(6, 87);
            this.lblDataColumn.Name = "lblDataColumn";
            this.lblDataColumn.Text = "Data Column:";
            // 
            // txtDataColumn
            // 
            this.txtDataColumn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDataColumn.Location = new System.Drawing.Point(100, 84);
            this.txtDataColumn.Name = "txtDataColumn";
            this.txtDataColumn.Size = new System.Drawing.Size(766, 20);
            this.txtDataColumn.TabIndex = 3;
            this.pnlSelect.Controls.Add(this.lblDataColumn);
            this.pnlSelect.Controls.Add(this.txtDataColumn);
            // 
            // lblExtraColumns
            // 
            this.lblExtraColumns.AutoSize = true;
            this.lblExtraColumns.Location = new System.Drawing.Point(6, 113);
            this.lblExtraColumns.Name = "lblExtraColumns";
            this.lblExtraColumns.Text = "Extra Columns:";
            // 
            // txtExtraColumns
            // 
            this.txtExtraColumns.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtExtraColumns.Location = new System.Drawing.Point(100, 110);
            this.txtExtraColumns.Name = "txtExtraColumns";
            this.txtExtraColumns.Size = new System.Drawing.Size(766, 20);
            this.txtExtraColumns.TabIndex = 4;
            this.pnlSelect.Controls.Add(this.lblExtraColumns);
            this.pnlSelect.Controls.Add(this.txtExtraColumns);
            // 
            // lblClause
            // 
            this.lblClause.AutoSize = true;
            this.lblClause.Location = new System.Drawing.Point(6, 139);
            this.lblClause.Name = "lblClause";
            this.lblClause.Text = "Clause (WHERE):";
            // 
            // txtClause
            // 
            this.txtClause.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtClause.Location = new System.Drawing.Point(100, 136);
            this.txtClause.Name = "txtClause";
            this.txtClause.Size = new System.Drawing.Size(766, 20);
            this.txtClause.TabIndex = 5;
            this.pnlSelect.Controls.Add(this.lblClause);
            this.pnlSelect.Controls.Add(this.txtClause);
            // 
            // tecCode
            // 
            this.tecCode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tecCode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tecCode.Location = new System.Drawing.Point(0, 162);
            this.tecCode.Name = "tecCode";
            this.tecCode.Size = new System.Drawing.Size(872, 537);
            this.tecCode.TabIndex = 1;
            // 
            // ChangeValueCodeActionPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tecCode);
            this.Controls.Add(this.pnlSelect);
            this.Name = "ChangeValueCodeActionPage";
            this.Size = new System.Drawing.Size(872, 699);
            this.pnlSelect.ResumeLayout(false);
            this.pnlSelect.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pnlSelect;
        private System.Windows.Forms.Label lblTarget;
        private System.Windows.Forms.TextBox txtTarget;
        private System.Windows.Forms.Label lblModifier;
        private System.Windows.Forms.TextBox txtModifier;
        private System.Windows.Forms.Label lblPrimaryKey;
        private System.Windows.Forms.TextBox txtPrimaryKey;
        private System.Windows.Forms.Label lblDataColumn;
        private System.Windows.Forms.TextBox txtDataColumn;
        private System.Windows.Forms.Label lblExtraColumns;
        private System.Windows.Forms.TextBox txtExtraColumns;
        private System.Windows.Forms.Label lblClause;
        private System.Windows.Forms.TextBox txtClause;
        private ICSharpCode.TextEditor.TextEditorControl tecCode;
    }
}
