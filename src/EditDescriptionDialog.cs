/*
 * Modal dialog with one text box, filled from the constructor's description, plus OK and Cancel
 * buttons that set DialogResult. The caller reads the edited text from Description after it
 * closes.
 */
#region Using
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Calderix
{
    namespace Communication
    {
        /// <summary>
        /// Dialog for a node description. A null description starts the text box empty.
        /// </summary>
        public class EditDescriptionDialog : Form
        {
            #region Private data
            private System.ComponentModel.IContainer components = null;
            private System.Windows.Forms.TextBox textBoxDescription;
            private System.Windows.Forms.Button buttonOk;
            private System.Windows.Forms.Button buttonCancel;
            #endregion
            #region Constructor
            public EditDescriptionDialog(string description)
            {
                InitializeComponent();
                textBoxDescription.Text = description ?? "";
            }
            #endregion
            #region Public Properties
            public string Description
            {
                // Returns the box's current text whether OK or Cancel closed the dialog, so the
                // caller must check DialogResult first.
                get { return textBoxDescription.Text; }
            }
            #endregion

            #region Overrides of Form
            protected override void Dispose(bool disposing)
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            #endregion

            #region Component designer
            /// <summary>
            /// The text box stretches with the width, and the buttons stay in the bottom-right
            /// corner when the dialog is resized above MinimumSize.
            /// </summary>
            private void InitializeComponent()
            {
                this.textBoxDescription = new System.Windows.Forms.TextBox();
                this.buttonOk = new System.Windows.Forms.Button();
                this.buttonCancel = new System.Windows.Forms.Button();
                this.SuspendLayout();
                // 
                // textBoxDescription
                // 
                this.textBoxDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
                this.textBoxDescription.Location = new System.Drawing.Point(12, 12);
                this.textBoxDescription.Name = "textBoxDescription";
                this.textBoxDescription.Size = new System.Drawing.Size(332, 20);
                this.textBoxDescription.TabIndex = 0;
                // 
                // buttonOk
                // 
                this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
                this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.buttonOk.Location = new System.Drawing.Point(188, 46);
                this.buttonOk.Name = "buttonOk";
                this.buttonOk.Size = new System.Drawing.Size(75, 23);
                this.buttonOk.TabIndex = 1;
                this.buttonOk.Text = "OK";
                this.buttonOk.UseVisualStyleBackColor = true;
                // 
                // buttonCancel
                // 
                this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
                this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.buttonCancel.Location = new System.Drawing.Point(269, 46);
                this.buttonCancel.Name = "buttonCancel";
                this.buttonCancel.Size = new System.Drawing.Size(75, 23);
                this.buttonCancel.TabIndex = 2;
                this.buttonCancel.Text = "Cancel";
                this.buttonCancel.UseVisualStyleBackColor = true;
                // 
                // EditDescriptionDialog
                // 
                this.AcceptButton = this.buttonOk;
                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.CancelButton = this.buttonCancel;
                this.ClientSize = new System.Drawing.Size(356, 81);
                this.Controls.Add(this.buttonCancel);
                this.Controls.Add(this.buttonOk);
                this.Controls.Add(this.textBoxDescription);
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.MinimumSize = new System.Drawing.Size(310, 120);
                this.Name = "EditDescriptionDialog";
                this.ShowIcon = false;
                this.ShowInTaskbar = false;
                this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                this.Text = "Set description";
                this.ResumeLayout(false);
                this.PerformLayout();
            }
            #endregion
        }
    }
}
