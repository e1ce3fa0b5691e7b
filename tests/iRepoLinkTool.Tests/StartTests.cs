/*
 * Checks the window at start, with no startup message, its title and a 16-pixel icon. It also
 * checks the folder button, whose file dialog is driven through the otherDialog hook of
 * FormDriver.Answer because the dialog has no msgbox_text field.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace iRepoLinkTool.Tests
{
    public class StartTests
    {
        [Fact]
        public void The_window_starts_with_its_title_and_icon_and_no_message()
        {
            using (var driver = new FormDriver())
            {
                Assert.Empty(driver.StartMessages);
                Assert.Equal("i-Repo Link Tool", driver.Form.Text);
                Assert.Equal(16, driver.Form.Icon.Width);
            }
        }

        [Fact]
        public void The_folder_button_puts_the_chosen_file_into_the_data_file_box()
        {
            string chosen = Path.Combine(Path.GetTempPath(), "irlk-" + Guid.NewGuid().ToString("N") + ".json");
            string proposed = null;
            using (var driver = new FormDriver())
            {
                // The dialog's proposed name is read from the combo box ending in ".json" and
                // replaced by the chosen path. Open is then clicked, with "&" removed because it
                // marks the access key.
                FormDriver.Answer(() => driver.Get<Button>("btn_folder").PerformClick(), otherDialog: dialog =>
                {
                    ComboBox name = All(dialog).OfType<ComboBox>().First(c => c.Text.EndsWith(".json"));
                    proposed = name.Text;
                    name.Text = chosen;
                    All(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == "Open").PerformClick();
                });

                // The proposed name is IRLK, twelve digits and .json.
                Assert.Matches(@"^IRLK\d{12}\.json$", proposed);
                Assert.Equal(chosen, driver.Get<TextBox>("txt_dataFoloder").Text);
            }
        }

        private static Control[] All(Control parent)
        {
            // Flattens the control tree depth-first, each parent before its children.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c))).ToArray();
        }
    }
}
