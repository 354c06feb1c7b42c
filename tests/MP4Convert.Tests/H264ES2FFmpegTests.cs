using System;
using System.IO;
using System.Linq;
using System.Text;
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

        static object Call(string method, params object[] args)
        {
            Type type = typeof(Form1).Assembly.GetType("MP4Convert.H264ES2FFmpeg");
            return type.GetMethod(method).Invoke(Activator.CreateInstance(type), args);
        }

        static byte[] Unit(byte header, string body)
        {
            return new byte[] { 0, 0, 0, 1, header }.Concat(Encoding.ASCII.GetBytes(body)).ToArray();
        }

        [Test]
        public void EraseSEIKeepsEveryOtherByteAndNamesTheFileFromTheFirstTimestamp()
        {
            byte[] sps = Unit(0x67, "sps-like");
            byte[] slice1 = Unit(0x65, "idr slice data");
            byte[] slice2 = Unit(0x41, "slice data ending the stream");
            byte[] sei1 = Unit(0x66, "timestamp = 2026/12/13-102030\x80");
            byte[] sei2 = Unit(0x66, "second sei");
            byte[] expected = sps.Concat(slice1).Concat(slice2).ToArray();
            byte[] stream = sps.Concat(sei1).Concat(slice1).Concat(sei2).Concat(slice2).ToArray();
            string input = Path.Combine(dir, "in.264");

            foreach (byte[] data in new[] { stream, stream.Concat(Unit(0x66, "trailing sei")).ToArray() })
            {
                File.WriteAllBytes(input, data);
                Assert.AreEqual("2026_12_13-102030.mp4", Call("MakeEraseSEIFile3", input));
                CollectionAssert.AreEqual(expected, File.ReadAllBytes(input + ".tmp"));
                File.Delete(input + ".tmp");
            }
        }

        [Test]
        public void ConvertFileOnAFileThatIsNotH264FailsAndDeletesItsCopy()
        {
            string input = Path.Combine(dir, "bad.264");
            File.WriteAllText(input, "not a video");

            Assert.AreNotEqual(0, (int)Call("ConvertFile", input, dir));
            Assert.IsFalse(File.Exists(input + ".tmp"));
        }
    }
}
