/*
 * Start form that decides at launch whether the user reaches the working screens, is still in the
 * trial period or must register. One stored ApplicationInformation record drives this: a null
 * RegistrationCode means trial, and its first-run date sets a 15-day window. SetScreen,
 * CalculateExpiry and SetCount recompute the remaining days and write any expiry back through
 * DataFacade. Three overlapping panels (main, registration, serial entry) are shown one at a time.
 * Every button and menu path re-checks the trial before opening a list form, so a trial that runs
 * out mid-session is still caught.
 */
using System;

using D = WelraTor.RiskShield.Pocket.Data;
using U = WelraTor.RiskShield.Pocket.Util;

namespace WelraTor.RiskShield.Pocket.UI
{
	/// <summary>
	/// Start screen of the application, handling trial and registration.
	/// </summary>
	public class MainScreen : System.Windows.Forms.Form
	{
		/// <summary>
		/// Lets other forms read the application record loaded in the constructor.
		/// </summary>
		public D.ApplicationInformation applicationInformationEntity{
			get{return ai;}
		}

		#region Data and Control Members

		//Controls
		protected System.Windows.Forms.PictureBox pictureBoxLogo;
		/// <summary>
		/// The three panels sit at nearly the same spot, so the Show methods always hide the other
		/// two.
		/// </summary>
		private System.Windows.Forms.Panel panelMainScreen;
		private System.Windows.Forms.Label labelPanelMainScreenWelcome;
		private System.Windows.Forms.PictureBox pbxPanelMainScreenGoat;
		private System.Windows.Forms.Button buttonRiskRegister;
		private System.Windows.Forms.Button buttonIncidentManagement;
		private System.Windows.Forms.Button buttonExport;
		private System.Windows.Forms.Label labelPanelMainScreenWebsite;
		private System.Windows.Forms.Panel panelRegistrationScreen;
		private System.Windows.Forms.Label labelPanelRegistrationDaysLeft;
		private System.Windows.Forms.Label labelPanelRegistrationScreenVisit;
		private System.Windows.Forms.Button buttonPanelRegistrationTryDemo;
		private System.Windows.Forms.Button buttonPanelRegistrationScreenEnterSerial;
		private System.Windows.Forms.Panel panelEnterSerial;
		private System.Windows.Forms.Label labelPanelEnterSerialContinue;
		private System.Windows.Forms.Label labelPanelEnterSerialUnlockCode;
		private System.Windows.Forms.TextBox textBoxPanelEnterSerialCode;
		private System.Windows.Forms.Button buttonPanelEnterSerialOK;
		private System.Windows.Forms.Button buttonPanelEnterSerialCancel;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuItemMenuMainScreenAbout;
		private System.Windows.Forms.MenuItem menuItemMenuMainScreenHelp;
		private System.Windows.Forms.MenuItem menuItemMenuMainScreenRegister;
		private System.Windows.Forms.MenuItem menuMainScreenMenu;
		private System.Windows.Forms.MenuItem menuMainScreenNew;
		private System.Windows.Forms.MenuItem menuItemNewMainScreenRisk;
		private System.Windows.Forms.MenuItem menuItemNewMainScreenHazard;
		private System.Windows.Forms.MenuItem menuItemNewMainScreenWorkPlan;
		private System.Windows.Forms.MenuItem menuItemNewMainScreenIncident;
		private System.Windows.Forms.MenuItem menuItemNewMainScreenExport;
		private System.Windows.Forms.Label labelPanelEnterSerialPurchase;
		private System.Windows.Forms.Label labelPanelMainScreenDaysLeft;
		private System.Windows.Forms.Button buttonWorkPlan;
		private System.Windows.Forms.Button buttonHazard;

		/// <summary>
		/// Created on the first visit to the serial entry panel and reused after that.
		/// </summary>
		private U.InputPanelManager ipm;
		//Entities
		private D.ApplicationInformation ai;
		
		//Variables
		private About aboutForm;
		private U.MenuUtils menuUtils;
		/// <summary>
		/// Holds "TryDemo" or "Exit" as set by SetCount, and picks what the registration panel's
		/// left button does; while null, that button does nothing.
		/// </summary>
		private string buttonText;
		/// <summary>
		/// Whole days of trial left, as text, compared with "0" and "1" elsewhere.
		/// </summary>
		private string numberOfDays;
		private string dayString;
		private DateTime startDate;
		private DateTime expiryDate;

		#endregion

		#region Constructors and Destructors
		/// <summary>
		/// Builds no controls and loads no data; all fields stay null, so none of the other methods
		/// can run on an instance made this way.
		/// </summary>
		public MainScreen() 
		{

		}

		/// <summary>
		/// InitializeComponent must run before the record is loaded, because FlushDatabase and
		/// SetScreen write to controls it creates.
		/// </summary>
		public MainScreen(About aboutForm)
		{
			//
			// Required for Windows Form Designer support
			//

			this.aboutForm = aboutForm;
			menuUtils = new U.MenuUtils();
			InitializeComponent();

			// A null result means no record is stored yet; FlushDatabase then creates one.
			ai = (D.ApplicationInformation)D.DataFacade.DF().FindUnique(typeof(D.ApplicationInformation), null, null);
			// Must come before SetScreen, which dereferences ai.
			FlushDatabase();
		
			SetScreen();

			// Locks the menus for any unregistered user; an active trial unlocks them again once
			// ShowMainScreen runs.
			if(ai.RegistrationCode == null)
				DisableMenu();
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainScreen));
			this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
			this.panelMainScreen = new System.Windows.Forms.Panel();
			this.buttonHazard = new System.Windows.Forms.Button();
			this.buttonWorkPlan = new System.Windows.Forms.Button();
			this.labelPanelMainScreenWelcome = new System.Windows.Forms.Label();
			this.pbxPanelMainScreenGoat = new System.Windows.Forms.PictureBox();
			this.buttonRiskRegister = new System.Windows.Forms.Button();
			this.buttonIncidentManagement = new System.Windows.Forms.Button();
			this.buttonExport = new System.Windows.Forms.Button();
			this.labelPanelMainScreenDaysLeft = new System.Windows.Forms.Label();
			this.labelPanelMainScreenWebsite = new System.Windows.Forms.Label();
			this.labelPanelRegistrationDaysLeft = new System.Windows.Forms.Label();
			this.panelRegistrationScreen = new System.Windows.Forms.Panel();
			this.labelPanelRegistrationScreenVisit = new System.Windows.Forms.Label();
			this.buttonPanelRegistrationTryDemo = new System.Windows.Forms.Button();
			this.buttonPanelRegistrationScreenEnterSerial = new System.Windows.Forms.Button();
			this.panelEnterSerial = new System.Windows.Forms.Panel();
			this.textBoxPanelEnterSerialCode = new System.Windows.Forms.TextBox();
			this.buttonPanelEnterSerialOK = new System.Windows.Forms.Button();
			this.labelPanelEnterSerialContinue = new System.Windows.Forms.Label();
			this.buttonPanelEnterSerialCancel = new System.Windows.Forms.Button();
			this.labelPanelEnterSerialUnlockCode = new System.Windows.Forms.Label();
			this.labelPanelEnterSerialPurchase = new System.Windows.Forms.Label();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuMainScreenNew = new System.Windows.Forms.MenuItem();
			this.menuItemNewMainScreenRisk = new System.Windows.Forms.MenuItem();
			this.menuItemNewMainScreenHazard = new System.Windows.Forms.MenuItem();
			this.menuItemNewMainScreenWorkPlan = new System.Windows.Forms.MenuItem();
			this.menuItemNewMainScreenIncident = new System.Windows.Forms.MenuItem();
			this.menuItemNewMainScreenExport = new System.Windows.Forms.MenuItem();
			this.menuMainScreenMenu = new System.Windows.Forms.MenuItem();
			this.menuItemMenuMainScreenAbout = new System.Windows.Forms.MenuItem();
			this.menuItemMenuMainScreenHelp = new System.Windows.Forms.MenuItem();
			this.menuItemMenuMainScreenRegister = new System.Windows.Forms.MenuItem();
			// 
			// pictureBoxLogo
			// 
			this.pictureBoxLogo.Image = ((System.Drawing.Image)(resources.GetObject("pbxLogo.Image")));
			this.pictureBoxLogo.Location = new System.Drawing.Point(28, 8);
			this.pictureBoxLogo.Size = new System.Drawing.Size(184, 46);
			// 
			// panelMainScreen
			// 
			this.panelMainScreen.Controls.Add(this.buttonHazard);
			this.panelMainScreen.Controls.Add(this.buttonWorkPlan);
			this.panelMainScreen.Controls.Add(this.labelPanelMainScreenWelcome);
			this.panelMainScreen.Controls.Add(this.pbxPanelMainScreenGoat);
			this.panelMainScreen.Controls.Add(this.buttonRiskRegister);
			this.panelMainScreen.Controls.Add(this.buttonIncidentManagement);
			this.panelMainScreen.Controls.Add(this.buttonExport);
			this.panelMainScreen.Controls.Add(this.labelPanelMainScreenDaysLeft);
			this.panelMainScreen.Controls.Add(this.labelPanelMainScreenWebsite);
			this.panelMainScreen.Location = new System.Drawing.Point(8, 54);
			this.panelMainScreen.Size = new System.Drawing.Size(256, 248);
			this.panelMainScreen.Visible = false;
			// 
			// buttonHazard
			// 
			this.buttonHazard.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.buttonHazard.Location = new System.Drawing.Point(80, 144);
			this.buttonHazard.Size = new System.Drawing.Size(63, 16);
			this.buttonHazard.Text = "Hazard";
			this.buttonHazard.Click += new System.EventHandler(this.buttonHazard_Click);
			// 
			// buttonWorkPlan
			// 
			this.buttonWorkPlan.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.buttonWorkPlan.Location = new System.Drawing.Point(144, 144);
			this.buttonWorkPlan.Size = new System.Drawing.Size(63, 16);
			this.buttonWorkPlan.Text = "Work Plan";
			this.buttonWorkPlan.Click += new System.EventHandler(this.buttonWorkPlan_Click);
			// 
			// labelPanelMainScreenWelcome
			// 
			this.labelPanelMainScreenWelcome.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.labelPanelMainScreenWelcome.Location = new System.Drawing.Point(1, 8);
			this.labelPanelMainScreenWelcome.Size = new System.Drawing.Size(222, 16);
			this.labelPanelMainScreenWelcome.Text = "Welcome to Risk Shield Pocket 4.2";
			this.labelPanelMainScreenWelcome.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// pbxPanelMainScreenGoat
			// 
			this.pbxPanelMainScreenGoat.Image = ((System.Drawing.Image)(resources.GetObject("pbxPanelMainScreenGoat.Image")));
			this.pbxPanelMainScreenGoat.Location = new System.Drawing.Point(16, 29);
			this.pbxPanelMainScreenGoat.Size = new System.Drawing.Size(191, 112);
			// 
			// buttonRiskRegister
			// 
			this.buttonRiskRegister.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.buttonRiskRegister.Location = new System.Drawing.Point(16, 144);
			this.buttonRiskRegister.Size = new System.Drawing.Size(63, 16);
			this.buttonRiskRegister.Text = "Risk Reg.";
			this.buttonRiskRegister.Click += new System.EventHandler(this.buttonRiskRegister_Click);
			// 
			// buttonIncidentManagement
			// 
			this.buttonIncidentManagement.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.buttonIncidentManagement.Location = new System.Drawing.Point(48, 163);
			this.buttonIncidentManagement.Size = new System.Drawing.Size(63, 16);
			this.buttonIncidentManagement.Text = "Incident";
			this.buttonIncidentManagement.Click += new System.EventHandler(this.buttonIncidentManagement_Click);
			// 
			// buttonExport
			// 
			this.buttonExport.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.buttonExport.Location = new System.Drawing.Point(112, 163);
			this.buttonExport.Size = new System.Drawing.Size(63, 16);
			this.buttonExport.Text = "Export";
			this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
			// 
			// labelPanelMainScreenDaysLeft
			// 
			this.labelPanelMainScreenDaysLeft.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.labelPanelMainScreenDaysLeft.Location = new System.Drawing.Point(14, 182);
			this.labelPanelMainScreenDaysLeft.Size = new System.Drawing.Size(198, 20);
			this.labelPanelMainScreenDaysLeft.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// labelPanelMainScreenWebsite
			// 
			this.labelPanelMainScreenWebsite.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
			this.labelPanelMainScreenWebsite.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.labelPanelMainScreenWebsite.Location = new System.Drawing.Point(24, 200);
			this.labelPanelMainScreenWebsite.Size = new System.Drawing.Size(176, 20);
			this.labelPanelMainScreenWebsite.Text = "www.vendor.example";
			this.labelPanelMainScreenWebsite.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// labelPanelRegistrationDaysLeft
			// 
			this.labelPanelRegistrationDaysLeft.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
			this.labelPanelRegistrationDaysLeft.Location = new System.Drawing.Point(10, 3);
			this.labelPanelRegistrationDaysLeft.Size = new System.Drawing.Size(180, 45);
			this.labelPanelRegistrationDaysLeft.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// panelRegistrationScreen
			// 
			this.panelRegistrationScreen.Controls.Add(this.labelPanelRegistrationScreenVisit);
			this.panelRegistrationScreen.Controls.Add(this.buttonPanelRegistrationTryDemo);
			this.panelRegistrationScreen.Controls.Add(this.labelPanelRegistrationDaysLeft);
			this.panelRegistrationScreen.Controls.Add(this.buttonPanelRegistrationScreenEnterSerial);
			this.panelRegistrationScreen.Location = new System.Drawing.Point(16, 54);
			this.panelRegistrationScreen.Size = new System.Drawing.Size(224, 256);
			// 
			// labelPanelRegistrationScreenVisit
			// 
			this.labelPanelRegistrationScreenVisit.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.labelPanelRegistrationScreenVisit.Location = new System.Drawing.Point(10, 37);
			this.labelPanelRegistrationScreenVisit.Size = new System.Drawing.Size(184, 56);
			this.labelPanelRegistrationScreenVisit.Text = "Please visit www.vendor-shop.example to purchase Risk Shield Pocket or enter your r" +
				"egistration code available on your invoice.";
			// 
			// buttonPanelRegistrationTryDemo
			// 
			this.buttonPanelRegistrationTryDemo.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.buttonPanelRegistrationTryDemo.Location = new System.Drawing.Point(103, 118);
			this.buttonPanelRegistrationTryDemo.Size = new System.Drawing.Size(83, 22);
			this.buttonPanelRegistrationTryDemo.Text = "Try the Demo";
			this.buttonPanelRegistrationTryDemo.Click += new System.EventHandler(this.buttonPanelRegistrationTryDemo_Click);
			// 
			// buttonPanelRegistrationScreenEnterSerial
			// 
			this.buttonPanelRegistrationScreenEnterSerial.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.buttonPanelRegistrationScreenEnterSerial.Location = new System.Drawing.Point(10, 118);
			this.buttonPanelRegistrationScreenEnterSerial.Size = new System.Drawing.Size(83, 22);
			this.buttonPanelRegistrationScreenEnterSerial.Text = "Enter Serial #";
			this.buttonPanelRegistrationScreenEnterSerial.Click += new System.EventHandler(this.buttonPanelRegistrationScreenEnterSerial_Click);
			// 
			// panelEnterSerial
			// 
			this.panelEnterSerial.Controls.Add(this.textBoxPanelEnterSerialCode);
			this.panelEnterSerial.Controls.Add(this.buttonPanelEnterSerialOK);
			this.panelEnterSerial.Controls.Add(this.labelPanelEnterSerialContinue);
			this.panelEnterSerial.Controls.Add(this.buttonPanelEnterSerialCancel);
			this.panelEnterSerial.Controls.Add(this.labelPanelEnterSerialUnlockCode);
			this.panelEnterSerial.Controls.Add(this.labelPanelEnterSerialPurchase);
			this.panelEnterSerial.Location = new System.Drawing.Point(16, 54);
			this.panelEnterSerial.Size = new System.Drawing.Size(272, 224);
			this.panelEnterSerial.Visible = false;
			// 
			// textBoxPanelEnterSerialCode
			// 
			this.textBoxPanelEnterSerialCode.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.textBoxPanelEnterSerialCode.Location = new System.Drawing.Point(104, 94);
			this.textBoxPanelEnterSerialCode.Size = new System.Drawing.Size(80, 21);
			this.textBoxPanelEnterSerialCode.Text = "";
			// 
			// buttonPanelEnterSerialOK
			// 
			this.buttonPanelEnterSerialOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.buttonPanelEnterSerialOK.Location = new System.Drawing.Point(10, 118);
			this.buttonPanelEnterSerialOK.Size = new System.Drawing.Size(83, 22);
			this.buttonPanelEnterSerialOK.Text = "OK";
			this.buttonPanelEnterSerialOK.Click += new System.EventHandler(this.buttonPanelEnterSerialOK_Click);
			// 
			// labelPanelEnterSerialContinue
			// 
			this.labelPanelEnterSerialContinue.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.labelPanelEnterSerialContinue.Location = new System.Drawing.Point(10, 3);
			this.labelPanelEnterSerialContinue.Size = new System.Drawing.Size(198, 37);
			this.labelPanelEnterSerialContinue.Text = "To continue using Risk Shield Pocket you must enter a valid registration code.";
			// 
			// buttonPanelEnterSerialCancel
			// 
			this.buttonPanelEnterSerialCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.buttonPanelEnterSerialCancel.Location = new System.Drawing.Point(103, 118);
			this.buttonPanelEnterSerialCancel.Size = new System.Drawing.Size(83, 22);
			this.buttonPanelEnterSerialCancel.Text = "Cancel";
			this.buttonPanelEnterSerialCancel.Click += new System.EventHandler(this.buttonPanelEnterSerialCancel_Click);
			// 
			// labelPanelEnterSerialUnlockCode
			// 
			this.labelPanelEnterSerialUnlockCode.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.labelPanelEnterSerialUnlockCode.Location = new System.Drawing.Point(10, 97);
			this.labelPanelEnterSerialUnlockCode.Size = new System.Drawing.Size(96, 20);
			this.labelPanelEnterSerialUnlockCode.Text = "Registration Code:";
			// 
			// labelPanelEnterSerialPurchase
			// 
			this.labelPanelEnterSerialPurchase.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.labelPanelEnterSerialPurchase.Location = new System.Drawing.Point(10, 37);
			this.labelPanelEnterSerialPurchase.Size = new System.Drawing.Size(184, 56);
			this.labelPanelEnterSerialPurchase.Text = "Please visit www.vendor-shop.example to purchase Risk Shield Pocket or enter your r" +
				"egistration code available on your invoice.";
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.menuMainScreenNew);
			this.mainMenu.MenuItems.Add(this.menuMainScreenMenu);
			// 
			// menuMainScreenNew
			// 
			this.menuMainScreenNew.MenuItems.Add(this.menuItemNewMainScreenRisk);
			this.menuMainScreenNew.MenuItems.Add(this.menuItemNewMainScreenHazard);
			this.menuMainScreenNew.MenuItems.Add(this.menuItemNewMainScreenWorkPlan);
			this.menuMainScreenNew.MenuItems.Add(this.menuItemNewMainScreenIncident);
			this.menuMainScreenNew.MenuItems.Add(this.menuItemNewMainScreenExport);
			this.menuMainScreenNew.Text = "New";
			// 
			// menuItemNewMainScreenRisk
			// 
			this.menuItemNewMainScreenRisk.Text = "Risk";
			this.menuItemNewMainScreenRisk.Click += new System.EventHandler(this.menuItemNewMainScreenRisks_Click);
			// 
			// menuItemNewMainScreenHazard
			// 
			this.menuItemNewMainScreenHazard.Text = "Hazard";
			this.menuItemNewMainScreenHazard.Click += new System.EventHandler(this.menuItemNewMainScreenHazard_Click);
			// 
			// menuItemNewMainScreenWorkPlan
			// 
			this.menuItemNewMainScreenWorkPlan.Text = "Work Plan";
			this.menuItemNewMainScreenWorkPlan.Click += new System.EventHandler(this.menuItemNewMainScreenWorkPlan_Click);
			// 
			// menuItemNewMainScreenIncident
			// 
			this.menuItemNewMainScreenIncident.Text = "Incident";
			this.menuItemNewMainScreenIncident.Click += new System.EventHandler(this.menuItemNewMainScreenIncidents_Click);
			// 
			// menuItemNewMainScreenExport
			// 
			this.menuItemNewMainScreenExport.Text = "Export";
			this.menuItemNewMainScreenExport.Click += new System.EventHandler(this.menuItemNewMainScreenExport_Click);
			// 
			// menuMainScreenMenu
			// 
			this.menuMainScreenMenu.MenuItems.Add(this.menuItemMenuMainScreenAbout);
			this.menuMainScreenMenu.MenuItems.Add(this.menuItemMenuMainScreenHelp);
			this.menuMainScreenMenu.MenuItems.Add(this.menuItemMenuMainScreenRegister);
			this.menuMainScreenMenu.Text = "Menu";
			// 
			// menuItemMenuMainScreenAbout
			// 
			this.menuItemMenuMainScreenAbout.Text = "About";
			this.menuItemMenuMainScreenAbout.Click += new System.EventHandler(this.menuItemMenuMainScreenAbout_Click);
			// 
			// menuItemMenuMainScreenHelp
			// 
			this.menuItemMenuMainScreenHelp.Text = "Help";
			this.menuItemMenuMainScreenHelp.Click += new System.EventHandler(this.menuItemMenuMainScreenHelp_Click);
			// 
			// menuItemMenuMainScreenRegister
			// 
			this.menuItemMenuMainScreenRegister.Text = "Register";
			this.menuItemMenuMainScreenRegister.Click += new System.EventHandler(this.menuItemMenuMainScreenRegister_Click);
			// 
			// MainScreen
			// 
			this.ClientSize = new System.Drawing.Size(306, 1011);
			this.Controls.Add(this.panelMainScreen);
			this.Controls.Add(this.panelRegistrationScreen);
			this.Controls.Add(this.panelEnterSerial);
			this.Controls.Add(this.pictureBoxLogo);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.Text = "Risk Shield";
			this.Closed += new System.EventHandler(this.MainScreen_Closed);

		}
		#endregion

		#region Methods
		
		/// <summary>
		/// For a registered user this goes straight to the main panel. Otherwise it refreshes the
		/// day count, then shows the registration panel if the trial has expired. If the trial is
		/// still active, it only updates the registration label and button mode and leaves the
		/// visible panel as it is.
		/// </summary>
		private void SetScreen()
		{
			if(ai.RegistrationCode == null)	
			{
				CalculateExpiry();
				if(ai.Expired)
					ShowRegistrationScreen();
				else
					SetCount();
			}
			else
			{
				ShowMainScreen();
				EnableMenu();
			}
		}

		private void CalculateExpiry()
		{
			// ai is never null here, because FlushDatabase creates the record before this can run.
			startDate = (ai == null)?  DateTime.Now:ai.DateFirstRun;
			expiryDate = startDate.AddDays(15);
			// Days truncates toward zero. Example: first run 10 days ago gives about 4 days 23
			// hours left, so numberOfDays is "4".
			System.TimeSpan ts = expiryDate.Subtract (DateTime.Now);
			numberOfDays = ts.Days.ToString();

			// Expired when the clock is past the expiry date, when it is earlier than the
			// first-run date (the clock was set back), or when less than one whole day is left.
			// Expired is only ever set to true here, so a lapsed trial stays lapsed until
			// registration.
			if(DateTime.Compare(DateTime.Now, expiryDate) > 0 || DateTime.Compare(DateTime.Now, startDate) < 0 || numberOfDays == "0")
			{
				ai.Expired = true;
				D.DataFacade.DF().SaveEntity(ai);
				D.DataFacade.DF().Flush();
			}
		}

		/// <summary>
		/// Reads the Expired flag and numberOfDays set by CalculateExpiry, so it must run after it.
		/// </summary>
		private void SetCount()
		{
			if(ai.Expired)
			{
				labelPanelRegistrationDaysLeft.Font = new System.Drawing.Font("Tahoma", 8f, System.Drawing.FontStyle.Bold);
				labelPanelRegistrationDaysLeft.Size = new System.Drawing.Size(210, 45);
				labelPanelRegistrationDaysLeft.Location = new System.Drawing.Point(10, 3);
				labelPanelRegistrationDaysLeft.Text = "Thank you for trialing Risk Shield Pocket. Your trial period has expired.";
				labelPanelRegistrationDaysLeft.TextAlign = System.Drawing.ContentAlignment.TopLeft;
				buttonPanelRegistrationTryDemo.Text = "Exit";
				this.buttonText = "Exit";
			}
			else
			{
				// Chooses the singular or plural word; dayString is also reused by the main
				// panel's trial label.
				if(numberOfDays == "1")
					dayString = "day";
				else
					dayString = "days";	

				labelPanelRegistrationDaysLeft.Text = "You have " + numberOfDays + " " + dayString + " left to try Risk Shield Pocket.";
				buttonPanelRegistrationTryDemo.Text = "Try Demo";
				this.buttonText = "TryDemo";
			}
		}

		/// <summary>
		/// For a trial user, SetScreen refreshes the count before the label text is built. A
		/// registered user never needs the Register item or the days-left label, so both are taken
		/// off the screen.
		/// </summary>
		public void ShowMainScreen()
		{
			if(ai.RegistrationCode == null)	
			{
				SetScreen();
				labelPanelMainScreenDaysLeft.Text = "On trial. You have " + numberOfDays + " " + dayString + " left.";
			}
			else
			{
				menuMainScreenMenu.MenuItems.Remove(menuItemMenuMainScreenRegister);
				panelMainScreen.Controls.Remove(labelPanelMainScreenDaysLeft);
			}
						
			panelMainScreen.Show();
			panelRegistrationScreen.Hide();
			panelEnterSerial.Hide();
			EnableMenu();
		}

		/// <summary>
		/// Recomputes the count so the label and the Exit or Try Demo mode match the current date,
		/// then locks the menus while this panel is up.
		/// </summary>
		public void ShowRegistrationScreen()
		{					
			if(ai.RegistrationCode == null)
			{
				CalculateExpiry();
				SetCount();			
			}
			panelMainScreen.Hide();
			panelRegistrationScreen.Show();
			panelEnterSerial.Hide();
			DisableMenu();
		}

		/// <summary>
		/// Clears any earlier entry and puts the focus in the code box before showing the serial
		/// panel.
		/// </summary>
		private void ShowEnterSerialScreen()
		{
			if(ai.RegistrationCode == null)
				SetScreen();

			if(ipm == null)
				ipm = new U.InputPanelManager(panelEnterSerial,new System.Windows.Forms.Control[]{textBoxPanelEnterSerialCode});
			
			textBoxPanelEnterSerialCode.Text = "";
			textBoxPanelEnterSerialCode.Focus();
			
			panelMainScreen.Hide();
			panelRegistrationScreen.Hide();
			panelEnterSerial.Show();
			DisableMenu();
		}

		private void EnableMenu()
		{
			menuMainScreenNew.Enabled = true;
			menuMainScreenMenu.Enabled = true;
		}

		private void DisableMenu()
		{
			menuMainScreenNew.Enabled = false;
			menuMainScreenMenu.Enabled = false;
		}

		#region Buttons
		
		/// <summary>
		/// Event handler for Risk Register button click event.
		/// </summary>
		private void buttonRiskRegister_Click(object sender, System.EventArgs e)
		{
			// Each entry point below follows the same pattern: a registered user goes straight
			// through, while a trial user is re-checked first and blocked if the trial has lapsed.
			if(ai.RegistrationCode == null)
			{
				SetScreen();
				if(!ai.Expired)
					OpenRiskList();
			}
			else
				OpenRiskList();
		}

		
		/// <summary>
		/// Event Handler for Incident Management button click event.
		/// </summary>
		private void buttonIncidentManagement_Click(object sender, System.EventArgs e)
		{
			if(ai.RegistrationCode == null)
			{
				SetScreen();
				if(!ai.Expired)
					OpenIncidentList();
			}
			else
				OpenIncidentList();
		}

		/// <summary>
		/// Event Handler for Export button click event.
		/// </summary>
		private void buttonExport_Click(object sender, System.EventArgs e)
		{
			if(ai.RegistrationCode == null)
			{
				SetScreen();
				if(!ai.Expired)
					OpenExportList();
			}
			else
				OpenExportList();
		}

		private void buttonWorkPlan_Click(object sender, System.EventArgs e)
		{
			if(ai.RegistrationCode == null)
			{
				SetScreen();
				if(!ai.Expired)
					OpenWorkPlanList();
			}
			else
				OpenWorkPlanList();
		}

		private void buttonHazard_Click(object sender, System.EventArgs e)
		{
			if(ai.RegistrationCode == null)
			{
				SetScreen();
				if(!ai.Expired)
					OpenHazardList();
			}
			else
				OpenHazardList();
		}

		/// <summary>
		/// Opens the Risk List form for the user.
		/// </summary>
		private void OpenRiskList()
		{
			// The list form gets this instance so it can come back to it; the main screen is
			// hidden, not closed, because closing it exits the whole application.
			RiskList rl = new RiskList(this);
			rl.Show();
			this.Hide();
		}

		private void OpenHazardList()
		{
			HazardList hl = new HazardList(this);
			hl.Show();
			this.Hide();
		}

		private void OpenWorkPlanList()
		{
			WorkPlanList wl = new WorkPlanList(this);
			wl.Show();
			this.Hide();
		}

		/// <summary>
		/// Opens the Incident List form for the user.
		/// </summary>
		private void OpenIncidentList()
		{
			IncidentList il = new IncidentList(this);
			il.Show();
			this.Hide();
		}

		/// <summary>
		/// Opens the Export List form for the user.
		/// </summary>
		private void OpenExportList()
		{
			ExportList el = new ExportList(this);
			// The export form also takes the main screen through this property, on top of the
			// constructor argument.
			el.mainScreenEntity = this;
			el.Show();
			this.Hide();
		}

		private void buttonPanelRegistrationScreenEnterSerial_Click(object sender, System.EventArgs e)
		{
			ShowEnterSerialScreen();
		}

		private void buttonPanelRegistrationTryDemo_Click(object sender, System.EventArgs e)
		{
			// In "Exit" mode, this ends the application instead of opening the demo.
			if(buttonText == "TryDemo")
				ShowMainScreen();
			else if(buttonText == "Exit")
				System.Windows.Forms.Application.Exit();
		}

		/// <summary>
		/// Event Handler for the Ok button of the enter serial screen. This button is used for users to enter their registration code.
		/// </summary>
		private void buttonPanelEnterSerialOK_Click(object sender, System.EventArgs e)
		{						
			// The entry is trimmed, so leading or trailing spaces do not cause a mismatch.
			string userUnlockCode = textBoxPanelEnterSerialCode.Text.Trim();
			string demo = "i 0 == 739 * key + c 6 * +";
			string userName = "";
			bool userNameFlag = false;
			string owner = "";
			 
			// The device owner name is read from the current user's ControlPanel\Owner registry
			// value and is the input the expected code is built from.
			if(Util.Registry.CurrentUser.OpenSubKey("ControlPanel\\Owner") !=null && Util.Registry.CurrentUser.OpenSubKey("ControlPanel\\Owner").GetValue("Owner") != null)
			{
				byte[] ownerDetails = (byte[])Util.Registry.CurrentUser.OpenSubKey("ControlPanel\\Owner").GetValue("Owner");
				// If the value is not empty, its first 72 bytes are decoded as UTF-16 and the
				// trailing null characters are dropped.
				if(ownerDetails.Length!=0)
					owner = System.Text.Encoding.Unicode.GetString(ownerDetails, 0, 72).TrimEnd(new char[]{'\0'});
			}

			// An already registered user skips validation and returns to the main panel.
			if(ai.RegistrationCode == null)
			{
				if(owner == "")
				{
					System.Windows.Forms.MessageBox.Show("Please check your Owner Information details.", "Risk Shield", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
					textBoxPanelEnterSerialCode.Text = "";
					textBoxPanelEnterSerialCode.Focus();
				}
				else
				{
					// The entry must exactly match the code DynaReg builds from the owner name and
					// the demo string, so a change to the owner name changes the expected code.
					string regCodeGenerated = Util.DynaReg.GenCode(owner, demo);
					if(userUnlockCode.Equals(regCodeGenerated))
					{					
						userName = owner;					
						userNameFlag = true;
					}

					//Save name and unlock code if registration code is correct
					if(userNameFlag == true)
					{					
						// Saves the code and owner name and clears Expired, then flushes, so the
						// next launch starts as registered.
						ai.RegistrationCode = userUnlockCode;
						ai.RegisteredTo = userName;
						ai.Expired = false;
						D.DataFacade.DF().SaveEntity(ai);
						D.DataFacade.DF().Flush();
						System.Windows.Forms.MessageBox.Show("Thank you " + userName + " for registering your copy of Risk Shield Pocket.", "Risk Shield", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, System.Windows.Forms.MessageBoxDefaultButton.Button1);
						
						ShowMainScreen();
					}
					else //Registration/Unlock Code failed
					{
						System.Windows.Forms.MessageBox.Show("The registration code you entered is invalid. Please try again.", "Risk Shield", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);		
						textBoxPanelEnterSerialCode.Text = "";
						textBoxPanelEnterSerialCode.Focus();
					}
				}
			}
			else
				ShowMainScreen();
		}
	

		/// <summary>
		/// Event Handler for the Cancel button of the enter serial screen. This button is used for users to cancel the the registering process.
		/// </summary>
		private void buttonPanelEnterSerialCancel_Click(object sender, System.EventArgs e)
		{
			// Returning here recomputes the trial count, so the panel reflects the current date.
			ShowRegistrationScreen();
		}

		#endregion
		#region MainMenu

		private void menuItemNewMainScreenRisks_Click(object sender, System.EventArgs e)
		{
			// The menu handlers repeat the button pattern, so a trial that expires while the form
			// is open is caught from the menu too.
			if(ai.RegistrationCode == null)
			{
				SetScreen();
				if(!ai.Expired)
					OpenRiskList();
			}
			else
				OpenRiskList();
		}

		private void menuItemNewMainScreenHazard_Click(object sender, System.EventArgs e)
		{
			if(ai.RegistrationCode == null)
			{
				SetScreen();
				if(!ai.Expired)
					OpenHazardList();
			}
			else
				OpenHazardList();
		}

		private void menuItemNewMainScreenWorkPlan_Click(object sender, System.EventArgs e)
		{
			if(ai.RegistrationCode == null)
			{
				SetScreen();
				if(!ai.Expired)
					OpenWorkPlanList();
			}
			else
				OpenWorkPlanList();
		}

		private void menuItemNewMainScreenIncidents_Click(object sender, System.EventArgs e)
		{
			if(ai.RegistrationCode == null)
			{
				SetScreen();
				if(!ai.Expired)
					OpenIncidentList();
			}
			else
				OpenIncidentList();
		}

		private void menuItemNewMainScreenExport_Click(object sender, System.EventArgs e)
		{
			if(ai.RegistrationCode == null)
			{
				SetScreen();
				if(!ai.Expired)
					OpenExportList();
			}
			else
				OpenExportList();
		}

		public void menuItemMenuMainScreenAbout_Click(object sender, System.EventArgs e)
		{
			if(ai.RegistrationCode == null)
			{
				SetScreen();
				labelPanelMainScreenDaysLeft.Text = "On trial. You have " + numberOfDays + " " + dayString + " left.";
			}

			// A trial user is refreshed first, so the days-left label is current before the About
			// form shows the registered name.
			aboutForm.registerToLabel.Text = "Registered To: " + ai.RegisteredTo;
			aboutForm.Show();
		}

		public void menuItemMenuMainScreenHelp_Click(object sender, System.EventArgs e)
		{
			FormsManager.ShowForm(ERSForm.HelpForm);
		}

		private void menuItemMenuMainScreenRegister_Click(object sender, System.EventArgs e)
		{
			ShowEnterSerialScreen();
		}

		/// <summary>
		/// Flush the application information to db if there is no instance of the object
		/// </summary>
		public void FlushDatabase()
		{
			// When no record is stored yet, this creates a trial record dated now and saves it,
			// which makes the first launch the start of the trial.
			if(ai == null)
			{
				ai = new D.ApplicationInformation(System.DateTime.Now, null, "Trial Version", false);
				D.DataFacade.DF().SaveEntity(ai);
			}

			// At construction time numberOfDays and dayString are still unset, so this text is
			// filled in properly only when ShowMainScreen or the About handler rebuilds it.
			if(ai.RegistrationCode == null)
				labelPanelMainScreenDaysLeft.Text = "On trial. You have " + numberOfDays + " " + dayString + " left.";
										
			// Flushes on every call, so a newly created record is persisted as well.
			D.DataFacade.DF().Flush();
		}

		private void MainScreen_Closed(object sender, System.EventArgs e)
		{
			// This form stays alive hidden behind every list form, so closing it ends the whole
			// application.
			System.Windows.Forms.Application.Exit();
		}

		#endregion
		#endregion
		
	}
}
