using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using LanraRel;
using LanraRel.UI;

namespace LanraRel.net
{
    /// <summary>
    /// Window that lists each file being fetched with its size and percent done.
    /// </summary>
    public class frmDownload : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.Panel panel;
        private StatusList statusList;

        /// <summary>
        /// _index and _isRunning are private and are changed only from inside the form.
        /// </summary>
        private int _index;
        private bool _isRunning;

        bool _isSuccessful;
        /// <summary>
        /// Read-only to callers; only the form itself records whether the run succeeded.
        /// </summary>
        public bool IsSuccessful
        {
            get { return _isSuccessful; }
        }

        ////下载多个文件的集合
        private System.Collections.SortedList _urlList;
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

        /// <summary>
        /// Sizes are kept as display strings, not numbers, so callers cannot do arithmetic on them
        /// directly.
        /// </summary>
        private string _totalSize;
        public string TotalSize
        {
            get { return _totalSize; }
            set { _totalSize = value; }
        }

        private string _downSizeed;
        public string DownloadSized
        {
            get { return _downSizeed; }
            set { _downSizeed = value; }
        }

        /// <summary>
        /// The list entry for the file being fetched right now; it changes as each file starts.
        /// </summary>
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

        /// <summary>
        /// Result handed back to callers once the run finishes.
        /// </summary>
        DownloadCompleteEventArgs _result;

        private void frmDownload_Paint(object sender, PaintEventArgs e)
        {
        }
    }
}
