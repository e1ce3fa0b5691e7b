// Stand-in for Microsoft.WindowsAPICodePack.Dialogs (Windows API Code Pack), which no registry serves
// and which drives the Windows shell's own dialog. Only the members the tool calls; the work is handed
// to System.Windows.Forms.OpenFileDialog.
using System;
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2
    }

    public class CommonOpenFileDialog : IDisposable
    {
        private readonly OpenFileDialog dialog = new OpenFileDialog { CheckFileExists = false };

        public string DefaultFileName { get; set; }

        public string FileName
        {
            get { return this.dialog.FileName; }
        }

        public CommonFileDialogResult ShowDialog()
        {
            this.dialog.FileName = this.DefaultFileName;
            return (this.dialog.ShowDialog() == DialogResult.OK) ? CommonFileDialogResult.Ok : CommonFileDialogResult.Cancel;
        }

        public void Dispose()
        {
            this.dialog.Dispose();
        }
    }
}
