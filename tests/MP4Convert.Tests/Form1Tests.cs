/*
 * Drives the main window as a user would, through its named controls, against a fresh pair of
 * temporary input and output folders. WriteSample makes .264 inputs by copying sample.264 and
 * stamping a new time into it. StartBatch lists and checks those files, then starts a conversion.
 * PumpUntil then runs the form's message loop until the batch shows its state through the Enabled
 * flags of the buttons. Each test gets a new shown form from SetUp, and TearDown closes it and
 * deletes both folders.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

namespace MP4Convert.Tests
{
    [TestFixture]
    public class Form1Tests
    {
        Form1 form;
        string inputDir;
        string outputDir;

        [SetUp]
        public void SetUp()
        {
            // The random root keeps each test's folders apart, so leftovers from one run cannot
            // reach the next.
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            inputDir = Path.Combine(root, "in");
            outputDir = Path.Combine(root, "out");
            Directory.CreateDirectory(inputDir);
            Directory.CreateDirectory(outputDir);
            form = new Form1();
            // Button.PerformClick does nothing unless the button can be selected, which needs the
            // form to be visible, so the tests rely on this Show.
            form.Show();
        }

        [TearDown]
        public void TearDown()
        {
            form.Close();
            form.Dispose();
            // The parent of inputDir is the random root, so this one recursive delete removes both
            // the in and out folders.
            Directory.Delete(Path.GetDirectoryName(inputDir), true);
        }

        T Find<T>(string name) where T : Control
        {
            // The search walks nested containers too; if no control has the name, the indexing
            // throws and the test fails there.
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Writes sample.264 with the 17 characters after its "timestamp = " replaced by stamp.
        /// </summary>
        string WriteSample(string name, string stamp)
        {
            byte[] data = File.ReadAllBytes(Path.Combine(Application.StartupPath, "sample.264"));
            // Adding 12 skips the length of "timestamp = ", so at points at the first character of
            // the stamp itself.
            int at = Encoding.ASCII.GetString(data).IndexOf("timestamp = ") + 12;
            // Exactly 17 bytes are copied, which is the length of a stamp such as "26/12/13
            // 10:20:01", so stamp must be at least that long.
            Encoding.ASCII.GetBytes(stamp, 0, 17, data, at);
            string path = Path.Combine(inputDir, name);
            File.WriteAllBytes(path, data);
            return path;
        }

        void PumpUntil(Func<bool> done)
        {
            // The 60-second limit turns a batch that never finishes into a failed assertion
            // instead of a hung run.
            DateTime limit = DateTime.Now.AddSeconds(60);
            while (!done())
            {
                Assert.That(DateTime.Now, Is.LessThan(limit), "timed out");
                // DoEvents lets the form handle its queued messages, so the work it posts back to
                // the UI thread can change the state that done reads.
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        /// <summary>
        /// Lists count samples stamped 10:20:01 onwards, checks them all, presses 開始 and waits
        /// until the batch has locked the controls.
        /// </summary>
        Button StartBatch(int count)
        {
            for (int n = 1; n <= count; n++)
            {
                // For n = 2 this gives "26/12/13 10:20:02"; n above 9 gives an 18-character stamp,
                // of which WriteSample writes only the first 17.
                WriteSample(n + ".264", "26/12/13 10:20:0" + n);
            }
            Find<TextBox>("textBox_INPUTDIR").Text = inputDir;
            Find<TextBox>("textBox_OUTPUTDIR").Text = outputDir;
            Find<Button>("button_ALLSELECT").PerformClick();
            Button start = Find<Button>("button_START");
            start.PerformClick();
            // The start button turns disabled once the batch is under way, so on return the batch
            // is running.
            PumpUntil(() => !start.Enabled);
            return start;
        }

        [Test]
        public void FolderBoxesListH264FilesAndEnableOpen()
        {
            string a = WriteSample("a.264", "26/12/13 10:20:01");
            string b = WriteSample("b.264", "26/12/13 10:20:02");
            File.WriteAllText(Path.Combine(inputDir, "c.txt"), "");
            CheckedListBox list = Find<CheckedListBox>("checkedListBox");

            Find<TextBox>("textBox_INPUTDIR").Text = inputDir;
            // Only the two .264 files are listed, by full path; c.txt is left out.
            CollectionAssert.AreEquivalent(new[] { a, b }, list.Items);
            Assert.IsTrue(Find<Button>("button_INPUTOPEN").Enabled);

            // A folder that does not exist empties the list and disables its open button.
            Find<TextBox>("textBox_INPUTDIR").Text = inputDir + "-missing";
            Assert.AreEqual(0, list.Items.Count);
            Assert.IsFalse(Find<Button>("button_INPUTOPEN").Enabled);

            Find<TextBox>("textBox_OUTPUTDIR").Text = outputDir;
            Assert.IsTrue(Find<Button>("button_OUTPUTOPEN").Enabled);
            Find<TextBox>("textBox_OUTPUTDIR").Text = outputDir + "-missing";
            Assert.IsFalse(Find<Button>("button_OUTPUTOPEN").Enabled);
        }

        [Test]
        public void SelectAllAndClearAllCheckEveryFile()
        {
            WriteSample("a.264", "26/12/13 10:20:01");
            WriteSample("b.264", "26/12/13 10:20:02");
            Find<TextBox>("textBox_INPUTDIR").Text = inputDir;
            CheckedListBox list = Find<CheckedListBox>("checkedListBox");

            Find<Button>("button_ALLSELECT").PerformClick();
            Assert.AreEqual(2, list.CheckedItems.Count);
            Find<Button>("button_ALLCANCEL").PerformClick();
            Assert.AreEqual(0, list.CheckedItems.Count);
        }

        [Test]
        public void StartConvertsEachCheckedFileIntoTheOutputFolder()
        {
            Button start = StartBatch(2);
            PumpUntil(() => start.Enabled);

            foreach (string second in new[] { "01", "02" })
            {
                // The output name is "RECDATE" followed by the stamp with its slashes turned into
                // underscores, so 26/12/13 10:20:01 gives "RECDATE26_12_13 10:20:01.mp4".
                byte[] mp4 = File.ReadAllBytes(Path.Combine(outputDir, "RECDATE26_12_13 10:20:" + second + ".mp4"));
                // A file whose bytes 4 to 7 read "ftyp" starts with the ftyp box that opens an MP4
                // file.
                Assert.AreEqual("ftyp", Encoding.ASCII.GetString(mp4, 4, 4));
            }
            CollectionAssert.IsEmpty(Directory.GetFiles(inputDir, "*.tmp"));
            Assert.IsTrue(Find<CheckedListBox>("checkedListBox").Enabled);
            Assert.IsFalse(Find<Button>("button_CANCEL").Enabled);
        }

        [Test]
        public void StartTellsOfAFileThatCouldNotBeConverted()
        {
            File.WriteAllText(Path.Combine(inputDir, "bad.264"), "not a video");
            // With a count of 0 no samples are written, so bad.264 is the only file in the batch.
            Button start = StartBatch(0);
            // A second open form is taken to be the message box about the failed file.
            PumpUntil(() => Application.OpenForms.Count > 1);
            Form message = Application.OpenForms[1];
            // Invoke runs Close on whichever thread owns the message form.
            message.Invoke(new MethodInvoker(message.Close));
            PumpUntil(() => start.Enabled);
        }

        [Test]
        public void CancelStopsTheBatchAfterTheFileInHand()
        {
            Button start = StartBatch(3);
            // The cancel comes right after the batch starts, so at most the first file may still
            // be written.
            Find<Button>("button_CANCEL").PerformClick();
            PumpUntil(() => start.Enabled);

            // The list is in the folder's order, so only the count says that the later files were skipped.
            Assert.LessOrEqual(Directory.GetFiles(outputDir).Length, 1);
            Assert.IsFalse(Find<Button>("button_CANCEL").Enabled);
        }
    }
}
