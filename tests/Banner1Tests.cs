/*
 * Runs Banner1 inside a shown form and checks its slideshow by copying every background image it
 * sets, then reading pixels from the copies. Each test assigns solid-colour posters, turns on
 * Start, and pumps the message loop through Pump until the expected frames or state appear or a
 * timeout passes. The constructor adds the handler that fills the shared frames list, so frame
 * indexes count from the first background the banner sets in that test. Speed and Wait are kept
 * short so that a full fade finishes well inside the 20-second pump limit.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Xadvertisement.Tests
{
    public class Banner1Tests : IDisposable
    {
        private readonly Form form = new Form();
        private readonly Banner1 banner = new Banner1();
        private readonly List<Bitmap> frames = new List<Bitmap>();

        public Banner1Tests()
        {
            banner.Size = new Size(120, 40);
            banner.Speed = 10;
            banner.Wait = 30;
            // Copies each background because the banner is expected to dispose the backgrounds it
            // replaces, as the check on first shows, and the copy stays readable afterwards.
            banner.BackgroundImageChanged += (s, e) => frames.Add(new Bitmap(banner.BackgroundImage));
            form.Controls.Add(banner);
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
        }

        [Fact]
        public void SlideshowFadesInEachPosterInTurn()
        {
            Image first = null;
            banner.BackgroundImageChanged += (s, e) => first = first ?? banner.BackgroundImage;
            banner.Posters = Posters(Color.Red, Color.Blue);
            banner.Start = true;
            Assert.True(Pump(() => frames.Count >= 34));
            // Reading Width from a disposed System.Drawing image throws ArgumentException, so this
            // expects the first background object to have been disposed by now.
            Assert.Throws<ArgumentException>(() => first.Width);
            for (int i = 0; i < 34; i++)
            {
                // Frames 0 to 16 should show the red poster and frames 17 to 33 the blue one,
                // which gives 17 frames per poster.
                Assert.Equal(i < 17, Middle(frames[i]).R > Middle(frames[i]).B);
                if (i % 17 == 0)
                {
                    // The first frame of each poster should be nearly all white with a caption at
                    // the top left, and each later frame should lay less white over the poster.
                    Assert.True(White(frames[i]) > 230 && Caption(frames[i]));
                }
                else
                {
                    Assert.True(White(frames[i]) < White(frames[i - 1]));
                }
            }
            // By its seventeenth frame each poster should show with almost no white and no
            // caption.
            Assert.True(White(frames[16]) < 5 && White(frames[33]) < 5);
            Assert.False(Caption(frames[16]) || Caption(frames[33]));
        }

        [Fact]
        public void NoFrameBeforeDelayHasCountedDown()
        {
            banner.Posters = Posters(Color.Red);
            banner.Delay = 5;
            banner.Start = true;
            Assert.True(Pump(() => frames.Count > 0));
            // Expects Delay to have counted down from 5 to 0 before the first frame is set.
            Assert.Equal(0, banner.Delay);
        }

        [Fact]
        public void HidesAfterTheLastPostersPause()
        {
            banner.Posters = Posters(Color.Red);
            banner.Start = true;
            // With a single poster, the banner should set HideMe itself after that poster's 17
            // frames and pause, then hide and stop.
            Assert.True(Pump(() => banner.HideMe));
            Assert.Equal(17, frames.Count);
            Assert.False(banner.Visible || banner.Start);
        }

        [Fact]
        public void HideMeStopsAndStartGoesOnWhereItStopped()
        {
            // With no posters, Start produces no frames for 300 ms but leaves the banner started
            // and visible, and assigning posters later starts frames without another Start.
            banner.Start = true;
            Pump(() => false, 300);
            Assert.Empty(frames);
            Assert.True(banner.Start && banner.Visible);
            banner.Posters = Posters(Color.Red, Color.Blue);
            Assert.True(Pump(() => frames.Count >= 3));
            banner.HideMe = true;
            // While HideMe is true, setting Start leaves it false and the banner hidden.
            banner.Start = true;
            Assert.False(banner.Visible || banner.Start);
            int count = frames.Count;
            banner.HideMe = false;
            banner.Start = true;
            Assert.True(banner.Visible);
            Assert.True(Pump(() => frames.Count > count));
            // The first frame after resuming carries less white than the last one before the stop
            // and still shows red, so the fade continues instead of restarting.
            Assert.True(White(frames[count]) < White(frames[count - 1]));
            Assert.True(Middle(frames[count]).R > Middle(frames[count]).B);
            banner.Start = false;
            count = frames.Count;
            Pump(() => false, 300);
            Assert.Equal(count, frames.Count);
        }

        [Fact]
        public void NewPostersStartFromTheFirst()
        {
            banner.Posters = Posters(Color.Red, Color.Blue);
            banner.Start = true;
            Assert.True(Pump(() => frames.Count > 20));
            banner.Posters = Posters(Color.Lime, Color.Blue);
            int count = frames.Count;
            Assert.True(Pump(() => frames.Count > count));
            // The first frame after the swap is mostly lime, so new posters start again from the
            // first one rather than from index 1.
            Assert.True(Middle(frames[count]).G > Middle(frames[count]).B);
        }

        [Fact]
        public void SpeedAppliesToTheNextStepButNotToAPause()
        {
            banner.Posters = Posters(Color.Red);
            banner.Wait = 60000;
            banner.Speed = 50000;
            banner.Start = true;
            // At Speed 50000 no frame appears within a second, and lowering Speed to 10 then lets
            // all 17 frames come, so the new value applies to the pending step.
            Pump(() => false, 1000);
            Assert.Empty(frames);
            banner.Speed = 10;
            Assert.True(Pump(() => frames.Count == 17));
            banner.Speed = 20;
            // Changing Speed during the 60-second Wait pause neither shortens the pause nor hides
            // the banner.
            Pump(() => false, 300);
            Assert.Equal(17, frames.Count);
            Assert.True(banner.Visible);
        }

        private static Image[] Posters(params Color[] colors)
        {
            Image[] posters = new Image[colors.Length];
            for (int i = 0; i < colors.Length; i++)
            {
                Bitmap poster = new Bitmap(120, 40);
                using (Graphics g = Graphics.FromImage(poster))
                {
                    g.Clear(colors[i]);
                }
                posters[i] = poster;
            }
            return posters;
        }

        private static Color Middle(Bitmap frame)
        {
            // Samples pixel (110, 35) near the lower right of the 120 by 40 frame, outside the
            // top-left area that Caption scans.
            return frame.GetPixel(110, 35);
        }

        // The white still laid over the poster.
        private static int White(Bitmap frame)
        {
            Color c = Middle(frame);
            // Takes the lowest channel: a pink (255, 200, 200) gives 200, and pure red gives 0.
            return Math.Min(c.R, Math.Min(c.G, c.B));
        }

        // Whether the top-left corner holds anything darker than the rest of the frame.
        private static bool Caption(Bitmap frame)
        {
            Color m = Middle(frame);
            for (int x = 0; x < 80; x++)
            {
                for (int y = 0; y < 15; y++)
                {
                    Color c = frame.GetPixel(x, y);
                    if (c.R + c.G + c.B < m.R + m.G + m.B - 10)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Calls DoEvents between checks so queued window messages get handled on this thread, and
        /// polls about every millisecond until the condition holds or ms elapses. It returns the
        /// condition's final value, and Pump(() =&gt; false, n) simply lets n milliseconds run.
        /// </summary>
        private static bool Pump(Func<bool> until, int ms = 20000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!until() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(1);
            }
            return until();
        }
    }
}
