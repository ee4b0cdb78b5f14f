// Stand-in for the device's soft keyboard (Microsoft.WindowsCE.Forms.InputPanel of the .NET
// Compact Framework), which no package serves. It only keeps the Enabled value that frmSecurity
// sets; there is no keyboard to show.
namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel
    {
        public bool Enabled { get; set; }
    }
}
