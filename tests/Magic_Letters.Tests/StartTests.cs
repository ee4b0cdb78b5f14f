// Tests through the program's own start (Main, or new frmMain() as Main does), as it joins
// Security, frmSecurity and the security file. The dialogs are modal, so a timer acts on the
// open forms through their own controls and menu items.
namespace Magic_Letters.Tests
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.IO;
	using System.Text;
	using System.Windows.Forms;
	using Microsoft.Win32;
	using NUnit.Framework;

	/// <summary>
	/// Each test starts in a new temporary working folder with the owner and vendor registry keys
	/// removed, so a security file or registry value left by one test can't change the next.
	/// </summary>
	[TestFixture]
	public class StartTests
	{
		/// <summary>
		/// A relative path, so it resolves against the working folder that FreshWorkingFolder sets;
		/// that method creates the Windows subfolder so the file can be written there.
		/// </summary>
		const string SecurityFile = "Windows/vpsechp.phml";
		const string Registration = "Product registration";
		const string VendorKey = @"Software\VelreRix Software";

		[SetUp]
		public void FreshWorkingFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(Path.Combine(folder, "Windows"));
			// Setting the current directory sends the relative SecurityFile path into the new
			// folder.
			Environment.CurrentDirectory = folder;
			// Passing false makes a missing key no error, so the very first run also gets through
			// setup.
			Registry.CurrentUser.DeleteSubKeyTree("ControlPanel", false);
			Registry.LocalMachine.DeleteSubKeyTree(VendorKey, false);
		}

		static void SetOwner(string name)
		{
			// The owner value is a fixed 72-byte buffer with the name as UTF-16 at its start and
			// zeros after it; an eight-letter name fills the first 16 bytes.
			byte[] owner = new byte[72];
			Encoding.Unicode.GetBytes(name, 0, name.Length, owner, 0);
			Registry.CurrentUser.CreateSubKey(@"ControlPanel\Owner").SetValue("Owner", owner, RegistryValueKind.Binary);
		}

		static Form Open(string text)
		{
			// Only visible forms match, so a dialog not yet shown or already closed gives null and
			// the calling step is retried on the next tick.
			foreach(Form form in Application.OpenForms)
				if(form.Visible && form.Text == text) return form;
			return null;
		}

		static bool Choose(Form form, string item)
		{
			// Returns false only while the form isn't open, so Run retries the step; once the form
			// is found the step counts as taken.
			if(form == null) return false;
			foreach(MenuItem menuItem in form.Menu.MenuItems)
				if(menuItem.Text == item) menuItem.PerformClick();
			return true;
		}

		// Presses the OK button of the open message box with this caption.
		static bool Press(string caption)
		{
			Form box = Open(caption);
			if(box == null) return false;
			foreach(Control control in box.Controls)
				if(control is Button) ((Button)control).PerformClick();
			return true;
		}

		// Runs start while a timer takes the steps in turn, each once it can act; a step that
		// opens a modal form posts its click, as Mono doesn't tick a timer inside its own Tick.
		// After 10 s all open forms are closed. Returns whether every step was taken.
		static bool Run(Action start, params Func<bool>[] steps)
		{
			// With ticks every 100 ms, the 101st tick comes after about 10 s; from then on every
			// tick closes all open forms so a stuck modal loop returns. OpenForms is copied into
			// an ArrayList first because closing a form removes it from that collection during the
			// loop.
			int step = 0, ticks = 0;
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate {
				if(++ticks > 100)
					foreach(Form form in new ArrayList(Application.OpenForms)) form.Close();
				else if(step < steps.Length && steps[step]()) step++;
			};
			timer.Start();
			// Start blocks in the forms' modal loops on this thread, and those loops dispatch the
			// ticks; the finally block stops the timer even when start throws.
			try { start(); }
			finally { timer.Dispose(); }
			return step == steps.Length;
		}

		static void StartAndCancel()
		{
			frmMain main = null;
			Assert.IsTrue(Run(delegate { main = new frmMain(); }, () => Choose(Open(Registration), "Cancel")), "registration dialog reached");
			Assert.IsTrue(main.IsDisposed, "program ended");
		}

		// Whether the control paints anything but its background: Mono draws no line of text
		// that doesn't fit its label.
		static bool Drawn(Control control)
		{
			Bitmap bitmap = new Bitmap(control.Width, control.Height);
			// The pixel at (0,0) is taken as the background, and any pixel of another colour
			// counts as drawing.
			control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
			for(int x = 0; x < bitmap.Width; x++)
				for(int y = 0; y < bitmap.Height; y++)
					if(bitmap.GetPixel(x, y) != bitmap.GetPixel(0, 0)) return true;
			return false;
		}

		static DateTime ReadDate(BinaryReader reader)
		{
			int day = reader.ReadInt32(), month = reader.ReadInt32();
			// The fields are read in the order day, month, year.
			return new DateTime(reader.ReadInt32(), month, day);
		}

		// registered, blocked, first date, last date, activation code
		static object[] ReadSecurityFile()
		{
			// The record holds two booleans, two dates of three Int32 values each, then a
			// length-prefixed string as BinaryReader.ReadString reads it.
			using(BinaryReader reader = new BinaryReader(File.OpenRead(SecurityFile)))
				return new object[] { reader.ReadBoolean(), reader.ReadBoolean(), ReadDate(reader), ReadDate(reader), reader.ReadString() };
		}

		/// <summary>
		/// What a start without registration leaves: not registered, blocked true, first date
		/// today, last date tomorrow, empty activation code.
		/// </summary>
		static readonly object[] Unregistered = { false, true, DateTime.Today, DateTime.Today.AddDays(1), "" };

		[Test]
		public void StartShowsOwnerNameAndPurchasePromptAndCancelEndsQuietly()
		{
			SetOwner("Jane Doe");
			string[] seen = null;
			// Invokes the assembly's entry point with no arguments, which works when Main takes no
			// parameters.
			Assert.IsTrue(Run(delegate { typeof(frmMain).Assembly.EntryPoint.Invoke(null, null); },
				delegate {
					Form dialog = Open(Registration);
					if(dialog == null) return false;
					// The values are taken while the dialog is open, because its controls are gone
					// after Cancel.
					seen = new string[] { dialog.Controls["lProductC"].Text, Drawn(dialog.Controls["lProductC"]).ToString(),
						dialog.Controls["bTapHere"].Visible.ToString(), dialog.Controls["lTrialTime"].Text };
					return true;
				},
				() => Choose(Open(Registration), "Cancel")));
			CollectionAssert.AreEqual(new string[] { "Jane Doe", "True", "False", "Please purchase to register this product." }, seen);
			Assert.IsTrue(File.Exists(SecurityFile));
		}

		[Test]
		public void WithoutOwnerNameDialogShowsFallbackOrTapHereAndRefusesRegistration()
		{
			string fallback = null;
			Assert.IsTrue(Run(delegate { new frmMain(); },
				delegate {
					Form dialog = Open(Registration);
					if(dialog != null) fallback = dialog.Controls["lProductC"].Text;
					return Choose(dialog, "Cancel");
				}), "no owner key");
			Assert.AreEqual("Contact support@vendor.example", fallback);

			// An empty name gives a different dialog from a missing key: the name label is hidden
			// and the tap-here button is shown.
			SetOwner("");
			frmMain main = null;
			bool[] shown = null;
			Assert.IsTrue(Run(delegate { main = new frmMain(); },
				delegate {
					Form dialog = Open(Registration);
					if(dialog == null) return false;
					shown = new bool[] { dialog.Controls["lProductC"].Visible, dialog.Controls["bTapHere"].Visible };
					// The click is posted so that this tick returns before the modal message box
					// opens.
					dialog.BeginInvoke(new MethodInvoker(((Button)dialog.Controls["bTapHere"]).PerformClick));
					return true;
				},
				() => Press("Attention"),
				() => Choose(Open(Registration), "Registration"),
				() => Press("Error")), "empty owner name");
			CollectionAssert.AreEqual(new bool[] { false, true }, shown);
			Assert.IsTrue(main.IsDisposed);
		}

		[Test]
		public void WrongActivationCodeIsRefusedAndStaysUnregistered()
		{
			SetOwner("Jane Doe");
			frmMain main = null;
			string focus = "";
			Assert.IsTrue(Run(delegate { main = new frmMain(); },
				delegate {
					Form dialog = Open(Registration);
					if(dialog == null) return false;
					// Each group's text is assigned through ActiveControl, and focus moves on to
					// the next box after each one; the last box keeps focus.
					dialog.Controls["tbActCodeGroup1"].Focus();
					foreach(string group in new string[] { "1234", "5678", "9ABC", "DEF0" }) {
						dialog.ActiveControl.Text = group;
						focus += dialog.ActiveControl.Name + " ";
					}
					return true;
				},
				() => Choose(Open(Registration), "Registration"),
				() => Press("Warning")));
			Assert.AreEqual("tbActCodeGroup2 tbActCodeGroup3 tbActCodeGroup4 tbActCodeGroup4 ", focus);
			Assert.IsTrue(main.IsDisposed);
			CollectionAssert.AreEqual(Unregistered, ReadSecurityFile());
		}

		[Test]
		public void SecurityFileIsWrittenReadBackAndReplacedWhenDamaged()
		{
			SetOwner("Jane Doe");
			StartAndCancel();
			CollectionAssert.AreEqual(Unregistered, ReadSecurityFile(), "first start");
			StartAndCancel();
			// Three bytes are too short for a full record, so the next start has to replace the
			// file with a fresh unregistered one.
			File.WriteAllBytes(SecurityFile, new byte[] { 1, 0, 7 });
			StartAndCancel();
			CollectionAssert.AreEqual(Unregistered, ReadSecurityFile(), "damaged file");
		}

		[Test]
		public void InstallMarkerRunsThroughCoredllStandIn()
		{
			SetOwner("Jane Doe");
			// With this vendor value present, start must still reach the registration dialog and
			// end on Cancel.
			Registry.LocalMachine.CreateSubKey(VendorKey + @"\Magic Letters").SetValue("1", 48, RegistryValueKind.DWord);
			StartAndCancel();
		}
	}
}
