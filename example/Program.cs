using System;
using System.Collections;
using LanraRel.net;

namespace LanraRel.Example
{
    /// <summary>
    /// Example.exe FOLDER URL...: shows frmDownload for the URLs and prints its result.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            frmDownload form = new frmDownload();
            form.LocalName = args[0];
            form.URL = new SortedList();
            for (int i = 1; i < args.Length; i++)
            {
                form.URL.Add(args[i].Substring(args[i].LastIndexOf('/') + 1), args[i]);
            }
            Console.WriteLine(form.ShowDialog() + " " + form.IsSuccessful);
        }
    }
}
