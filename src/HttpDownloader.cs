/*
 * Holds the settings one download runs with: the source URL, the local target path, the packet
 * size and the owning VelvaZo. It also declares two entry points that each return a completion
 * result. VelvaZo fills these properties on a new HttpDownloader and then calls one of the two
 * entry points.
 */
using LanraRel;

namespace LanraRel.net
{
    abstract class DownloadHelper
    {
        public string Url
        {
            get { return _url; }
            set { _url = value; }
        }
        private string _url;

        /// <summary>
        /// Back-reference to the owning VelvaZo component.
        /// </summary>
        public VelvaZo DownLoadParent
        {
            get { return _downLoadParent; }
            set { _downLoadParent = value; }
        }
        private VelvaZo _downLoadParent;

        public string LocalName
        {
            get { return _localName; }
            set { _localName = value; }
        }
        private string _localName;

        public int PacketSize
        {
            get { return _packetsize; }
            set { _packetsize = value; }
        }
        private int _packetsize;

        /// <summary>
        /// VelvaZo calls this when PacketSize is above 0 and calls DownloadAtOnce otherwise.
        /// </summary>
        public abstract DownloadCompleteEventArgs Download();
        public abstract DownloadCompleteEventArgs DownloadAtOnce();
    }

    //http下载方法集合
    partial class HttpDownloader : DownloadHelper
    {
        public HttpDownloader()
        { 
        }
    }
}
