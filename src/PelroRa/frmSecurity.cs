/*
 * A Windows CE registration dialog that shows an owner name and the trial status and collects a
 * 16-character activation code typed into four 4-character boxes. The caller sets days, block and
 * ProductCode, shows the form, and reads ActivationCode once DialogResult is OK. Focus moves to
 * the next box when one fills up, and the soft input panel is on only while a code box has focus.
 */
using System.Windows.Forms;

namespace PelroRa
{
    public class frmSecurity : System.Windows.Forms.Form
    {
        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.MenuItem miRegister;
        private System.Windows.Forms.MenuItem miCancel;
        private System.Windows.Forms.Label lActivationCode;
        private System.Windows.Forms.Label lProductCode;
        private System.Windows.Forms.Label lProductC;
        private System.Windows.Forms.TextBox tbActCodeGroup1;
        private System.Windows.Forms.TextBox tbActCodeGroup2;
        private System.Windows.Forms.TextBox tbActCodeGroup3;
        private System.Windows.Forms.TextBox tbActCodeGroup4;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel;
        private System.Windows.Forms.Label lSeparator1;
        private System.Windows.Forms.Label lSeparator2;
        private System.Windows.Forms.Label lSeparator3;
        private System.Windows.Forms.Label lTitle;
        private System.Windows.Forms.Label lTrialTime;
        private System.Windows.Forms.Label lBuyInfo;
        private System.Windows.Forms.Button bTapHere;
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer Code
        private void InitializeComponent()
        {
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.miRegister = new System.Windows.Forms.MenuItem();
            this.miCancel = new System.Windows.Forms.MenuItem();
            this.lActivationCode = new System.Windows.Forms.Label();
            this.lProductCode = new System.Windows.Forms.Label();
            this.lProductC = new System.Windows.Forms.Label();
            this.tbActCodeGroup1 = new System.Windows.Forms.TextBox();
            this.tbActCodeGroup2 = new System.Windows.Forms.TextBox();
            this.tbActCodeGroup3 = new System.Windows.Forms.TextBox();
            this.tbActCodeGroup4 = new System.Windows.Forms.TextBox();
            this.inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
            this.lSeparator1 = new System.Windows.Forms.Label();
            this.lSeparator2 = new System.Windows.Forms.Label();
            this.lSeparator3 = new System.Windows.Forms.Label();
            this.lTitle = new System.Windows.Forms.Label();
            this.lTrialTime = new System.Windows.Forms.Label();
            this.lBuyInfo = new System.Windows.Forms.Label();
            this.bTapHere = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.miRegister);
            this.mainMenu.MenuItems.Add(this.miCancel);
            // 
            // miRegister
            // 
            this.miRegister.Text = "Registration";
            this.miRegister.Click += new System.EventHandler(this.miRegister_Click);
            // 
            // miCancel
            // 
            this.miCancel.Text = "Cancel";
            this.miCancel.Click += new System.EventHandler(this.miCancel_Click);
            // 
            // lActivationCode
            // 
            this.lActivationCode.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lActivationCode.ForeColor = System.Drawing.Color.Maroon;
            this.lActivationCode.Location = new System.Drawing.Point(3, 75);
            this.lActivationCode.Name = "lActivationCode";
            this.lActivationCode.Size = new System.Drawing.Size(115, 13);
            this.lActivationCode.Text = "Activation code:";
            // 
            // lProductCode
            // 
            this.lProductCode.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lProductCode.ForeColor = System.Drawing.Color.Maroon;
            this.lProductCode.Location = new System.Drawing.Point(1, 46);
            this.lProductCode.Name = "lProductCode";
            this.lProductCode.Size = new System.Drawing.Size(98, 16);
            this.lProductCode.Text = "Owner name:";
            // 
            // lProductC
            // 
            this.lProductC.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lProductC.ForeColor = System.Drawing.Color.FromArgb(0, 64, 64);
            this.lProductC.Location = new System.Drawing.Point(4, 61);
            this.lProductC.Name = "lProductC";
            this.lProductC.Size = new System.Drawing.Size(228, 13);
            this.lProductC.Text = "FFEEDDCC";
            // 
            // tbActCodeGroup1
            // 
            this.tbActCodeGroup1.Location = new System.Drawing.Point(3, 89);
            this.tbActCodeGroup1.MaxLength = 4;
            this.tbActCodeGroup1.Multiline = true;
            this.tbActCodeGroup1.Name = "tbActCodeGroup1";
            this.tbActCodeGroup1.Size = new System.Drawing.Size(54, 20);
            this.tbActCodeGroup1.TabIndex = 5;
            this.tbActCodeGroup1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tbActCodeGroup1.LostFocus += new System.EventHandler(this.tbActCodeGroup1_LostFocus);
            this.tbActCodeGroup1.GotFocus += new System.EventHandler(this.tbActCodeGroup1_GotFocus);
            this.tbActCodeGroup1.TextChanged += new System.EventHandler(this.tbActCodeGroup1_TextChanged);

            // 
            // tbActCodeGroup2
            // 
            this.tbActCodeGroup2.Location = new System.Drawing.Point(62, 89);
            this.tbActCodeGroup2.MaxLength = 4;
            this.tbActCodeGroup2.Multiline = true;
            this.tbActCodeGroup2.Name = "tbActCodeGroup2";
            this.tbActCodeGroup2.Size = new System.Drawing.Size(54, 20);
            this.tbActCodeGroup2.TabIndex = 6;
            this.tbActCodeGroup2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tbActCodeGroup2.LostFocus += new System.EventHandler(this.tbActCodeGroup1_LostFocus);
            this.tbActCodeGroup2.GotFocus += new System.EventHandler(this.tbActCodeGroup1_GotFocus);
            this.tbActCodeGroup2.TextChanged += new System.EventHandler(this.tbActCodeGroup2_TextChanged);

            // 
            // tbActCodeGroup3
            // 
            this.tbActCodeGroup3.Location = new System.Drawing.Point(121, 89);
            this.tbActCodeGroup3.MaxLength = 4;
            this.tbActCodeGroup3.Multiline = true;
            this.tbActCodeGroup3.Name = "tbActCodeGroup3";
            this.tbActCodeGroup3.Size = new System.Drawing.Size(54, 20);
            this.tbActCodeGroup3.TabIndex = 7;
            this.tbActCodeGroup3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tbActCodeGroup3.LostFocus += new System.EventHandler(this.tbActCodeGroup1_LostFocus);
            this.tbActCodeGroup3.GotFocus += new System.EventHandler(this.tbActCodeGroup1_GotFocus);
            this.tbActCodeGroup3.TextChanged += new System.EventHandler(this.tbActCodeGroup3_TextChanged);

            // 
            // tbActCodeGroup4
            // 
            this.tbActCodeGroup4.Location = new System.Drawing.Point(180, 89);
            this.tbActCodeGroup4.MaxLength = 4;
            this.tbActCodeGroup4.Multiline = true;
            this.tbActCodeGroup4.Name = "tbActCodeGroup4";
            this.tbActCodeGroup4.Size = new System.Drawing.Size(54, 20);
            this.tbActCodeGroup4.TabIndex = 8;
            this.tbActCodeGroup4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tbActCodeGroup4.LostFocus += new System.EventHandler(this.tbActCodeGroup1_LostFocus);
            this.tbActCodeGroup4.GotFocus += new System.EventHandler(this.tbActCodeGroup1_GotFocus);
            // 
            // lSeparator1
            // 
            this.lSeparator1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lSeparator1.ForeColor = System.Drawing.Color.Black;
            this.lSeparator1.Location = new System.Drawing.Point(56, 89);
            this.lSeparator1.Name = "lSeparator1";
            this.lSeparator1.Size = new System.Drawing.Size(8, 20);
            this.lSeparator1.Text = "-";
            // 
            // lSeparator2
            // 
            this.lSeparator2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lSeparator2.ForeColor = System.Drawing.Color.Black;
            this.lSeparator2.Location = new System.Drawing.Point(114, 89);
            this.lSeparator2.Name = "lSeparator2";
            this.lSeparator2.Size = new System.Drawing.Size(11, 20);
            this.lSeparator2.Text = "-";
            // 
            // lSeparator3
            // 
            this.lSeparator3.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lSeparator3.ForeColor = System.Drawing.Color.Black;
            this.lSeparator3.Location = new System.Drawing.Point(173, 89);
            this.lSeparator3.Name = "lSeparator3";
            this.lSeparator3.Size = new System.Drawing.Size(11, 20);
            this.lSeparator3.Text = "-";
            // 
            // lTitle
            // 
            this.lTitle.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lTitle.ForeColor = System.Drawing.Color.Navy;
            this.lTitle.Location = new System.Drawing.Point(64, 3);
            this.lTitle.Name = "lTitle";
            this.lTitle.Size = new System.Drawing.Size(103, 15);
            this.lTitle.Text = "Magic Letters";
            // 
            // lTrialTime
            // 
            this.lTrialTime.ForeColor = System.Drawing.Color.Black;
            this.lTrialTime.Location = new System.Drawing.Point(5, 18);
            this.lTrialTime.Name = "lTrialTime";
            this.lTrialTime.Size = new System.Drawing.Size(230, 15);
            this.lTrialTime.Text = "Please purchase to register this product.";
            // 
            // lBuyInfo
            // 
            this.lBuyInfo.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lBuyInfo.ForeColor = System.Drawing.Color.Black;
            this.lBuyInfo.Location = new System.Drawing.Point(2, 32);
            this.lBuyInfo.Name = "lBuyInfo";
            this.lBuyInfo.Size = new System.Drawing.Size(236, 13);
            this.lBuyInfo.Text = "You can buy this product at: store.example";
            this.lBuyInfo.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // bTapHere
            // 
            this.bTapHere.BackColor = System.Drawing.Color.Maroon;
            this.bTapHere.ForeColor = System.Drawing.Color.Bisque;
            this.bTapHere.Location = new System.Drawing.Point(115, 46);
            this.bTapHere.Name = "bTapHere";
            this.bTapHere.Size = new System.Drawing.Size(120, 16);
            this.bTapHere.TabIndex = 12;
            this.bTapHere.Text = "TAP HERE";
            this.bTapHere.Visible = false;
            this.bTapHere.Click += new System.EventHandler(this.bTapHere_Click);
            // 
            // frmSecurity
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
            this.ClientSize = new System.Drawing.Size(240, 188);
            this.ControlBox = false;
            this.Controls.Add(this.bTapHere);
            this.Controls.Add(this.lTrialTime);
            this.Controls.Add(this.lTitle);
            this.Controls.Add(this.tbActCodeGroup4);
            this.Controls.Add(this.tbActCodeGroup3);
            this.Controls.Add(this.tbActCodeGroup2);
            this.Controls.Add(this.tbActCodeGroup1);
            this.Controls.Add(this.lProductC);
            this.Controls.Add(this.lProductCode);
            this.Controls.Add(this.lActivationCode);
            this.Controls.Add(this.lSeparator1);
            this.Controls.Add(this.lSeparator2);
            this.Controls.Add(this.lSeparator3);
            this.Controls.Add(this.lBuyInfo);
            this.Menu = this.mainMenu;
            this.MinimizeBox = false;
            this.Name = "frmSecurity";
            this.Text = "Product registration";
            this.Resize += new System.EventHandler(this.frmSecurity_Resize);
            this.Activated += new System.EventHandler(this.frmSecurity_Activated);
            this.ResumeLayout(false);
        }
        #endregion

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Read only in frmSecurity_Activated, so set days and block before the form is shown; a
        /// true block forces the purchase message whatever days holds.
        /// </summary>
        public int days = 0;
        public bool block = false;

        public frmSecurity()
        {
            InitializeComponent();
        }

        private void miCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
        /// <summary>
        /// All four code boxes are wired to this handler and to the LostFocus one below, not just
        /// the first box.
        /// </summary>
        private void tbActCodeGroup1_GotFocus(object sender, System.EventArgs e)
        {
            inputPanel.Enabled = true;
        }

        private void tbActCodeGroup1_LostFocus(object sender, System.EventArgs e)
        {
            inputPanel.Enabled = false;
        }

        /// <summary>
        /// MaxLength is 4, so this fires on the fourth character and moves focus on; box 4 has no
        /// TextChanged handler, so auto-advance stops there.
        /// </summary>
        private void tbActCodeGroup1_TextChanged(object sender, System.EventArgs e)
        {
            if (tbActCodeGroup1.Text.Length >= 4)
                tbActCodeGroup2.Focus();
        }

        private void tbActCodeGroup2_TextChanged(object sender, System.EventArgs e)
        {
            if (tbActCodeGroup2.Text.Length >= 4)
                tbActCodeGroup3.Focus();
        }

        private void tbActCodeGroup3_TextChanged(object sender, System.EventArgs e)
        {
            if (tbActCodeGroup3.Text.Length >= 4)
                tbActCodeGroup4.Focus();
        }

        /// <summary>
        /// Write-only. An empty value hides the name label and shows the TAP HERE button, which
        /// explains how to set owner information.
        /// </summary>
        public string ProductCode
        {
            set
            {
                lProductC.Text = value;
                if (lProductC.Text != string.Empty)
                {
                    bTapHere.Visible = false;
                    lProductC.Visible = true;
                }
                else
                {
                    bTapHere.Visible = true;
                    lProductC.Visible = false;
                }
            }
        }

        /// <summary>
        /// Joins the boxes with no separators, e.g. "ABCD","EF12","3456","7890" gives
        /// "ABCDEF1234567890"; boxes may hold fewer than 4 characters, so the result can be shorter
        /// than 16.
        /// </summary>
        public string ActivationCode
        {
            get
            {
                return tbActCodeGroup1.Text + tbActCodeGroup2.Text + tbActCodeGroup3.Text + tbActCodeGroup4.Text;
            }
        }

        /// <summary>
        /// Only closes with OK; the code is not checked here, so the caller must validate
        /// ActivationCode.
        /// </summary>
        private void miRegister_Click(object sender, System.EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Runs on every activation; days 3 with block false shows "Trial version will expire after
        /// 3 day(s)", while days 0 or block true shows the purchase prompt.
        /// </summary>
        private void frmSecurity_Activated(object sender, System.EventArgs e)
        {
            if ((days > 0) && (!block))
                lTrialTime.Text = "Trial version will expire after " + days.ToString() + " day(s)";
            else
            {
                lTrialTime.Text = "Please purchase to register this product.";
            }
        }

        private void frmSecurity_Resize(object sender, System.EventArgs e)
        {

        }

        private void bTapHere_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("First of all you need to set device owner information. Tap Start > Settings > Owner Information to set owner name.", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        }
    }
}
