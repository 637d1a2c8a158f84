using System.IO;
using System.Net;

namespace LanraRel.net
{
    // http:// and ftp:// Urls alike, through WebRequest
    partial class HttpDownloader
    {
        /// <summary>
        /// Writes the response to LocalName PacketSize bytes at a time, reporting to DownLoadParent
        /// and its DisplayForm after each packet; ends aborted once that form is no longer visible.
        /// </summary>
        public override DownloadCompleteEventArgs Download()
        {
            VelvaZo parent = DownLoadParent;
            try
            {
                using (WebResponse response = WebRequest.Create(Url).GetResponse())
                using (Stream input = response.GetResponseStream())
                using (FileStream output = File.Create(LocalName))
                {
                    long length = response.ContentLength;
                    parent._descSize = length;
                    parent.DescSize = length.ToString();
                    byte[] packet = new byte[PacketSize];
                    int read;
                    while ((read = input.Read(packet, 0, packet.Length)) > 0)
                    {
                        output.Write(packet, 0, read);
                        parent._curPos = output.Position;
                        parent._percent = length > 0 ? output.Position * 100.0 / length : 0;
                        parent.CurrentPos = output.Position.ToString();
                        frmDownload form = parent.DisplayForm;
                        if (form != null)
                        {
                            form.TotalSize = parent.DescSize;
                            form.DownloadSized = parent.CurrentPos;
                            form.Percent = parent._percent;
                            if (!form.Visible)
                            {
                                return new DownloadCompleteEventArgs(false, true);
                            }
                        }
                    }
                }
                return new DownloadCompleteEventArgs();
            }
            catch (WebException)
            {
                return new DownloadCompleteEventArgs(false);
            }
        }

        /// <summary>
        /// Fetches the whole file to LocalName in one call, without packets.
        /// </summary>
        public override DownloadCompleteEventArgs DownloadAtOnce()
        {
            try
            {
                new WebClient().DownloadFile(Url, LocalName);
                return new DownloadCompleteEventArgs();
            }
            catch (WebException)
            {
                return new DownloadCompleteEventArgs(false);
            }
        }
    }
}
