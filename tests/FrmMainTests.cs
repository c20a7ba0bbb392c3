/*
 * Shows the main window, selects a list row, clicks the button, and checks the current name and
 * the gauge's range, place and text.
 */
using System.Linq;
using Xunit;

// The forms share one X display, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DownloadSystem.Tests
{
    public class FrmMainTests
    {
        [Fact]
        public void ButtonMarksSelectedItemAsCurrentAndShowsItsPlace()
        {
            using (var frm = new FrmMain())
            {
                frm.Show();
                var lst = frm.Controls.OfType<ListUx>().Single();
                var prg = frm.Controls.OfType<UcProgess>().Single();
                var btn = frm.Controls.OfType<BtnPlus>().Single();

                // Index 2 of the form's five items gives a Max of 5 and a one-based Value of 3.
                lst.SelectedIndex = 2;
                btn.PerformClick();
                Assert.Equal("Tiling", lst.CurrentVersionName);
                Assert.Equal(5f, prg.Max);
                Assert.Equal(3f, prg.Value);
                Assert.Equal("Tiling", prg.Text);

                // With nothing selected, the name is empty and -1 + 1 leaves Value at 0.
                lst.SelectedIndex = -1;
                btn.PerformClick();
                Assert.Equal("", lst.CurrentVersionName);
                Assert.Equal(0f, prg.Value);
                Assert.Equal("", prg.Text);
            }
        }
    }
}
