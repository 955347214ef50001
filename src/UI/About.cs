/*
 * Splash and about form that creates the main screen and shows itself centred on the primary
 * screen. About five seconds later its timer shows the main screen and hides this form. It then
 * turns on the registration label and OK button, so any later showing acts as an about box. A
 * MenuUtils instance is given both the main screen and this form, and the form hides itself
 * whenever it loses focus.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using WelraTor.RiskShield.Pocket.Util;
using WelraTor.RiskShield.Pocket.Data;

namespace WelraTor.RiskShield.Pocket.UI
{
    public class About : System.Windows.Forms.Form
    {
        protected System.Windows.Forms.Timer tmWait;
        protected System.Windows.Forms.Label lblURL;
        protected System.Windows.Forms.PictureBox pbxLogo;
        protected System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label lblRegisterTo;
        protected System.Windows.Forms.Button cmdOK;
        private MainScreen mainScreen;
        private MenuUtils utils;

        public About()
        {
            // Must run before InitializeComponent, which reads
            // mainScreen.applicationInformationEntity to build the registered-to text; swapping
            // the order would dereference a null field.
            mainScreen = new MainScreen(this);
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();
            // Shares the single main screen and this form with the menu helpers.
            utils = new MenuUtils();
            utils.MainScreen = mainScreen;
            utils.AboutForm = this;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(About));
            this.tmWait = new System.Windows.Forms.Timer();
            this.pbxLogo = new System.Windows.Forms.PictureBox();
            this.lblURL = new System.Windows.Forms.Label();
            this.lblRegisterTo = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.cmdOK = new System.Windows.Forms.Button();
            //
            // tmWait
            //
            this.tmWait.Enabled = true;
            this.tmWait.Interval = 5000;
            //
            // pbxLogo
            //
            this.pbxLogo.Image = ((System.Drawing.Image)(resources.GetObject("pbxLogo.Image")));
            this.pbxLogo.Location = new System.Drawing.Point(25, 16);
            this.pbxLogo.Size = new System.Drawing.Size(168, 48);
            //
            // lblURL
            //
            this.lblURL.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblURL.ForeColor = System.Drawing.Color.White;
            this.lblURL.Location = new System.Drawing.Point(42, 67);
            this.lblURL.Size = new System.Drawing.Size(138, 16);
            this.lblURL.Text = "www.safetysoft.example";
            this.lblURL.TextAlign = ContentAlignment.TopCenter;
            //
            // lblRegisterTo
            //
            this.lblRegisterTo.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.lblRegisterTo.ForeColor = System.Drawing.Color.White;
            this.lblRegisterTo.Location = new System.Drawing.Point(0, 120);
            this.lblRegisterTo.Size = new System.Drawing.Size(216, 18);
            this.lblRegisterTo.TextAlign = ContentAlignment.TopCenter;
            this.lblRegisterTo.Text = "Registered To: " + mainScreen.applicationInformationEntity.RegisteredTo;
            this.lblRegisterTo.Visible = false;
            //
            // lblVersion
            //
            this.lblVersion.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.lblVersion.ForeColor = System.Drawing.Color.White;
            this.lblVersion.Location = new System.Drawing.Point(68, 104);
            this.lblVersion.Size = new System.Drawing.Size(85, 18);
            this.lblVersion.Text = "Version: 4.2";
            this.lblVersion.TextAlign = ContentAlignment.TopCenter;
            //
            // cmdOK
            //
            this.cmdOK.Location = new System.Drawing.Point(80, 143);
            this.cmdOK.Size = new System.Drawing.Size(56, 20);
            this.cmdOK.Text = "OK";
            this.cmdOK.Visible = false;
            //
            // About
            //
            this.FormBorderStyle = FormBorderStyle.None;
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.lblRegisterTo);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblURL);
            this.Controls.Add(this.pbxLogo);
            this.BackColor = System.Drawing.Color.SteelBlue;
            this.ClientSize = new System.Drawing.Size(216, 170);
            this.ControlBox = false;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.MinimizeBox = false;
            this.Text = "Risk Shield";
            this.tmWait.Tick += new System.EventHandler(this.tmWait_Tick);
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            this.Load += new System.EventHandler(this.About_Load);
            this.LostFocus += new System.EventHandler(this.About_LostFocus);
            this.Activated += new System.EventHandler(this.About_Activated);
        }
        #endregion

        private void helpURL_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string link = e.LinkData.ToString();
        }

        /// <summary>
        /// The timer starts enabled with a 5000 ms interval, so this runs once after creation;
        /// disabling it stops repeat ticks, and the controls made visible here appear the next time
        /// the form is shown.
        /// </summary>
        private void tmWait_Tick(object sender, EventArgs e)
        {
            utils.AboutForm = this;
            this.mainScreen.Show();
            this.Visible = false;
            this.tmWait.Enabled = false;
            this.lblURL.Visible = true;
            this.lblRegisterTo.Visible = true;
            this.cmdOK.Visible = true;
        }

        private void About_Load(object sender, EventArgs e)
        {
            this.Show();
        }

        private void About_LostFocus(object sender, EventArgs e)
        {
            this.Visible = false;
        }

        /// <summary>
        /// Centres on the primary screen: with a 240-pixel-wide screen and this 216-pixel form,
        /// Left = 120 - 108 = 12.
        /// </summary>
        private void About_Activated(object sender, EventArgs e)
        {
            this.Left = Screen.PrimaryScreen.Bounds.Width / 2 - this.Width / 2;
            this.Top = Screen.PrimaryScreen.Bounds.Height / 2 - this.Height / 2;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Gives other code access to the registration label, for example to change its text after
        /// registration details change.
        /// </summary>
        public Label registerToLabel
        {
            get { return this.lblRegisterTo; }
            set { this.lblRegisterTo = value; }
        }
    }
}
