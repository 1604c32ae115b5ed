/*
 * Dialog asking for a timeout offset in milliseconds, with OK and Cancel bound to DialogResult.OK
 * and DialogResult.Cancel and to the Enter and Escape keys through AcceptButton and CancelButton.
 * Value parses the text box each time it is read and clamps the result to the range from 0 to
 * ComNodeInfo.MAX_TIMEOUT_OFFSET.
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
        public class SetTimeoutOffsetDialog : Form
        {
            #region Private data
            private System.ComponentModel.IContainer components = null;
            private System.Windows.Forms.TextBox textBoxTimeoutOffset;
            private System.Windows.Forms.Button buttonOk;
            private System.Windows.Forms.Button buttonCancel;
            private Label labelMs;
            private Label labelInfoLatency;
            private Label labelInfoPerformance;
            #endregion
            #region Constructor
            public SetTimeoutOffsetDialog()
            {
                InitializeComponent();
            }
            #endregion
            #region Public Properties

            /// <summary>
            /// Text that is not a number, including empty text, or that falls outside the int range
            /// makes Convert.ToInt32 throw, and the catch turns this into 0. So "abc" and "-5" both
            /// give 0, and any number above the maximum gives MAX_TIMEOUT_OFFSET.
            /// </summary>
            public int Value
            {
                get
                {
                    int val = 0;
                    try
                    {
                        val = System.Convert.ToInt32(textBoxTimeoutOffset.Text);
                    }
                    catch (System.Exception)
                    {
                        val = 0;
                    }
                    if (val < 0)
                    {
                        val = 0;
                    }
                    if (val > ComNodeInfo.MAX_TIMEOUT_OFFSET)
                    {
                        val = ComNodeInfo.MAX_TIMEOUT_OFFSET;
                    }
                    return val;
                }
            }
            #endregion

            #region Overrides of Form
            /// <summary>
            /// Disposes the designer components only when called with disposing true, then lets
            /// Form release the rest.
            /// </summary>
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
            /// Builds the controls. The text box starts as "0", so Value is 0 until the user edits
            /// it. The input, the ms label and the buttons are anchored to the bottom edge, so they
            /// stay there when the window is resized, down to a minimum size of 310 by 130.
            /// </summary>
            private void InitializeComponent()
            {
                this.textBoxTimeoutOffset = new System.Windows.Forms.TextBox();
                this.buttonOk = new System.Windows.Forms.Button();
                this.buttonCancel = new System.Windows.Forms.Button();
                this.labelMs = new System.Windows.Forms.Label();
                this.labelInfoLatency = new System.Windows.Forms.Label();
                this.labelInfoPerformance = new System.Windows.Forms.Label();
                this.SuspendLayout();
                // 
                // textBoxTimeoutOffset
                // 
                this.textBoxTimeoutOffset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
                this.textBoxTimeoutOffset.Location = new System.Drawing.Point(12, 92);
                this.textBoxTimeoutOffset.Name = "textBoxTimeoutOffset";
                this.textBoxTimeoutOffset.Size = new System.Drawing.Size(72, 20);
                this.textBoxTimeoutOffset.TabIndex = 0;
                this.textBoxTimeoutOffset.Text = "0";
                // 
                // buttonOk
                // 
                this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
                this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.buttonOk.Location = new System.Drawing.Point(188, 92);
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
                this.buttonCancel.Location = new System.Drawing.Point(269, 92);
                this.buttonCancel.Name = "buttonCancel";
                this.buttonCancel.Size = new System.Drawing.Size(75, 23);
                this.buttonCancel.TabIndex = 2;
                this.buttonCancel.Text = "Cancel";
                this.buttonCancel.UseVisualStyleBackColor = true;
                // 
                // labelMs
                // 
                this.labelMs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
                this.labelMs.AutoSize = true;
                this.labelMs.Location = new System.Drawing.Point(90, 95);
                this.labelMs.Name = "labelMs";
                this.labelMs.Size = new System.Drawing.Size(20, 13);
                this.labelMs.TabIndex = 3;
                this.labelMs.Text = "ms";
                // 
                // labelInfoLatency
                // 
                this.labelInfoLatency.AutoSize = true;
                this.labelInfoLatency.Location = new System.Drawing.Point(12, 9);
                this.labelInfoLatency.Name = "labelInfoLatency";
                this.labelInfoLatency.Size = new System.Drawing.Size(153, 13);
                this.labelInfoLatency.TabIndex = 4;
                this.labelInfoLatency.Text = "For high latency networks only.";
                // 
                // labelInfoPerformance
                // 
                this.labelInfoPerformance.AutoSize = true;
                this.labelInfoPerformance.Location = new System.Drawing.Point(12, 33);
                this.labelInfoPerformance.Name = "labelInfoPerformance";
                this.labelInfoPerformance.Size = new System.Drawing.Size(209, 13);
                this.labelInfoPerformance.TabIndex = 5;
                this.labelInfoPerformance.Text = "Higher values results in lower performance.";
                // 
                // SetTimeoutOffset
                // 
                this.AcceptButton = this.buttonOk;
                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.CancelButton = this.buttonCancel;
                this.ClientSize = new System.Drawing.Size(356, 127);
                this.Controls.Add(this.labelInfoPerformance);
                this.Controls.Add(this.labelInfoLatency);
                this.Controls.Add(this.labelMs);
                this.Controls.Add(this.buttonCancel);
                this.Controls.Add(this.buttonOk);
                this.Controls.Add(this.textBoxTimeoutOffset);
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.MinimumSize = new System.Drawing.Size(310, 130);
                this.Name = "SetTimeoutOffset";
                this.ShowIcon = false;
                this.ShowInTaskbar = false;
                this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                this.Text = "Set timeout offset";
                this.ResumeLayout(false);
                this.PerformLayout();
            }
            #endregion
        }
    }
}
