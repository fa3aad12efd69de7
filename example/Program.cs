/*
 * Shows a Banner1 in a plain form that cycles through the image files named on the command line,
 * using a 2000 Wait, with Start turned on only after Posters is assigned.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xadvertisement;

namespace Example
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Form form = new Form();
            Banner1 banner = new Banner1();
            Image[] posters = new Image[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                // Image.FromFile throws on a missing or unreadable path, which ends the program
                // before the form opens.
                posters[i] = Image.FromFile(args[i]);
            }
            banner.Posters = posters;
            banner.Wait = 2000;
            banner.Start = true;
            form.Controls.Add(banner);
            Application.Run(form);
        }
    }
}
