/*
 * Tests the internal converter class, which is found by name in the program's assembly and called
 * by reflection; each Call makes a new instance. Unit builds a NAL unit from the four-byte start
 * code, one header byte and an ASCII body. Units with header 0x66 serve as SEI, and the tests
 * check that the erase methods drop them and keep the other bytes. The tests also check that
 * ConvertFile reports failure and leaves no output when it is cancelled or given a file that is
 * not H.264.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using NUnit.Framework;

namespace MP4Convert.Tests
{
    /// <summary>
    /// H264ES2FFmpeg is internal, so it is reached from the program's assembly by reflection.
    /// </summary>
    [TestFixture]
    public class H264ES2FFmpegTests
    {
        string dir;

        [SetUp]
        public void SetUp()
        {
            dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
        }

        [TearDown]
        public void TearDown()
        {
            Directory.Delete(dir, true);
        }

        static readonly Type converterType = typeof(Form1).Assembly.GetType("MP4Convert.H264ES2FFmpeg");

        static object Call(string method, params object[] args)
        {
            return converterType.GetMethod(method).Invoke(Activator.CreateInstance(converterType), args);
        }

        static byte[] Unit(byte header, string body)
        {
            // For example, Unit(0x67, "ab") gives 00 00 00 01 67 61 62.
            return new byte[] { 0, 0, 0, 1, header }.Concat(Encoding.ASCII.GetBytes(body)).ToArray();
        }

        [Test]
        public void EraseSEIKeepsEveryOtherByteAndNamesTheFileFromTheFirstTimestamp()
        {
            byte[] sps = Unit(0x67, "sps-like");
            byte[] slice1 = Unit(0x65, "idr slice data");
            byte[] slice2 = Unit(0x41, "slice data ending the stream");
            // Only this first SEI holds a timestamp, and 0x80 ends its text.
            byte[] sei1 = Unit(0x66, "timestamp = 2026/12/13-102030\x80");
            byte[] sei2 = Unit(0x66, "second sei");
            byte[] expected = sps.Concat(slice1).Concat(slice2).ToArray();
            byte[] stream = sps.Concat(sei1).Concat(slice1).Concat(sei2).Concat(slice2).ToArray();
            string input = Path.Combine(dir, "in.264");

            // The second pass ends the stream with an extra SEI, to show that a unit at the very
            // end is dropped as well.
            foreach (byte[] data in new[] { stream, stream.Concat(Unit(0x66, "trailing sei")).ToArray() })
            {
                File.WriteAllBytes(input, data);
                // The name comes from the first SEI's timestamp with its slashes turned into
                // underscores: "2026/12/13-102030" gives "2026_12_13-102030.mp4".
                Assert.AreEqual("2026_12_13-102030.mp4", Call("MakeEraseSEIFile3", input));
                CollectionAssert.AreEqual(expected, File.ReadAllBytes(input + ".tmp"));
                File.Delete(input + ".tmp");
            }
        }

        /// <summary>
        /// The timeout makes a scan that never stops at the late zero fail the test, rather than
        /// hang it.
        /// </summary>
        [Test, Timeout(10000)]
        public void ByteByByteEraseSEIEndsOnAZeroNearTheEndOfTheFile()
        {
            byte[] sps = Unit(0x67, "sps-like");
            // The trailing 0, 0xBB puts a zero byte two bytes before the end of the file.
            byte[] slice = Unit(0x65, "slice").Concat(new byte[] { 0, 0xBB }).ToArray();
            string input = Path.Combine(dir, "in.264");

            // The zero is found once after a slice and once inside an SEI unit being skipped.
            foreach (byte[] tail in new[] { slice, Unit(0x66, "sei\0!") })
            {
                File.WriteAllBytes(input, sps.Concat(Unit(0x66, "sei")).Concat(tail).ToArray());
                Call("MakeEraseSEIFile", input);
                // When the tail is an SEI unit it is erased whole, so only the sps unit remains.
                byte[] expected = tail == slice ? sps.Concat(slice).ToArray() : sps;
                // This older method writes to input + "tmp.264", not to input + ".tmp".
                CollectionAssert.AreEqual(expected, File.ReadAllBytes(input + "tmp.264"));
                File.Delete(input + "tmp.264");
            }
        }

        [Test, Timeout(60000)]
        public void ConvertFileCancelledDuringTheCopyMakesNoOutput()
        {
            // The input is a pipe, so the cancel can be made while the copy waits for more data.
            string input = Path.Combine(dir, "in.264");
            // mkfifo makes a named pipe, so this test needs a Unix-like system.
            System.Diagnostics.Process.Start("mkfifo", "\"" + input + "\"").WaitForExit();
            byte[] sample = File.ReadAllBytes(Path.Combine(Application.StartupPath, "sample.264"));
            object converter = Activator.CreateInstance(converterType);
            // ConvertFile runs on a pool thread, because it blocks while reading the pipe.
            Task<object> convert = Task.Run(() => converterType.GetMethod("ConvertFile").Invoke(converter, new object[] { input, dir }));

            // dd writes the pipe from another process, since Mono refuses a second handle here.
            System.Diagnostics.Process writer = new System.Diagnostics.Process();
            writer.StartInfo = new System.Diagnostics.ProcessStartInfo("dd", "status=none of=\"" + input + "\"");
            writer.StartInfo.UseShellExecute = false;
            writer.StartInfo.RedirectStandardInput = true;
            writer.Start();
            Stream pipe = writer.StandardInput.BaseStream;
            pipe.Write(sample, 0, sample.Length);
            pipe.Flush();
            // The pause gives the copy time to take in the first block before the cancel is made.
            Thread.Sleep(500);
            converterType.GetMethod("ConvertCancel").Invoke(converter, null);
            // The second write, and then the close that ends the pipe, let a copy still blocked in
            // a read go on and see the cancel.
            pipe.Write(sample, 0, sample.Length);
            pipe.Close();
            // Result waits for the conversion to end; any nonzero code counts as failure.
            Assert.AreNotEqual(0, (int)convert.Result);
            CollectionAssert.IsEmpty(Directory.GetFiles(dir, "*.mp4"));
        }

        [Test]
        public void ConvertFileOnAFileThatIsNotH264FailsAndDeletesItsCopy()
        {
            string input = Path.Combine(dir, "bad.264");
            File.WriteAllText(input, "not a video");

            Assert.AreNotEqual(0, (int)Call("ConvertFile", input, dir));
            // The temporary copy made from the input is gone after the failure.
            Assert.IsFalse(File.Exists(input + ".tmp"));
        }
    }
}
