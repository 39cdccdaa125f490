/*
 * Checks the effect's help. The help resource named in the window properties must decode to RTF
 * that a RichTextBox can show. DecompressString must size its text by the stored length rather
 * than by the data. Pressing help must open a window whose link reaches the host's shell and that
 * closes on Escape. The window test relies on a Windows Forms timer running while PressHelp shows
 * the window.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using CombinedAdjustmentsExample;
using PaintDotNet.IndirectUI;
using Xunit;

// The tests share the console and Windows Forms, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CombinedAdjustmentsEffect.Tests
{
    public class HelpTests
    {
        [Fact]
        public void HelpResourceDecodesToRtfThatARichTextBoxShows()
        {
            Host host = new Host();
            // The window's help content is the name of a manifest resource in the effect's
            // assembly.
            string resource = (string)host.WindowProperties[ControlInfoPropertyNames.WindowHelpContent].Value;
            using StreamReader reader = new StreamReader(host.Effect.GetType().Assembly.GetManifestResourceStream(resource));
            string rtf = CombinedAdjustmentsEffectPlugin.DecompressString(reader.ReadToEnd());
            using RichTextBox box = new RichTextBox { Rtf = rtf };
            Assert.StartsWith(@"{\rtf1", rtf);
            Assert.Contains("Preview original image", box.Text);
        }

        [Theory]
        [InlineData(0, "")]
        [InlineData(5, "abc\0\0")]
        public void DecompressStringSizesItsTextByTheStoredLength(int storedLength, string expected)
        {
            MemoryStream payload = new MemoryStream();
            // The payload is a 4-byte length in the machine's byte order, followed by the gzip
            // data and encoded as Base64. Only the length differs between the cases.
            payload.Write(BitConverter.GetBytes(storedLength), 0, 4);
            // leaveOpen is true so the payload stream can still be read after disposing the
            // GZipStream, which writes out the compressed data.
            using (GZipStream zip = new GZipStream(payload, CompressionMode.Compress, true))
                zip.Write(Encoding.UTF8.GetBytes("abc"), 0, 3);
            // With a stored length of 5 and three decoded bytes, the result is "abc" padded with
            // two NUL characters. With a stored length of 0, it is empty.
            Assert.Equal(expected, CombinedAdjustmentsEffectPlugin.DecompressString(Convert.ToBase64String(payload.ToArray())));
        }

        [Fact]
        public void HelpButtonOpensTheWindowWhoseLinkGoesToTheShellAndEscapeClosesIt()
        {
            Host host = new Host();
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            string title = null, text = null;
            DialogResult result = DialogResult.None;
            // A Windows Forms timer ticks on this thread's message loop. The handler therefore
            // runs while the window opened by PressHelp is up, and polls every 100 ms until a
            // visible form appears.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(open => open.Visible);
                if (form == null)
                    return;
                // Stopping first keeps a later tick from handling the same form again.
                timer.Stop();
                try
                {
                    title = form.Text;
                    RichTextBox box = form.Controls.OfType<RichTextBox>().Single();
                    text = box.Text;
                    // Calls the protected OnLinkClicked to act as a click on the link. The test
                    // expects this to reach the host's LaunchUrl, which prints the address.
                    typeof(RichTextBox).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(box, new object[] { new LinkClickedEventArgs("https://www.getpaint.net/") });
                    // Passes Escape to the form as a dialog key; the assertion below expects this
                    // to set the form's DialogResult to Cancel.
                    typeof(Form).GetMethod("ProcessDialogKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { Keys.Escape });
                    result = form.DialogResult;
                }
                finally
                {
                    // The form is closed in any case so that PressHelp returns and the test does
                    // not hang.
                    form.Close();
                }
            };
            timer.Start();
            host.PressHelp();
            Assert.Equal("Combined Adjustments - Help", title);
            Assert.Contains("Brightness / Contrast", text);
            // The console must hold exactly this one line, so the help must not print anything
            // else.
            Assert.Equal("Open in the browser: https://www.getpaint.net/" + System.Environment.NewLine, output.ToString());
            Assert.Equal(DialogResult.Cancel, result);
        }
    }
}
