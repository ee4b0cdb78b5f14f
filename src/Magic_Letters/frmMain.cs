/*
 * Runs a full-screen Windows Forms letter game in which five panels take turns being visible:
 * menu, instructions, letter table, result and about. A byte field records which panel is showing,
 * and every handler that switches panels sets it, changes visibility and then calls the resize
 * handler to re-center that panel's content on the screen. Each new round, InitTable picks a fresh
 * letter and fills a 10 by 10 table. Cells whose displayed number is a multiple of 9 from 0 to 81
 * get that letter, and pressing the guess image reveals its picture. An external security object
 * is queried at startup, on activation and on registration, and its result byte decides between
 * unregistered mode, registered mode and closing.
 */
namespace Magic_Letters
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public class frmMain : System.Windows.Forms.Form
	{
		/*********************************************************/
		private System.Windows.Forms.PictureBox pbStart;
		private System.Windows.Forms.PictureBox pbExit;
		private System.Windows.Forms.PictureBox pbRegister;
		private System.Windows.Forms.PictureBox pbAbout;
		private System.Windows.Forms.Panel pMenu;
		private System.Windows.Forms.Panel pTable;
		private System.Windows.Forms.Panel pTbl;
		private System.Windows.Forms.PictureBox pbGuess;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.Panel pFirst;
		private System.Windows.Forms.Panel pInstructions;
		private System.Windows.Forms.PictureBox pbInstructions;

		/*********************************************************/
		private int imgLen;		// 22, 30, 46
		/// <summary>
		/// Values 3 (pLast, results) and 4 (pAbout) are also used by the panel switches and the
		/// resize handler.
		/// </summary>
		private byte currPanel;	// 0 - pMenu	1 - pFirst	2 - pTable
		private bool register;	// false - unregistered version | true - max able version
		private System.Windows.Forms.Panel pLast;
		private System.Windows.Forms.Panel pResult;
		private System.Windows.Forms.PictureBox pbYou;
		private System.Windows.Forms.PictureBox pbTryAgain;
		private System.Windows.Forms.PictureBox pbMenu;
		private System.Windows.Forms.PictureBox pbLetter;
		private System.Windows.Forms.ImageList imageList_small;
		private System.Windows.Forms.Panel pAbout;
		private System.Windows.Forms.Panel pAb;
		private System.Windows.Forms.PictureBox pbVelreRixSoftware;
		private System.Windows.Forms.Label lProductName;
		private System.Windows.Forms.Label lManufacturerName;
		private System.Windows.Forms.Label lSite;
		private System.Windows.Forms.PictureBox pbMenuAbout;

		/// <summary>
		/// Values 0 to 9 double as indices into ilLetters, whose ten images are added in the same
		/// order, and their names are the text drawn in each table cell.
		/// </summary>
		private enum Letters : int {
			A = 0,
			B = 1,
			C = 2,
			D = 3,
			E = 4,
			F = 5,
			G = 6,
			H = 7,
			I = 8,
			J = 9
		};

		/// <summary>
		/// Cell [i, j] stands for the number i * 10 + j; DrawTable shows it under that number in
		/// reverse screen order.
		/// </summary>
		private Letters[,] tbl = new Letters[10, 10];
		/// <summary>
		/// Set to 0, 2 or 4 by GetIconSize; DrawTable uses images imgIndex and imgIndex + 1 of
		/// imageList as the pair for the current cell size.
		/// </summary>
		private byte imgIndex;
		private ImageList ilLetters;

		private static void Main()
		{
			frmMain form = new frmMain();
			// If the constructor closed the form because of the security result, the message loop
			// is never started.
			if(!form.IsDisposed) Application.Run(form);
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#endregion
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.pMenu = new System.Windows.Forms.Panel();
			this.pbExit = new System.Windows.Forms.PictureBox();
			this.pbRegister = new System.Windows.Forms.PictureBox();
			this.pbAbout = new System.Windows.Forms.PictureBox();
			this.pbStart = new System.Windows.Forms.PictureBox();
			this.pTable = new System.Windows.Forms.Panel();
			this.pTbl = new System.Windows.Forms.Panel();
			this.pbGuess = new System.Windows.Forms.PictureBox();
			this.imageList = new System.Windows.Forms.ImageList();
			this.pFirst = new System.Windows.Forms.Panel();
			this.pInstructions = new System.Windows.Forms.Panel();
			this.pbInstructions = new System.Windows.Forms.PictureBox();
			this.pLast = new System.Windows.Forms.Panel();
			this.pResult = new System.Windows.Forms.Panel();
			this.pbLetter = new System.Windows.Forms.PictureBox();
			this.pbMenu = new System.Windows.Forms.PictureBox();
			this.pbTryAgain = new System.Windows.Forms.PictureBox();
			this.pbYou = new System.Windows.Forms.PictureBox();
			this.imageList_small = new System.Windows.Forms.ImageList();
			this.pAbout = new System.Windows.Forms.Panel();
			this.pAb = new System.Windows.Forms.Panel();
			this.pbMenuAbout = new System.Windows.Forms.PictureBox();
			this.lSite = new System.Windows.Forms.Label();
			this.lManufacturerName = new System.Windows.Forms.Label();
			this.lProductName = new System.Windows.Forms.Label();
			this.pbVelreRixSoftware = new System.Windows.Forms.PictureBox();
			this.ilLetters = new System.Windows.Forms.ImageList();
			this.pMenu.SuspendLayout();
			this.pTable.SuspendLayout();
			this.pTbl.SuspendLayout();
			this.pFirst.SuspendLayout();
			this.pInstructions.SuspendLayout();
			this.pLast.SuspendLayout();
			this.pResult.SuspendLayout();
			this.pAbout.SuspendLayout();
			this.pAb.SuspendLayout();
			this.SuspendLayout();
			// 
			// pMenu
			// 
			this.pMenu.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.pMenu.Controls.Add(this.pbExit);
			this.pMenu.Controls.Add(this.pbRegister);
			this.pMenu.Controls.Add(this.pbAbout);
			this.pMenu.Controls.Add(this.pbStart);
			this.pMenu.Location = new System.Drawing.Point(3, 291);
			this.pMenu.Name = "pMenu";
			this.pMenu.Size = new System.Drawing.Size(21, 29);
			// 
			// pbExit
			// 
			this.pbExit.Image = ((System.Drawing.Image)(resources.GetObject("pbExit.Image")));
			this.pbExit.Location = new System.Drawing.Point(38, 201);
			this.pbExit.Name = "pbExit";
			this.pbExit.Size = new System.Drawing.Size(150, 50);
			this.pbExit.Click += new System.EventHandler(this.pbExit_Click);
			// 
			// pbRegister
			// 
			this.pbRegister.Image = ((System.Drawing.Image)(resources.GetObject("pbRegister.Image")));
			this.pbRegister.Location = new System.Drawing.Point(38, 89);
			this.pbRegister.Name = "pbRegister";
			this.pbRegister.Size = new System.Drawing.Size(150, 50);
			this.pbRegister.Click += new System.EventHandler(this.pbRegister_Click);
			// 
			// pbAbout
			// 
			this.pbAbout.Image = ((System.Drawing.Image)(resources.GetObject("pbAbout.Image")));
			this.pbAbout.Location = new System.Drawing.Point(38, 145);
			this.pbAbout.Name = "pbAbout";
			this.pbAbout.Size = new System.Drawing.Size(150, 50);
			this.pbAbout.Click += new System.EventHandler(this.pbAbout_Click);
			// 
			// pbStart
			// 
			this.pbStart.Image = ((System.Drawing.Image)(resources.GetObject("pbStart.Image")));
			this.pbStart.Location = new System.Drawing.Point(38, 33);
			this.pbStart.Name = "pbStart";
			this.pbStart.Size = new System.Drawing.Size(150, 50);
			this.pbStart.Click += new System.EventHandler(this.pbStart_Click);
			// 
			// pTable
			// 
			this.pTable.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.pTable.Controls.Add(this.pTbl);
			this.pTable.Location = new System.Drawing.Point(78, 296);
			this.pTable.Name = "pTable";
			this.pTable.Size = new System.Drawing.Size(24, 24);
			this.pTable.Visible = false;
			// 
			// pTbl
			// 
			this.pTbl.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.pTbl.Controls.Add(this.pbGuess);
			this.pTbl.Location = new System.Drawing.Point(6, 12);
			this.pTbl.Name = "pTbl";
			this.pTbl.Size = new System.Drawing.Size(240, 240);
			this.pTbl.Paint += new System.Windows.Forms.PaintEventHandler(this.pTbl_Paint);
			// 
			// pbGuess
			// 
			this.pbGuess.Image = ((System.Drawing.Image)(resources.GetObject("pbGuess.Image")));
			this.pbGuess.Location = new System.Drawing.Point(93, 219);
			this.pbGuess.Name = "pbGuess";
			this.pbGuess.Size = new System.Drawing.Size(58, 20);
			this.pbGuess.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbGuess_MouseDown);
			// 
			// imageList
			// 
			this.imageList.ImageSize = new System.Drawing.Size(22, 22);
			this.imageList.Images.Clear();
			this.imageList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource"))));
			this.imageList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource1"))));
			this.imageList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource2"))));
			this.imageList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource3"))));
			this.imageList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource4"))));
			this.imageList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource5"))));
			// 
			// pFirst
			// 
			this.pFirst.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.pFirst.Controls.Add(this.pInstructions);
			this.pFirst.Location = new System.Drawing.Point(201, 288);
			this.pFirst.Name = "pFirst";
			this.pFirst.Size = new System.Drawing.Size(34, 29);
			this.pFirst.Visible = false;
			// 
			// pInstructions
			// 
			this.pInstructions.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.pInstructions.Controls.Add(this.pbInstructions);
			this.pInstructions.Location = new System.Drawing.Point(3, 3);
			this.pInstructions.Name = "pInstructions";
			this.pInstructions.Size = new System.Drawing.Size(440, 440);
			this.pInstructions.Paint += new System.Windows.Forms.PaintEventHandler(this.pInstruction_Paint);
			// 
			// pbInstructions
			// 
			this.pbInstructions.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pbInstructions.Image = ((System.Drawing.Image)(resources.GetObject("pbInstructions.Image")));
			this.pbInstructions.Location = new System.Drawing.Point(0, 0);
			this.pbInstructions.Name = "pbInstructions";
			this.pbInstructions.Size = new System.Drawing.Size(440, 440);
			this.pbInstructions.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbInstructions_MouseDown);
			// 
			// pLast
			// 
			this.pLast.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.pLast.Controls.Add(this.pResult);
			this.pLast.Location = new System.Drawing.Point(15, 39);
			this.pLast.Name = "pLast";
			this.pLast.Size = new System.Drawing.Size(211, 279);
			this.pLast.Visible = false;
			// 
			// pResult
			// 
			this.pResult.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.pResult.Controls.Add(this.pbLetter);
			this.pResult.Controls.Add(this.pbMenu);
			this.pResult.Controls.Add(this.pbTryAgain);
			this.pResult.Controls.Add(this.pbYou);
			this.pResult.Location = new System.Drawing.Point(3, 3);
			this.pResult.Name = "pResult";
			this.pResult.Size = new System.Drawing.Size(200, 232);
			// 
			// pbLetter
			// 
			this.pbLetter.Location = new System.Drawing.Point(35, 44);
			this.pbLetter.Name = "pbLetter";
			this.pbLetter.Size = new System.Drawing.Size(130, 130);
			// 
			// pbMenu
			// 
			this.pbMenu.Image = ((System.Drawing.Image)(resources.GetObject("pbMenu.Image")));
			this.pbMenu.Location = new System.Drawing.Point(136, 201);
			this.pbMenu.Name = "pbMenu";
			this.pbMenu.Size = new System.Drawing.Size(63, 29);
			this.pbMenu.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbMenu_MouseDown);
			// 
			// pbTryAgain
			// 
			this.pbTryAgain.Image = ((System.Drawing.Image)(resources.GetObject("pbTryAgain.Image")));
			this.pbTryAgain.Location = new System.Drawing.Point(0, 201);
			this.pbTryAgain.Name = "pbTryAgain";
			this.pbTryAgain.Size = new System.Drawing.Size(101, 31);
			this.pbTryAgain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbTryAgain_MouseDown);
			// 
			// pbYou
			// 
			this.pbYou.Image = ((System.Drawing.Image)(resources.GetObject("pbYou.Image")));
			this.pbYou.Location = new System.Drawing.Point(16, 8);
			this.pbYou.Name = "pbYou";
			this.pbYou.Size = new System.Drawing.Size(169, 28);
			// 
			// imageList_small
			// 
			this.imageList_small.ImageSize = new System.Drawing.Size(220, 220);
			this.imageList_small.Images.Clear();
			this.imageList_small.Images.Add(((System.Drawing.Image)(resources.GetObject("resource6"))));
			// 
			// pAbout
			// 
			this.pAbout.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.pAbout.Controls.Add(this.pAb);
			this.pAbout.Location = new System.Drawing.Point(3, 3);
			this.pAbout.Name = "pAbout";
			this.pAbout.Size = new System.Drawing.Size(21, 30);
			this.pAbout.Visible = false;
			// 
			// pAb
			// 
			this.pAb.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.pAb.Controls.Add(this.pbMenuAbout);
			this.pAb.Controls.Add(this.lSite);
			this.pAb.Controls.Add(this.lManufacturerName);
			this.pAb.Controls.Add(this.lProductName);
			this.pAb.Controls.Add(this.pbVelreRixSoftware);
			this.pAb.Location = new System.Drawing.Point(3, 13);
			this.pAb.Name = "pAb";
			this.pAb.Size = new System.Drawing.Size(230, 240);
			// 
			// pbMenuAbout
			// 
			this.pbMenuAbout.Image = ((System.Drawing.Image)(resources.GetObject("pbMenuAbout.Image")));
			this.pbMenuAbout.Location = new System.Drawing.Point(81, 212);
			this.pbMenuAbout.Name = "pbMenuAbout";
			this.pbMenuAbout.Size = new System.Drawing.Size(62, 28);
			this.pbMenuAbout.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbMenu_MouseDown);
			// 
			// lSite
			// 
			this.lSite.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lSite.ForeColor = System.Drawing.Color.Teal;
			this.lSite.Location = new System.Drawing.Point(6, 187);
			this.lSite.Name = "lSite";
			this.lSite.Size = new System.Drawing.Size(214, 23);
			this.lSite.Text = "www.phpvsoftware.example";
			this.lSite.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lManufacturerName
			// 
			this.lManufacturerName.Location = new System.Drawing.Point(2, 148);
			this.lManufacturerName.Name = "lManufacturerName";
			this.lManufacturerName.Size = new System.Drawing.Size(227, 39);
			this.lManufacturerName.Text = "Copyright 2007-2008 by VelreRix Software.";
			this.lManufacturerName.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lProductName
			// 
			this.lProductName.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.lProductName.ForeColor = System.Drawing.Color.Navy;
			this.lProductName.Location = new System.Drawing.Point(6, 127);
			this.lProductName.Name = "lProductName";
			this.lProductName.Size = new System.Drawing.Size(214, 22);
			this.lProductName.Text = "Magic Letters";
			this.lProductName.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// pbVelreRixSoftware
			// 
			this.pbVelreRixSoftware.Image = ((System.Drawing.Image)(resources.GetObject("pbVelreRixSoftware.Image")));
			this.pbVelreRixSoftware.Location = new System.Drawing.Point(9, 3);
			this.pbVelreRixSoftware.Name = "pbVelreRixSoftware";
			this.pbVelreRixSoftware.Size = new System.Drawing.Size(214, 124);
			// 
			// ilLetters
			// 
			this.ilLetters.ImageSize = new System.Drawing.Size(130, 130);
			this.ilLetters.Images.Clear();
			this.ilLetters.Images.Add(((System.Drawing.Image)(resources.GetObject("resource7"))));
			this.ilLetters.Images.Add(((System.Drawing.Image)(resources.GetObject("resource8"))));
			this.ilLetters.Images.Add(((System.Drawing.Image)(resources.GetObject("resource9"))));
			this.ilLetters.Images.Add(((System.Drawing.Image)(resources.GetObject("resource10"))));
			this.ilLetters.Images.Add(((System.Drawing.Image)(resources.GetObject("resource11"))));
			this.ilLetters.Images.Add(((System.Drawing.Image)(resources.GetObject("resource12"))));
			this.ilLetters.Images.Add(((System.Drawing.Image)(resources.GetObject("resource13"))));
			this.ilLetters.Images.Add(((System.Drawing.Image)(resources.GetObject("resource14"))));
			this.ilLetters.Images.Add(((System.Drawing.Image)(resources.GetObject("resource15"))));
			this.ilLetters.Images.Add(((System.Drawing.Image)(resources.GetObject("resource16"))));
			// 
			// frmMain
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(240, 320);
			this.ControlBox = false;
			this.Controls.Add(this.pAbout);
			this.Controls.Add(this.pLast);
			this.Controls.Add(this.pFirst);
			this.Controls.Add(this.pTable);
			this.Controls.Add(this.pMenu);
			this.Location = new System.Drawing.Point(0, 0);
			this.MinimizeBox = false;
			this.Name = "frmMain";
			this.Text = "Magic Numbers";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Resize += new System.EventHandler(this.frmMain_Resize);
			this.Activated += new System.EventHandler(this.frmMain_Activated);
			this.pMenu.ResumeLayout(false);
			this.pTable.ResumeLayout(false);
			this.pTbl.ResumeLayout(false);
			this.pFirst.ResumeLayout(false);
			this.pInstructions.ResumeLayout(false);
			this.pLast.ResumeLayout(false);
			this.pResult.ResumeLayout(false);
			this.pAbout.ResumeLayout(false);
			this.pAb.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		private int GetIconSize(int wh)
		{
			// Example: a 240x320 screen gives 24 and 32, and the smaller, 24, falls to the
			// default, so 22 and image pair 0. A 480x640 screen gives 48, hence 46 and pair 4.
			// Only exact values 32 and 48 pick the larger sizes.
			switch(wh) {
				case 32 : 
					wh = 30;
					imgIndex = 2;
					break;
				case 48 :
					wh = 46;
					imgIndex = 4;
					break;
				default : 
					wh = 22;
					imgIndex = 0;
					break;
			}
			return wh;
		}

		/*********************************************************/
		private PelroRa.Security sec;
		/*********************************************************/
		private Letters letter;
		public frmMain()
		{
			// A tenth of each screen side is the room for one of the ten cells per row or column;
			// the smaller side decides the cell size.
			int w = Screen.PrimaryScreen.Bounds.Width / 10;
			int h = Screen.PrimaryScreen.Bounds.Height / 10;

			imgLen = 22;
			if(w != h) {
				if(w > h) imgLen = GetIconSize(h);
				else imgLen = GetIconSize(w);
			}
			else imgLen = GetIconSize(w);

			currPanel = 0;
			register = false;

			InitializeComponent();

			imageList.ImageSize = new Size(imgLen, imgLen);
			// The extra 20 pixels below the 10 by 10 grid hold pbGuess, which the resize handler
			// places at the panel height minus 20.
			pTbl.Size = new Size(imgLen * 10, imgLen * 10 + 20);

			// Only the 46-pixel layout keeps the 440x440 instructions image and doubles the about
			// panel's size and label positions. The two smaller sizes switch to the 220x220
			// instructions image.
			if(imgLen != 46) {
				pbInstructions.Image = this.imageList_small.Images[0];
				pInstructions.Size = new Size(220, 220);
			}
			else {
				pAb.Size = new Size(pAb.Size.Width * 2, pAb.Size.Height * 2);
				lProductName.Size = new Size(lProductName.Size.Width * 2, lProductName.Size.Height * 2);
				lProductName.Location = new Point(lProductName.Location.X * 2, lProductName.Location.Y * 2);
				lManufacturerName.Size = new Size(lManufacturerName.Size.Width * 2, lManufacturerName.Size.Height * 2);
				lManufacturerName.Location = new Point(lManufacturerName.Location.X * 2, lManufacturerName.Location.Y * 2);
				lSite.Size = new Size(lSite.Size.Width * 2, lSite.Size.Height * 2);
				lSite.Location = new Point(lSite.Location.X * 2, lSite.Location.Y * 2);
			
				pbVelreRixSoftware.Location = new Point(113, pbVelreRixSoftware.Location.Y * 2);
				pbMenuAbout.Location = new Point(189, pbMenuAbout.Location.Y * 2);
			}

			pMenu.Dock = DockStyle.Fill;
			pFirst.Dock = DockStyle.Fill;
			pTable.Dock = DockStyle.Fill;
			pLast.Dock = DockStyle.Fill;
			pAbout.Dock = DockStyle.Fill;

			// Check security
			sec = new PelroRa.Security(
				@".\Windows\vpsechp.phml",
				"Software\\VelreRix Software\\Magic Letters",
				1);
			byte res = sec.CheckSecurityPermitions();
			// Must run after InitializeComponent, because FormBlocking changes pbRegister's
			// visibility.
			FormBlocking(res);

			// Lays out the menu once, since currPanel is still 0 here.
			this.frmMain_Resize(this, new EventArgs());
		}
		/*********************************************************/
		private void FormBlocking(byte res)
		{
			register = false;
			pbRegister.Visible = true;
			// 0 leaves the unregistered state set above, 1 registers and hides the register
			// button, and any other value closes the form.
			switch(res) {
				case 0:
					break;
				case 1:
					register = true;
					pbRegister.Visible = false;
					break;
				default :		// LICENSE EXPIRED - CLOSE APPLICATION
					Close();
					break;
			}
		}
		private void frmMain_Activated(object sender, System.EventArgs e)
		{
			if(sec != null) {
				// Asked again each time the form is activated, so the registered state can change
				// or the form can close while it runs.
				byte res = sec.CheckSecurityPermitions_Activation();
				FormBlocking(res);
			}
		}
		private void frmMain_Resize(object sender, System.EventArgs e)
		{
			// Positions come from the full screen bounds, not the client area, which fits the
			// maximized, control-box-free window.
			int w = Screen.PrimaryScreen.Bounds.Width;
			int h = Screen.PrimaryScreen.Bounds.Height;

			int Left, Top, y;
			switch(currPanel) {
				case 0:		// pMenu		- At main panel
					Left = w / 2;
					// The heights are the stacked 50-pixel buttons with 5-pixel gaps: three
					// buttons make 3*50 + 2*5 = 160, and four, with Register, make 4*50 + 3*5 =
					// 215.
					Top = (register) ? (h - 160) / 2 : (h - 215) / 2;
					y = Top;
					this.pbStart.Location = new Point(Left - this.pbStart.Width / 2, y);
					y += this.pbStart.Height + 5;
					if(!register) {
						this.pbRegister.Location = new Point(Left - this.pbRegister.Width / 2, y);
						y += this.pbRegister.Height + 5;
					}
					this.pbAbout.Location = new Point(Left - this.pbAbout.Width / 2, y);
					y += this.pbAbout.Height + 5;
					this.pbExit.Location = new Point(Left - this.pbExit.Width / 2, y);
					break;
				case 1:		// pFirst		- At instructions panel
					Left = (w - pInstructions.Width) / 2;
					Top = (h - pInstructions.Height) / 2;
					pInstructions.Location = new Point(Left, Top);
					break;
				case 2:		// pTable		- At main game panel
					Left = (w - pTbl.Width) / 2;
					Top = (h - pTbl.Height) / 2;
					pTbl.Location = new Point(Left, Top);
					// pbGuess is centered horizontally inside pTbl in the 20-pixel strip below the
					// grid.
					Left = (pTbl.Width - pbGuess.Width) / 2;
					Top = pTbl.Height - 20;
					pbGuess.Location = new Point(Left, Top);
					break;
				case 3:		// pLast		- At results panel
					Left = (w - pResult.Width) / 2;
					Top = (h - pResult.Height) / 2;
					pResult.Location = new Point(Left, Top);
					break;
				case 4:		// pAbout		- At about panel
					Left = (w - pAb.Width) / 2;
					Top = (h- pAb.Height) / 2;
					pAb.Location = new Point(Left, Top);
					break;
			}
		}
		private void pInstruction_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Pen p = new Pen(Color.Black);
			p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
			// Width and height minus 1 keep the dashed border's right and bottom edges inside the
			// panel.
			e.Graphics.DrawRectangle(p, 0, 0, (sender as Control).Width - 1, (sender as Control).Height - 1);
		}
		private void pTbl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			DrawTable(e.Graphics);
		}

		private void pbStart_Click(object sender, System.EventArgs e)
		{
			currPanel = 1;
			pMenu.Visible = false;
			pTable.Visible = false;
			pFirst.Visible = true;
			this.frmMain_Resize(sender, e);
		}
		private void pbInstructions_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			currPanel = 2;
			// The table is filled before pTable becomes visible, so its first paint shows the new
			// round.
			InitTable();
			pMenu.Visible = false;
			pFirst.Visible = false;
			pFirst.Invalidate();
			pTable.Visible = true;

			this.frmMain_Resize(sender, e);
		}
		private void pbGuess_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			currPanel = 3;
			pTable.Visible = false;
			pTable.Invalidate();
			pLast.Visible = true;

			// The cast works because the enum values line up with the order of the ilLetters
			// images.
			this.pbLetter.Image = ilLetters.Images[(int)letter];
			this.pbLetter.Invalidate();
			this.frmMain_Resize(sender, e);
		}
		private void pbTryAgain_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Each retry calls InitTable, so a new letter and a new table are drawn, not the
			// previous ones.
			currPanel = 2;
			InitTable();
			pLast.Visible = false;
			pLast.Invalidate();
			pTable.Visible = true;

			this.frmMain_Resize(sender, e);
		}
		/// <summary>
		/// Shared by the result panel's and the about panel's menu images, so it hides both panels
		/// before showing the menu.
		/// </summary>
		private void pbMenu_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			currPanel = 0;
			pAbout.Visible = false;
			pLast.Visible = false;
			pLast.Invalidate();
			pMenu.Visible = true;
			this.frmMain_Resize(sender, e);
		}
		private void pbRegister_Click(object sender, System.EventArgs e)
		{
			if(sec != null) {
				byte res = sec.CheckSecurityPermitions_Registration();
				FormBlocking(res);
			}
		}
		private void pbAbout_Click(object sender, System.EventArgs e)
		{
			currPanel = 4;
			pMenu.Visible = false;
			pAbout.Visible = true;
			this.frmMain_Resize(sender, e);
		}
		private void pbExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		private void InitTable()
		{
			Random rnd = new Random();

			// Next(0, 10) returns 0..9, so all ten letters A to J are drawn. The loop makes each
			// round's letter differ from the previous round's.
			int n = rnd.Next(0, 10);
			while(n == (int)letter) n = rnd.Next(0, 10);
			// letter starts as A before any round, so the loop above also rules out A on the first
			// round.
			letter = (Letters)n;

			for(byte i = 0; i < 10; i++)
				for(byte j = 0; j < 10; j++) {
					// Example: cell 4,5 is 45, and 45 % 9 == 0, so it gets the letter. Row 9 is
					// left out, so 90 and 99 stay random, while 0 through 81 step 9 give nine
					// fixed cells. Random cells may match the letter too.
					if((i * 10 + j) % 9 == 0 && i < 9)
						tbl[i, j] = letter;
					else tbl[i, j] = (Letters)rnd.Next(0, 10);
				}
		}
		private void DrawTable(Graphics g)
		{
			int x, x2, y, y2;
			// Text offsets scale with the cell size: x places the two-digit number (x2 = 0, top
			// edge) and y, y2 place the letter, for example (2, 0) and (8, 8) at 22 pixels.
			switch(this.imgLen) {
				case 30:
					x = 3; x2 = 0;
					y = y2 = 12;
					break;
				case 46:
					x = 4; x2 = 0;
					y = y2 = 16;
					break;
				default:
					x = 2; x2 = 0;
					y = y2 = 8;
					break;
			}
			using(Font numberFont = new Font(FontFamily.GenericSansSerif, 7, FontStyle.Regular), letterFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold))
			using(SolidBrush numberBrush = new SolidBrush(Color.Black), letterBrush = new SolidBrush(Color.Maroon))
			for(byte i = 0; i < 10; i++)
				for(byte j = 0; j < 10; j++) {
					// For i = 0 and j = 0 the top-left cell shows "99" and tbl[9, 9], so the
					// numbers fall from 99 at the top left to 00 at the bottom right.
					g.DrawImage(imageList.Images[imgIndex + 1], j * imgLen, i * imgLen);
					g.DrawString((9 - i).ToString() + (9 - j).ToString(),
						numberFont, numberBrush,
						j * imgLen + x, i * imgLen + x2);
					g.DrawString(tbl[9 - i, 9 - j].ToString(),
						letterFont, letterBrush,
						j * imgLen + y, i * imgLen + y2);
					// Each cell first shows image imgIndex + 1, waits 30 ms, then is redrawn with
					// image imgIndex. The 100 cells make every repaint block the painting thread
					// for at least 3 seconds.
					System.Threading.Thread.Sleep(30);

					g.DrawImage(imageList.Images[imgIndex], j * imgLen, i * imgLen);
					g.DrawString((9 - i).ToString() + (9 - j).ToString(),
						numberFont, numberBrush,
						j * imgLen + x, i * imgLen + x2);
					g.DrawString(tbl[9 - i, 9 - j].ToString(),
						letterFont, letterBrush,
						j * imgLen + y, i * imgLen + y2);
				}
		}
	}
}
