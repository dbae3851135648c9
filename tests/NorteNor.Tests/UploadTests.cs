/*
 * UploadService is an xunit class fixture, built once for all UploadTests: it creates a unique
 * temp directory, runs stubs/UploadService/run under bash with a listening port and an outer port,
 * points UPLOAD_DIR at that directory and keeps the WSDL it returns. The tests upload through
 * CaldeliaService.Service and TransFile, then compare the returned length and the saved bytes in
 * that directory. Dispose stops the process first and then deletes the directory recursively.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using NorteNor.Cmd;
using NorteNor.File;
using Xunit;

namespace NorteNor.Tests
{
    /// <summary>
    /// The stand-in upload service, started once with an outer port that its WSDL names.
    /// </summary>
    public class UploadService : IDisposable
    {
        public readonly int Port = StandIn.FreePort();
        /// <summary>
        /// OuterPort is never connected to; it only has to appear in the WSDL addresses.
        /// </summary>
        public readonly int OuterPort = StandIn.FreePort();
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so each fixture gets its own
        /// directory.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "nortenor-up-" + Guid.NewGuid().ToString("N"));
        public readonly string Wsdl;
        readonly StandIn standin;

        public UploadService()
        {
            Directory.CreateDirectory(this.Dir);
            this.standin = new StandIn("bash", Path.Combine(StandIn.Root, "stubs/UploadService/run"), this.Port + " " + this.OuterPort,
                new Dictionary<string, string> { { "UPLOAD_DIR", this.Dir } });
            // WaitFor retries for up to a minute; the returned WSDL text is checked by
            // WsdlNamesTheOuterPort.
            this.Wsdl = StandIn.WaitFor(this.Url + "?WSDL");
        }

        public string Url { get { return "http://127.0.0.1:" + this.Port + "/Upload.asmx"; } }

        public void Dispose()
        {
            this.standin.Dispose();
            // Deleting after the process stops keeps it from writing into a removed directory.
            Directory.Delete(this.Dir, true);
        }
    }

    public class UploadTests : IClassFixture<UploadService>
    {
        readonly UploadService service;

        public UploadTests(UploadService service)
        {
            this.service = service;
        }

        /// <summary>
        /// Random is seeded with the length, so equal lengths give equal bytes; the first eight
        /// bytes are then overwritten with a fixed prefix. The "local-" prefix keeps the source
        /// apart from the uploaded copy in the same directory.
        /// </summary>
        string MakeFile(string name, int length)
        {
            var data = new byte[length];
            new Random(length).NextBytes(data);
            new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }.CopyTo(data, 0);
            string path = Path.Combine(this.service.Dir, "local-" + name);
            System.IO.File.WriteAllBytes(path, data);
            return path;
        }

        [Fact]
        public void ServiceCallsTheMethodAndReturnsItsAnswer()
        {
            string param = new M_CmdParam("upload", 2, "", "direct.bin", "True", "2026-12-14").to_urlparam();
            // The answer is the byte count written, a long: 5 here.
            object answer = CaldeliaService.Service(this.service.Url, "Upload", new object[] { new byte[] { 1, 2, 3, 4, 5 }, param });

            Assert.Equal(5L, answer);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, System.IO.File.ReadAllBytes(Path.Combine(this.service.Dir, "direct.bin")));
        }

        [Fact]
        public void ChunkedUploadArrivesWholeWithRisingProgress()
        {
            // With a 4096-byte chunk size, 10300 bytes go as 4096 + 4096 + 2108, three chunks;
            // progress must start at 33.4, never fall and end at 100.
            string local = MakeFile("picture.png", 10300);
            var tf = new TransFile(local, "picture.png", "2026-12-14", 4096);
            var progress = new List<float>();
            tf.OnJinduChanged += (sender, e) => progress.Add(e.jindu);

            object answer = tf.transferringSys("upload", this.service.Url, "Upload");

            Assert.Equal(10300L, answer);
            Assert.Equal(System.IO.File.ReadAllBytes(local), System.IO.File.ReadAllBytes(Path.Combine(this.service.Dir, "picture.png")));
            Assert.Equal(33.4f, progress[0]);
            // Equality with the sorted list means the values are non-decreasing.
            Assert.Equal(progress.OrderBy(p => p), progress);
            Assert.Equal(100f, progress.Last());
        }

        [Fact]
        public void WholeUploadSendsTheFileInOneCall()
        {
            string local = MakeFile("whole.png", 6000);
            var tf = new TransFile(local, "whole.png", "2026-12-14", 4096);

            object answer = tf.transferringSysAll("upload", this.service.Url, "Upload");

            Assert.Equal(6000L, answer);
            Assert.Equal(System.IO.File.ReadAllBytes(local), System.IO.File.ReadAllBytes(Path.Combine(this.service.Dir, "whole.png")));
        }

        [Fact]
        public void RefusedFileTypeThrows()
        {
            var tf = new TransFile(MakeFile("notes.txt", 100), "notes.txt", "2026-12-14");

            // Assert.Throws demands exactly Exception, not a subclass; the refused file must also
            // leave nothing saved.
            Assert.Throws<Exception>(() => tf.transferring(new MW_TranFile { cmd = "upload", url = this.service.Url, methodname = "Upload" }));
            Assert.False(System.IO.File.Exists(Path.Combine(this.service.Dir, "notes.txt")));
        }

        [Fact]
        public void WsdlNamesTheOuterPort()
        {
            // Both the SOAP 1.1 and SOAP 1.2 addresses must name OuterPort rather than the
            // listening port.
            Assert.Contains("soap:address location=\"http://127.0.0.1:" + this.service.OuterPort + "/Upload.asmx\"", this.service.Wsdl);
            Assert.Contains("soap12:address location=\"http://127.0.0.1:" + this.service.OuterPort + "/Upload.asmx\"", this.service.Wsdl);
        }
    }
}
