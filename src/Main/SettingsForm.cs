/*
 * Builds an options dialog from a list of Setting objects. The constructor sorts a copy by
 * category, writes a bold header per category, and lays out each setting's name, editor and
 * optional description down a scrolling panel, remembering each editor. On OK the editors' values
 * are written into the same Setting objects, so the caller sees them; Cancel leaves them
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SQLTree.Main
{
    /// <summary>
    /// Shows settings grouped by category, each with its description and an editor of its own
    /// type: a check box for a bool, a choice for an enum. OK writes the edited values back into
    /// the settings.
    /// </summary>
    public class SettingsForm : Form
    {
        /// <summary>
        /// One editable setting; only Value can change after construction.
        /// </summary>
        public class Setting
        {
            private string msName;
            private string msCategory;
            private string msDescription;
            private Type mType;
            private object mValue;

            public Setting(string name, string category, string description, Type type, object value)
            {
                msName = name;
                msCategory = category;
                msDescription = description;
                mType = type;
                mValue = value;
            }

            public string Name { get { return msName; } }
            public string Category { get { return msCategory; } }
            public string Description { get { return msDescription; } }
            public Type Type { get { return mType; } }
            public object Value { get { return mValue; } set { mValue = value; } }
        }

        /// <summary>
        /// The caller's list and objects, changed in place on OK.
        /// </summary>
        private List<Setting> mSettings;
        private Dictionary<Setting, Control> mEditors = new Dictionary<Setting, Control>();

        private Panel pnlSettings;
        private Button btnOK;
        private Button btnCancel;

        public static DialogResult ShowDialog(IWin32Window owner, List<Setting> settings)
        {
            using (SettingsForm form = new SettingsForm(settings))
            {
                return form.ShowDialog(owner);
            }
        }

        public SettingsForm(List<Setting> settings)
        {
            mSettings = settings;
            InitializeComponent();

            // Sorting a copy leaves the caller's list in its order; List.Sort is not stable, so
            // settings within one category may change order on screen.
            List<Setting> sorted = new List<Setting>(settings);
            sorted.Sort(delegate(Setting a, Setting b) { return String.Compare(a.Category, b.Category, StringComparison.Ordinal); });
            // Running vertical offset: a header takes 22 pixels, a setting row 26, a description
            // 22. One category with one described setting puts the header at 8, the editor at 30
            // with its name at 33, the description at 56, and leaves y at 78.
            int y = 8;
            string category = null;
            foreach (Setting setting in sorted)
            {
                // The sort keeps each category together, so each header is written once.
                if (setting.Category != category)
                {
                    category = setting.Category;
                    AddLabel(category, new Font(Font, FontStyle.Bold), SystemColors.ControlText, 8, y);
                    y += 22;
                }
                AddLabel(setting.Name, Font, SystemColors.ControlText, 20, y + 3);
                Control editor = MakeEditor(setting);
                // Throws if the same Setting object appears twice.
                mEditors.Add(setting, editor);
                editor.Location = new Point(180, y);
                editor.Width = 220;
                pnlSettings.Controls.Add(editor);
                y += 26;
                if (setting.Description != null)
                {
                    AddLabel(setting.Description, Font, SystemColors.GrayText, 20, y);
                    y += 22;
                }
            }
        }

        private void AddLabel(string text, Font font, Color color, int x, int y)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Font = font;
            label.ForeColor = color;
            label.Location = new Point(x, y);
            label.Text = text;
            pnlSettings.Controls.Add(label);
        }

        /// <summary>
        /// A bool gets a check box; every other type is taken as an enum, and Enum.GetValues throws
        /// for a type that is not one.
        /// </summary>
        private static Control MakeEditor(Setting setting)
        {
            Control editor;
            if (setting.Type == typeof(bool))
            {
                CheckBox check = new CheckBox();
                // A value that is not a bool leaves the box unchecked.
                check.Checked = setting.Value is bool && (bool)setting.Value;
                editor = check;
            }
            else
            {
                ComboBox combo = new ComboBox();
                combo.DropDownStyle = ComboBoxStyle.DropDownList;
                foreach (object value in Enum.GetValues(setting.Type))
                {
                    combo.Items.Add(value);
                }
                // If the value equals none of the listed enum values nothing is selected, and OK
                // then writes back null.
                combo.SelectedItem = setting.Value;
                editor = combo;
            }
            return editor;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            foreach (Setting setting in mSettings)
            {
                Control editor = mEditors[setting];
                if (editor is CheckBox)
                {
                    setting.Value = ((CheckBox)editor).Checked;
                }
                else
                {
                    setting.Value = ((ComboBox)editor).SelectedItem;
                }
            }
            // Setting DialogResult closes the modal form.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.pnlSettings = new Panel();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // pnlSettings
            // 
            this.pnlSettings.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlSettings.AutoScroll = true;
            this.pnlSettings.BorderStyle = BorderStyle.FixedSingle;
            this.pnlSettings.Location = new Point(8, 8);
            this.pnlSettings.Name = "pnlSettings";
            this.pnlSettings.Size = new Size(424, 300);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(276, 316);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(357, 316);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "Cancel";
            // 
            // SettingsForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(440, 347);
            this.Controls.Add(this.pnlSettings);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Name = "SettingsForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Options";
            this.ResumeLayout(false);
        }
    }
}
