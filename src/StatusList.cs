using System.Windows.Forms;

namespace LanraRel.UI
{
    /// <summary>
    /// The list the download window shows: one row a file, with its size and percent done.
    /// </summary>
    public class StatusList : ListView
    {
        public StatusList()
        {
            this.View = View.Details;
            this.Columns.Add("File", 200);
            this.Columns.Add("Size", 160);
            this.Columns.Add("Percent", 80);
        }

        /// <summary>
        /// Adds a row for the file and hands it back.
        /// </summary>
        public StatusItem Add(string fileName)
        {
            StatusItem item = new StatusItem(fileName);
            this.Items.Add(item);
            return item;
        }
    }

    /// <summary>
    /// One row of StatusList: a file's name, its size and its percent done.
    /// </summary>
    public class StatusItem : ListViewItem
    {
        public StatusItem(string fileName)
            : base(new string[] { fileName, "", "0%" })
        {
        }

        /// <summary>
        /// Shows the file's size text and its percent done.
        /// </summary>
        public void SetProgress(string size, double percent)
        {
            this.SubItems[1].Text = size;
            this.SubItems[2].Text = percent.ToString("0") + "%";
        }
    }
}
