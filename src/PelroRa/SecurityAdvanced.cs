/*
 * Enforces a trial period and activation for a Windows Forms program. State lives in a hidden
 * binary file and, on first run, a registry marker under HKEY_LOCAL_MACHINE. The public check
 * methods first load or create the file state, then advance the day counters in CheckData and test
 * for a stored activation code. If the state is blocked, they may show frmSecurity so the user can
 * enter a code, and they persist the state with SaveFile. Results are 1 when registered, 0 when
 * use is allowed without registration, and 2 otherwise.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PelroRa
{
    public class Security
    {
        private string filePath;
        private RegistryKey regKey;
        private byte product;
        /// <summary>
        /// Written first in the file; Compare sets it true only when the entered code matches.
        /// </summary>
        private bool rb;
        /// <summary>
        /// Blocked flag; once set by Block, nothing in this class clears it except CreateFile.
        /// </summary>
        private bool bl;
        private string rk;
        /// <summary>
        /// Both dates are stored in the file as separate day, month and year Int32 values.
        /// </summary>
        private DateTime fdt;
        private DateTime ldt;

        public Security()
        {
            filePath = "";
            regKey = null;
            product = 255;
        }
        public Security(string fp, string rp, byte pr)
        {
            filePath = fp;
            // Opened read-only; it stays null when the subkey is absent, which CheckRegExists
            // treats as a failed check.
            regKey = Registry.LocalMachine.OpenSubKey(rp);
            product = pr;
        }

        /// <summary>
        /// Returns 0 if the file is missing, 2 if it cannot be read or holds an invalid date, and 1
        /// after loading every field into the instance.
        /// </summary>
        private byte CheckFileExists()
        {
            FileInfo fileInfo = new FileInfo(filePath);
            if (!fileInfo.Exists) { return 0; }
            // This assignment replaces all existing attributes with Hidden alone.
            fileInfo.Attributes = FileAttributes.Hidden;

            BinaryReader binReader = null;
            try
            {
                binReader = new BinaryReader(fileInfo.OpenRead());
                
                rb = binReader.ReadBoolean();
                bl = binReader.ReadBoolean();

                int day = binReader.ReadInt32();
                int month = binReader.ReadInt32();
                int year = binReader.ReadInt32();
                fdt = new DateTime(year, month, day);

                day = binReader.ReadInt32();
                month = binReader.ReadInt32();
                year = binReader.ReadInt32();
                ldt = new DateTime(year, month, day);

                // A length-prefixed string as written by BinaryWriter.Write(string); an empty
                // string means no code is stored.
                rk = binReader.ReadString();

                binReader.Close();
            }
#pragma warning disable 168
            catch (Exception ex)
#pragma warning restore 168
            {
                if (binReader != null) binReader.Close();
                return 2;
            }

            return 1;
        }

        /// <summary>
        /// Runs only when the state file is missing. It always recreates the file with fresh dates
        /// before checking the marker value, so a failed check still leaves a file behind.
        /// </summary>
        private byte CheckRegExists()
        {
            CreateFile();
            if (regKey == null || regKey.GetValue("1") == null || (int)regKey.GetValue("1") != 48)
            {
                Block();
                return 0;
            }
            else
            {
                // The path passed starts at the first backslash of the key name, which drops the
                // leading hive name.
                RegistryWin.SetValue(RegistryWin.RegistryHKEY.HKEY_LOCAL_MASHINE, regKey.Name.Substring(regKey.Name.IndexOf("\\")), "1", "1");
                return 1;
            }
        }

        /// <summary>
        /// Writes the same layout that CheckFileExists reads: not registered, not blocked, both
        /// dates today, and an empty code. It mirrors these values into the fields and returns
        /// false if writing throws.
        /// </summary>
        private bool CreateFile()
        {
            FileInfo fileInfo = null;
            BinaryWriter binWriter = null;
            try
            {
                fileInfo = new FileInfo(filePath);
                binWriter = new BinaryWriter(fileInfo.Create());

                binWriter.Write(false);
                binWriter.Write(false);
                binWriter.Write(DateTime.Today.Day);
                binWriter.Write(DateTime.Today.Month);
                binWriter.Write(DateTime.Today.Year);
                binWriter.Write(DateTime.Today.Day);
                binWriter.Write(DateTime.Today.Month);
                binWriter.Write(DateTime.Today.Year);

                binWriter.Write("");

                rb = bl = false;
                fdt = ldt = DateTime.Today;
                rk = "";

                binWriter.Close();
            }
#pragma warning disable 168
            catch (Exception ex)
#pragma warning restore 168
            {
                if (binWriter != null) binWriter.Close();
                return false;
            }
            fileInfo.Attributes = FileAttributes.Hidden;
            return true;
        }

        private void Block()
        {
            bl = true;
        }

        private void CheckData()
        {
            // Adding zero days makes fLimit equal to fdt. For example, a freshly created file has
            // fdt and ldt both today, so the second branch runs, moves ldt to tomorrow, finds it
            // at or past fLimit, and blocks.
            DateTime fLimit = fdt.AddDays(0);
            if (DateTime.Today > fLimit || ldt > fLimit) { Block(); }
            else if (DateTime.Today >= ldt)
            {
                if ((ldt = ldt.AddDays(1)) >= fLimit) Block();
            }
            else { ldt = DateTime.Today; if (fdt > ldt) { Block(); } }
        }
        private bool CheckRegistration()
        {
            if (rb && rk != "" && CompareRegistration(rk) == true) return true;
            return false;
        }
        private bool CheckBlock()
        {
            return bl;
        }
        /// <summary>
        /// Does the same hash derivation as CompareRegistration, but also reports the outcome in a
        /// message box and updates rb and rk. Callers persist those changes with SaveFile.
        /// </summary>
        private bool Compare(string code)
        {
            Algorithm Algo = new Algorithm("SHA1", new SHA1Managed());
            Algo.hash.Initialize();
            // An empty owner name rejects the attempt before any hashing.
            if (GetProductCode() == "") { MessageBox.Show("First of all you need to set device owner information", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1); rb = false; rk = ""; return false; }
            string str = GetProductCode().Replace(" ", "") + "MagicLetters";
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(str);
            byte[] outputBytes = Algo.hash.ComputeHash(inputBytes, 0, inputBytes.Length);
            // SHA-1 gives 20 bytes, and BitConverter turns each byte into two uppercase hex
            // characters, so the builder holds 40 characters.
            System.Text.StringBuilder sb = new System.Text.StringBuilder((outputBytes.Length * 2) + (outputBytes.Length / 8));
            for (int i = 0; i < outputBytes.Length; i++)
                sb.Append(System.BitConverter.ToString(outputBytes, i, 1));
            // Dropping the last 8 characters leaves 32.
            sb = sb.Remove(32, 8);
            // Each of the 8 passes removes 2 characters at the next odd index, counted after
            // earlier removals. This takes 16 more characters and leaves a 16-character expected
            // code.
            for (int j = 1; j <= 15; j += 2) sb = sb.Remove(j, 2);
            if (String.Compare(code, sb.ToString().TrimEnd(' ')) == 0)
            {
                MessageBox.Show("Congratulations! You have registered this product.", "Attention");
                rb = true; rk = code; return true;
            }
            else
            {
                MessageBox.Show("Registration failed. Activation code is wrong.", "Warning");
                rb = false; rk = ""; return false;
            }
        }
        /// <summary>
        /// A check with no side effects, used by CheckRegistration to confirm that the stored code
        /// still matches the current owner name.
        /// </summary>
        private bool CompareRegistration(string code)
        {
            Algorithm Algo = new Algorithm("SHA1", new SHA1Managed());
            Algo.hash.Initialize();
            string str = GetProductCode().Replace(" ", "") + "MagicLetters";
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(str);
            byte[] outputBytes = Algo.hash.ComputeHash(inputBytes, 0, inputBytes.Length);
            System.Text.StringBuilder sb = new System.Text.StringBuilder((outputBytes.Length * 2) + (outputBytes.Length / 8));
            for (int i = 0; i < outputBytes.Length; i++)
                sb.Append(System.BitConverter.ToString(outputBytes, i, 1));
            sb = sb.Remove(32, 8);
            for (int j = 1; j <= 15; j += 2) sb = sb.Remove(j, 2);
            if (String.Compare(code, sb.ToString().TrimEnd(' ')) == 0) return true;
            return false;
        }

        private string GetProductCode()
        {
            // When this key is missing, a fixed message string is returned instead. That string is
            // non-empty, so it passes Compare's empty check and is hashed like a real name.
            RegistryKey Get_HKLM = Registry.CurrentUser.OpenSubKey(@"ControlPanel\Owner");
            if (Get_HKLM == null) return "Contact support@vendor.example";
            byte[] code = Get_HKLM.GetValue(@"Owner") as byte[];
            // Decodes exactly the first 72 bytes as UTF-16, giving 36 characters, then trims
            // trailing null padding.
            string TextCode = System.Text.Encoding.Unicode.GetString(code, 0, 72);
            return TextCode.TrimEnd('\0');
        }

        /// <summary>
        /// Any write error is swallowed, so the in-memory state can differ from the file after a
        /// failure.
        /// </summary>
        private void SaveFile()
        {
            FileInfo fileInfo = null;
            BinaryWriter binWriter = null;
            try
            {
                fileInfo = new FileInfo(filePath);
                binWriter = new BinaryWriter(fileInfo.Create());
                binWriter.Write(rb);
                binWriter.Write(bl);
                binWriter.Write(fdt.Day);
                binWriter.Write(fdt.Month);
                binWriter.Write(fdt.Year);
                binWriter.Write(ldt.Day);
                binWriter.Write(ldt.Month);
                binWriter.Write(ldt.Year);
                binWriter.Write(rk);
                binWriter.Close();
            }
#pragma warning disable 168
            catch (Exception ex)
#pragma warning restore 168
            {
                if (binWriter != null) binWriter.Close();
            }
            fileInfo.Attributes = FileAttributes.Hidden;
        }

        public byte CheckSecurityPermitions()
        {
            byte fileStatus = CheckFileExists();
            // A missing file is created inside CheckRegExists, so every path reaches CheckData
            // with loaded or fresh fields.
            if (fileStatus == 0) { if (CheckRegExists() == 0) { fileStatus = 0; } else { fileStatus = 1; } }
            else if (fileStatus == 2) { File.Delete(filePath); CreateFile(); Block(); }
            CheckData();
            if (CheckRegistration()) return 1;
            // Saving happens only on the unblocked path here. The blocked path saves after the
            // dialog, whatever its outcome.
            if (!CheckBlock()) { SaveFile(); return 0; }
            frmSecurity activationForm = new frmSecurity();
            // The dialog is shown the whole days from ldt up to fdt; this is zero or negative once
            // those dates meet or cross.
            TimeSpan dateSpan = (fdt.AddDays(0)).Subtract(ldt);
            activationForm.days = dateSpan.Days;
            activationForm.ProductCode = GetProductCode();
            activationForm.block = bl;
            if (activationForm.ShowDialog() == DialogResult.Cancel) { SaveFile(); return 2; }
            if (Compare(activationForm.ActivationCode) == true) { SaveFile(); return 1; }
            SaveFile();
            return 2;
        }
        /// <summary>
        /// Does no file or registry loading, so it depends on fields already set by an earlier
        /// CheckSecurityPermitions call on the same instance.
        /// </summary>
        public byte CheckSecurityPermitions_Activation()
        {
            CheckData();
            if (CheckRegistration()) return 1;
            SaveFile();
            if (!CheckBlock()) { return 0; }
            return 2;
        }
        /// <summary>
        /// Always shows the dialog, even when the product is not blocked. On cancel or a wrong code
        /// it still returns 0 while unblocked.
        /// </summary>
        public byte CheckSecurityPermitions_Registration()
        {
            CheckData();
            frmSecurity activationForm = new frmSecurity();
            TimeSpan dateSpan = (fdt.AddDays(0)).Subtract(ldt);
            activationForm.days = dateSpan.Days;
            activationForm.ProductCode = GetProductCode();
            activationForm.block = bl;
            if (activationForm.ShowDialog() == DialogResult.Cancel) { SaveFile(); if (!CheckBlock()) { return 0; } else return 2; }
            if (Compare(activationForm.ActivationCode) == true) { SaveFile(); return 1; }
            SaveFile();
            if (!CheckBlock()) { return 0; } else return 2;
        }
    }

    /// <summary>
    /// Pairs a display name with a hash implementation. Compare and CompareRegistration use only
    /// the hash member.
    /// </summary>
    class Algorithm
    {
        internal string name;
        internal HashAlgorithm hash;

        public override string ToString()
        {
            return name;
        }

        internal Algorithm(string aName, HashAlgorithm aHash)
        {
            name = aName;
            hash = aHash;
        }
    }
}
