/*
 * Runs one download and reports its result. Download copies the component's settings onto a fresh
 * HttpDownloader, picks the packet-by-packet or the one-call path from PacketSize, and then raises
 * DownloadCompleted on the same thread before returning. DownloadCompleteEventArgs carries a
 * success flag and an aborted flag. frmDownload runs Download on a worker thread, so handlers run
 * on that thread and not on the UI thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LanraRel;
using LanraRel.UI;

namespace LanraRel.net
{
    public class VelvaZo : Component,IDisposable
    {
        public event EventHandler<DownloadCompleteEventArgs> DownloadCompleted;

        private System.ComponentModel.IContainer components;

        private string _url;
        public string Url
        {
            get { return _url; }
            set { _url = value; }
        }

        private frmDownload _frmDown;
        public frmDownload DisplayForm
        {
            get { return _frmDown; }
            set { _frmDown = value; }
        }

        private string _localName;
        public string LocalName
        {
            get { return _localName; }
            set { _localName = value; }
        }

        private string _fileName;
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        public string DescSize
        {
            get;
            set;
        }
        /// <summary>
        /// LastModified and Size have no setter, so they can only be assigned in a constructor; the
        /// constructor shown assigns neither, so they keep their default values.
        /// </summary>
        public DateTime LastModified
        {
            get;
        }
        public string Size
        {
            get;
        }
        public string CurrentPos
        {
            get;
            set;
        }

        public double _descSize;
        public double _curPos;
        public double _percent;
        /// <summary>
        /// Percent is read-only, so _percent can only be changed through the public field.
        /// </summary>
        public double Percent
        {
            get { return _percent; }
        }

        private int _packetSize;
        public int PacketSize
        {
            get { return _packetSize; }
            set { _packetSize = value; }
        }

        private LineType _downloadType;
        public LineType DownloadType
        {
            get { return _downloadType; }
            set { _downloadType = value; }
        }

        public VelvaZo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fetches Url to LocalName, packet by packet when PacketSize is above 0 and in one call
        /// otherwise, and raises DownloadCompleted with the result before it returns.
        /// </summary>
        public void Download()
        {
            // A new helper is made for each call, so nothing carries over from an earlier
            // download.
            HttpDownloader helper = new HttpDownloader();
            helper.Url = _url;
            helper.LocalName = _localName;
            helper.PacketSize = _packetSize;
            // Setting DownLoadParent gives the helper a way back to this component and its
            // properties, such as DisplayForm.
            helper.DownLoadParent = this;
            // For example, a PacketSize of 8192 takes the Download path, while 0 or a negative
            // value takes DownloadAtOnce.
            DownloadCompleteEventArgs result = _packetSize > 0 ? helper.Download() : helper.DownloadAtOnce();
            // With no subscribers the result is dropped; with subscribers, the handlers run before
            // this method returns.
            if (DownloadCompleted != null)
            {
                DownloadCompleted(this, result);
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }

    public partial class DownloadCompleteEventArgs : EventArgs
    {
        private bool _isSuccessful;
        private bool _isAborted;

        /// <summary>
        /// IsAborted stays false unless the two-argument constructor or the setter changes it.
        /// </summary>
        public DownloadCompleteEventArgs(bool isSuccessful)
        {
            _isSuccessful = isSuccessful;
        }

        public DownloadCompleteEventArgs(bool isSuccessful, bool isAborted)
        {
            _isSuccessful = isSuccessful;
            _isAborted = isAborted;
        }

        /// <summary>
        /// A result built with no arguments means the download succeeded and was not aborted.
        /// </summary>
        public DownloadCompleteEventArgs()
            : this(true, false)
        { }

        public bool IsAborted
        {
            get { return _isAborted; }
            set { _isAborted = value; }
        }

        public bool IsSuccessful
        {
            get { return _isSuccessful; }
            set { _isSuccessful = value; }
        }
    }
}
