/*
 * Downloads every entry in URL one after another into the LocalName folder and shows one status
 * row per file. A 100 ms timer drives the whole process. Each tick refreshes the current row from
 * DownloadSized, TotalSize and Percent. When no download is running, the tick starts the next file
 * on a new thread through VelvaZo. The completion handler stores the result and clears _isRunning,
 * which lets the next tick move on. A failure ends the sequence, and the form closes with
 * DialogResult OK or Cancel. URL and LocalName must be set before the form loads.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using LanraRel;
using LanraRel.UI;

namespace LanraRel.net
{
    public class frmDownload : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.Panel panel;
        private StatusList statusList;

        /// <summary>
        /// _index is the position in _urlList of the next file to start.
        /// </summary>
        private int _index;
        /// <summary>
        /// _isRunning is true from the moment a download thread starts until its completion handler
        /// runs.
        /// </summary>
        private bool _isRunning;

        bool _isSuccessful;
        public bool IsSuccessful
        {
            get { return _isSuccessful; }
        }

        ////下载多个文件的集合
        private System.Collections.SortedList _urlList;
        /// <summary>
        /// Keys are file names and values are URLs; because SortedList orders by key, files
        /// download in key order.
        /// </summary>
        public System.Collections.SortedList URL
        {
            get { return _urlList; }
            set { _urlList = value; }
        }

        private string _localName;
        public string LocalName
        {
            get { return _localName; }
            set { _localName = value; }
        }

        private string _totalSize;
        public string TotalSize
        {
            get { return _totalSize; }
            set { _totalSize = value; }
        }

        private string _downloadSized;
        public string DownloadSized
        {
            get { return _downloadSized; }
            set { _downloadSized = value; }
        }

        private StatusItem _curr;
        public StatusItem CurrentItem
        {
            get { return _curr; }
            set { _curr = value; }
        }

        private string _fileName;
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        private double _percent;
        public double Percent
        {
            get { return _percent; }
            set { _percent = value; }
        }

        DownloadCompleteEventArgs _result;

        public frmDownload()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.panel = new System.Windows.Forms.Panel();
            this.statusList = new StatusList();
            this.timer.Interval = 100;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            this.panel.Controls.Add(this.statusList);
            this.panel.Dock = DockStyle.Fill;
            this.statusList.Dock = DockStyle.Fill;
            this.ClientSize = new System.Drawing.Size(460, 160);
            this.Controls.Add(this.panel);
            this.Text = "Download";
            this.Load += new System.EventHandler(this.frmDownload_Load);
            this.FormClosed += new FormClosedEventHandler(this.frmDownload_FormClosed);
            this.Paint += new PaintEventHandler(this.frmDownload_Paint);
        }

        private void frmDownload_Load(object sender, System.EventArgs e)
        {
            timer.Start();
        }

        /// <summary>
        /// Refreshes the current row; once its file has ended, starts the next one or, when all
        /// are done or one failed, records the result and closes.
        /// </summary>
        private void timer_Tick(object sender, System.EventArgs e)
        {
            if (_curr != null)
            {
                _curr.SetProgress(_downloadSized + " / " + _totalSize, _percent);
            }
            if (_isRunning)
            {
                return;
            }
            // For example, with two entries that both succeed, the first tick starts index 0, a
            // later tick starts index 1, and the tick after that finds _index at 2 and closes with
            // OK. If the first result is unsuccessful, this test fails and the form closes with
            // Cancel. An empty list leaves _result null, which also gives Cancel.
            if ((_result == null || _result.IsSuccessful) && _index < _urlList.Count)
            {
                _fileName = (string)_urlList.GetKey(_index);
                _curr = statusList.Add(_fileName);
                // These values are reset so the new row does not show the previous file's numbers.
                _downloadSized = _totalSize = "0";
                _percent = 0;
                VelvaZo velvaZo = new VelvaZo();
                velvaZo.Url = (string)_urlList.GetByIndex(_index);
                velvaZo.LocalName = System.IO.Path.Combine(_localName, _fileName);
                velvaZo.FileName = _fileName;
                // A size above 0 makes VelvaZo take the packet-by-packet path.
                velvaZo.PacketSize = 8192;
                velvaZo.DisplayForm = this;
                velvaZo.DownloadCompleted += velvaZo_DownloadCompleted;
                // _index is advanced and _isRunning is set before the thread starts, so later
                // ticks neither restart this entry nor start another one.
                _index++;
                _isRunning = true;
                // The download runs off the UI thread, so the form stays responsive and the row is
                // updated only by the timer.
                new Thread(velvaZo.Download).Start();
                return;
            }
            _isSuccessful = _result != null && _result.IsSuccessful;
            this.DialogResult = _isSuccessful ? DialogResult.OK : DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Once the window is closed, no further file starts.
        /// </summary>
        private void frmDownload_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stopping the timer here ends the ticks, so no further file is started after the
            // window closes.
            timer.Stop();
        }

        private void velvaZo_DownloadCompleted(object sender, DownloadCompleteEventArgs e)
        {
            // This runs on the download thread. _result is assigned before _isRunning is cleared,
            // so a tick that sees _isRunning as false will use the new result.
            _result = e;
            _isRunning = false;
        }

        private void frmDownload_Paint(object sender, PaintEventArgs e)
        {
        }
    }
}
