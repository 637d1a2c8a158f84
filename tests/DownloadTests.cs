/*
 * Runs the download code against a local HttpListener that serves one block of random bytes, so
 * each arrived file can be compared byte for byte with it. Fetch drives a VelvaZo directly, while
 * Window builds a frmDownload over two names and the tests run it through ShowDialog. All tests
 * write into the one folder the class creates at load.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using LanraRel.net;
using Xunit;

namespace LanraRel.Tests
{
    /// <summary>
    /// All in one class, so that Windows Forms under Mono runs them one at a time.
    /// </summary>
    public class DownloadTests
    {
        private const string Url = "http://127.0.0.1:8189/";
        private static readonly byte[] _data = new byte[50000];
        private static readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// A fresh Guid names the folder, so files from an earlier run cannot satisfy the byte
        /// checks.
        /// </summary>
        private static readonly string _folder = Directory.CreateDirectory(Guid.NewGuid().ToString()).FullName;

        /// <summary>
        /// Serves _data under any name but missing.bin, which gets a 404.
        /// </summary>
        static DownloadTests()
        {
            new Random().NextBytes(_data);
            // HttpListener accepts a prefix only if it ends in a slash.
            _listener.Prefixes.Add(Url);
            _listener.Start();
            new Thread(() =>
            {
                // The loop never ends; the thread is a background one, so it does not keep the
                // test process alive.
                while (true)
                {
                    HttpListenerContext context = _listener.GetContext();
                    if (context.Request.Url.AbsolutePath == "/missing.bin")
                    {
                        context.Response.StatusCode = 404;
                    }
                    else
                    {
                        // Setting the length gives the client a ContentLength, so a full
                        // 50000-byte transfer works out to 50000 * 100.0 / 50000 = 100 percent.
                        context.Response.ContentLength64 = _data.Length;
                        context.Response.OutputStream.Write(_data, 0, _data.Length);
                    }
                    // Closing sends the response, the 404 included, which has no body.
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }

        private DownloadCompleteEventArgs Fetch(VelvaZo velvaZo, string name, int packetSize)
        {
            velvaZo.Url = Url + name;
            velvaZo.LocalName = Path.Combine(_folder, name);
            velvaZo.PacketSize = packetSize;
            DownloadCompleteEventArgs result = null;
            // Result stays null unless DownloadCompleted is raised before Download returns.
            velvaZo.DownloadCompleted += (sender, e) => result = e;
            velvaZo.Download();
            return result;
        }

        private byte[] Arrived(string name)
        {
            return File.ReadAllBytes(Path.Combine(_folder, name));
        }

        [Fact]
        public void VelvaZoDownloadsFile()
        {
            VelvaZo velvaZo = new VelvaZo();
            DownloadCompleteEventArgs result = Fetch(velvaZo, "data.bin", 4096);
            Assert.True(result.IsSuccessful);
            Assert.Equal(100, velvaZo.Percent);
            Assert.Equal(_data, Arrived("data.bin"));
        }

        [Fact]
        public void VelvaZoBranches()
        {
            // a missing file fails, in packets and in one call
            Assert.False(Fetch(new VelvaZo(), "missing.bin", 4096).IsSuccessful);
            Assert.False(Fetch(new VelvaZo(), "missing.bin", 0).IsSuccessful);
            // PacketSize 0 still fetches the file
            Assert.True(Fetch(new VelvaZo(), "whole.bin", 0).IsSuccessful);
            Assert.Equal(_data, Arrived("whole.bin"));
            // a DisplayForm that is not shown ends the download aborted
            VelvaZo velvaZo = new VelvaZo();
            // This form is never shown, so its Visible stays false.
            velvaZo.DisplayForm = new frmDownload();
            DownloadCompleteEventArgs result = Fetch(velvaZo, "data.bin", 4096);
            Assert.False(result.IsSuccessful);
            Assert.True(result.IsAborted);
        }

        private frmDownload Window(string first, string second)
        {
            frmDownload form = new frmDownload();
            form.LocalName = _folder;
            // SortedList orders its keys, so "missing.bin" comes before "next.bin" whatever order
            // they are added in.
            form.URL = new SortedList();
            form.URL.Add(first, Url + first);
            form.URL.Add(second, Url + second);
            return form;
        }

        [Fact]
        public void WindowFetchesEveryFile()
        {
            frmDownload form = Window("data.bin", "more.bin");
            Assert.Equal(DialogResult.OK, form.ShowDialog());
            Assert.True(form.IsSuccessful);
            Assert.Equal(_data, Arrived("data.bin"));
            Assert.Equal(_data, Arrived("more.bin"));
        }

        [Fact]
        public void WindowStopsAtMissingFile()
        {
            frmDownload form = Window("missing.bin", "next.bin");
            Assert.Equal(DialogResult.Cancel, form.ShowDialog());
            Assert.False(form.IsSuccessful);
            // Because missing.bin sorts first and fails, next.bin must never be written.
            Assert.False(File.Exists(Path.Combine(_folder, "next.bin")));
        }
    }
}
