/*
 * Plays an array of poster images as a fading slideshow, painted into the control's background
 * image and driven by a WinForms timer. On each tick, after any delay ticks have been used up, it
 * draws the current poster under a white overlay whose alpha drops by 15, so the poster comes out
 * of white. When the alpha reaches the bottom, the index advances and the timer switches to the
 * Wait interval as a pause. After the last poster's pause, the control hides itself and stops the
 * timer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Xadvertisement
{
    public partial class Banner1 : UserControl
    {      
        private Image[] posters;
        private int interval=40;
        private Font titleFont = new Font("Tahoma",9,FontStyle.Regular);
        private int currentIndex;
        private String title="Advertisement";
        private int delay;//ticks to wait before the next fade step
        /// <summary>
        /// Pause length between posters. The tick handler knows it is in a pause only because the
        /// timer interval equals this value.
        /// </summary>
        private int wait;
        private bool isHidden=false;
        private bool isbusy=false;
        /// <summary>
        /// Opacity of the white overlay; at 255 the poster is fully covered.
        /// </summary>
        private byte currentAlpha;

        public Banner1()
        {
            InitializeComponent();
            timer1.Interval=interval;
            delay=0;
            currentAlpha=255;
            currentIndex=0;
            wait=100;
        }

        public Image[] Posters
        {
            get
            {
                return posters;
            }
            set
            {
                posters = value;
                currentIndex=0;
            }
        }

        public int Delay
        {
            get
            {
                return delay;
            }
            set
            {
                delay = value;
            }
        }

        public int Speed
        {
            get
            {
                return interval;
            }
            set
            {
                interval = value;
                // During a pause the new speed is held back, and the tick handler applies it when
                // the pause ends.
                if(timer1.Interval!=wait)
                timer1.Interval=interval;
            }
        }

        public bool Start
        {
            get
            {
                return timer1.Enabled;
            }

            set
            {
                // Disabling always works, but enabling is ignored while the control is hidden.
                if(!value || !isHidden)
                timer1.Enabled = value;
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
		{
            // Drops a tick that arrives while the previous one is still running.
            if(isbusy)return;

            isbusy = true;
            if(timer1.Interval==wait)
            {
                timer1.Interval=interval;
                if(currentIndex==posters.Length)
                {
                    // The last poster's pause has ended, so the slideshow hides the control and
                    // stops the timer.
                    HideMe=true;
                    isbusy = false;
                    return;
                }
            }
            // Delay only counts down and is never reset here, so it holds back the fading once.
            if(delay>0)
            {
                delay--;
                isbusy = false;
                return;
            }
            if(posters!=null && posters.Length!=0)
            {
                // The byte wraps: the first poster fades 255→240…→0 in 17 ticks, and the next
                // starts at 0-15 = 241, reaching 1 after 16 more ticks.
                currentAlpha -=15;
                Bitmap bmp=new Bitmap(Width, Height);
                Graphics g=Graphics.FromImage(bmp);
                g.DrawImage(posters[currentIndex],0,0,Width,Height);
                if(currentAlpha>100)
                g.DrawString(title,titleFont,Brushes.Black,0,0);
                SolidBrush overlay=new SolidBrush(Color.FromArgb(currentAlpha,255,255,255));
                g.FillRectangle(overlay,0,0,Width,Height);
                overlay.Dispose();
                g.Dispose();
                // The old frame is disposed only after the new bitmap is assigned, so the control
                // never shows a disposed image.
                Image previous=BackgroundImage;
                BackgroundImage = bmp;
                if(previous!=null)
                previous.Dispose();
                
                // Catches the last fade step for either end value (0 or 1) and holds the poster
                // fully shown during the pause.
                if(currentAlpha>=0 && currentAlpha<=14)
                {
                    currentAlpha = 0;
                    currentIndex++;
                    // Starts the pause; the next tick restores the Speed interval.
                    timer1.Interval =wait;
                }
            }
            isbusy = false;
		}

        public int Wait
        {
            get
            {
                return wait;
            }
            set
            {
                wait = value;
            }
        }

        public bool HideMe
        {
            get 
            { 
                return isHidden;
            }
            set
            {
                isHidden = value;
                // Hiding stops the timer, and showing turns it back on only when Start reports
                // true.
                if(isHidden)
                {
                    Hide();
                    timer1.Enabled=false;
                }
                else
                {
                    Show();
                    if(Start)
                    timer1.Enabled=true;
                }
            }
        }

        private void Banner1_Load(object sender, EventArgs e)
        {

        }
    }
}
