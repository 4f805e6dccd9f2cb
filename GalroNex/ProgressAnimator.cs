/*
 * Draws an animated busy indicator as a row of bordered Label boxes inside a panel. On Load the
 * row is sized to fit the panel, and each tick of a timer toggles box visibility according to the
 * chosen animation mode. The timer raises its ticks on the control's own thread. Panel resizes
 * stop the animation and restart a debounce timer, and the row is extended or trimmed once
 * resizing settles. StartAnimation, PauseAnimation, StopAnimation and ClearIndicators share the
 * running index and visibility flag with the tick handler, so each one resets or keeps that state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Resources;

namespace GalroNex
{
    public class ProgressAnimator : UserControl
    {
        private Panel panelProgress;

        private IContainer components;

        private Color indicatorBackgroundColor = SystemColors.Control;

        private Color indicatorBoxFillColor = Color.Black;
        /// <summary>
        /// The setter acts only on a real change, so assigning the current mode does not disturb a
        /// running animation. A change restarts at box 0 with the visible phase.
        /// </summary>
        public PROGRESS_ANIMATION_CONTROL_MODES AnimationMode {
            get {
                return animationMode;
            }

            set {
                if (animationMode != value)
                {
                    currentBoxIndex = 0;
                    animationMode = value;
                    bMakeBoxesVisible = true;
                }
            }
        }
        public Color IndicatorBoxFillColor {
            get {
                return indicatorBoxFillColor;
            }

            // Boxes that already exist are recoloured at once. Boxes added later take the colour
            // from createIndicatorBox.
            set {
                indicatorBoxFillColor = value;

                foreach (Control ctrlIndicator in panelProgress.Controls)
                {
                    ctrlIndicator.BackColor = indicatorBoxFillColor;
                }
            }
        }
        public int IndicatorBoxWidth
        {
            get {
                return indicatorBoxWidth;
            }

            // Only the stored value changes. Existing boxes keep their size until the layout is
            // rebuilt.
            set {
                indicatorBoxWidth = value;
            }
        }
        public int IndicatorBoxHeight
        {
            get {
                return indicatorBoxHeight;
            }

            set {
                indicatorBoxHeight = value;
            }
        }
        public int IndicatorBoxSpacerWidth
        {
            get {
                return indicatorBoxSpacerWidth;
            }

            set {
                indicatorBoxSpacerWidth = value;
            }
        }
        public double TickInterval
        {
            get {
                return timerAnimation.Interval;
            }

            // The value is in milliseconds and is passed straight to the animation timer.
            set {
                timerAnimation.Interval = value;
            }
        }

        private int indicatorBoxWidth = 26;

        private int indicatorBoxHeight = 26;

        private int indicatorBoxSpacerWidth = 2;

        /// <summary>
        /// This is the left margin before the first box. editIndicatorLayout reuses it as the
        /// right-hand limit when boxes are added or removed.
        /// </summary>
        private int startEndSpacerWidth;

        private int iVerticalCenteredY;

        /// <summary>
        /// This is the panel size recorded at the last layout. The resize debounce compares it with
        /// the current size to decide whether to add or remove boxes.
        /// </summary>
        private Size lastSize = new Size(); 

        /// <summary>
        /// This is the next box the FILL_AND_REMOVE and SCAN modes act on. It indexes
        /// panelProgress.Controls directly, because the panel holds only indicator boxes.
        /// </summary>
        private int currentBoxIndex;

        private int totalBoxesCount;

        private bool bScanForward = true;

        private bool bAnimationRunning;

        /// <summary>
        /// This is the visibility applied on the next pass. It flips after each full pass, so the
        /// modes alternate between showing and hiding.
        /// </summary>
        private bool bMakeBoxesVisible = true;

        private System.Timers.Timer timerAnimation = new System.Timers.Timer();

        private Timer timerResizeDebounce;

        private PROGRESS_ANIMATION_CONTROL_MODES animationMode;

        public ProgressAnimator()
        {
            InitializeComponent();

            timerAnimation.Enabled = false;
        }

        /// <summary>
        /// StopAnimation runs first so the boxes are hidden before the timers are torn down. Both
        /// timers are unsubscribed and nulled, and the null checks in StartAnimation and
        /// StopAnimation rely on that.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            StopAnimation();

            if(timerAnimation != null) {
                timerAnimation.Elapsed -= timerAnimation_Elapsed;
                timerAnimation.Stop();
                timerAnimation.Dispose();
                timerAnimation = null;
            }

            if(timerResizeDebounce != null) {
                timerResizeDebounce.Tick -= timerResizeDebounce_Tick;
                timerResizeDebounce.Stop();
                timerResizeDebounce.Dispose();
                timerResizeDebounce = null;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void ProgressAnimator_Load(object sender, EventArgs e)
        {
            createIndicatorBoxLayout();

            panelProgress.Resize += panelProgress_Resize; // subscribe to this event AFTER initial indicator box creation
        }

        /// <summary>
        /// Rebuilds every box from scratch, all hidden. It centres the row horizontally by
        /// splitting the spare width, and centres it vertically. For example, a 100 px client width
        /// with 26 px boxes and 2 px spacers fits 3 boxes. Their total width is 3*28-2 = 82 px,
        /// which leaves 18 px, so the first box starts at x = 9. A 40 px height gives y = 20-13 =
        /// 7.
        /// </summary>
        private void createIndicatorBoxLayout()
        {
            // get number of Label objects that fit within the panel
            panelProgress.SuspendLayout();

            panelProgress.Controls.Clear();

            totalBoxesCount = getBoxCount();
            currentBoxIndex = 0;
            lastSize = panelProgress.Size;

            // determine initial left and right control starting locations within the panel
            int iTotalBoxesWidthPixels = totalBoxesCount * (indicatorBoxWidth + indicatorBoxSpacerWidth) - indicatorBoxSpacerWidth;
            int iLeftoverPixels = (panelProgress.ClientRectangle.Width - iTotalBoxesWidthPixels);

            startEndSpacerWidth = iLeftoverPixels / 2;

            iVerticalCenteredY = (panelProgress.ClientRectangle.Height / 2) - (indicatorBoxHeight / 2);

            int iControlLeftAt = 0; // beginning x

            // create the controls that fit in the panel extents
            for (int iItemCreateCount = 0; iItemCreateCount < totalBoxesCount; iItemCreateCount++)
            {
                if (iItemCreateCount > 0)
                {
                    iControlLeftAt += indicatorBoxWidth + indicatorBoxSpacerWidth;
                }
                else
                {
                    iControlLeftAt = startEndSpacerWidth;
                }

                createIndicatorBox(iControlLeftAt, iVerticalCenteredY, false);
            }

            panelProgress.ResumeLayout();
        }

        private Label createIndicatorBox(int x, int y, bool bVisible)
        {
            Label newIndicator = new Label();

            newIndicator.BackColor = indicatorBoxFillColor;
            newIndicator.BorderStyle = BorderStyle.FixedSingle;
            newIndicator.Location = new Point(x, y);
            newIndicator.Size = new Size(indicatorBoxWidth, indicatorBoxHeight);
            newIndicator.Visible = bVisible;

            panelProgress.Controls.Add(newIndicator);

            return newIndicator;
        }

        /// <summary>
        /// Counts box-plus-spacer slots, then adds one more box if the remainder fits a box without
        /// its trailing spacer. For example, a 110 px width with 28 px slots gives 3 slots and a 26
        /// px remainder, so there are 4 boxes. A zero box width or zero spacer width yields 0
        /// boxes.
        /// </summary>
        private int getBoxCount()
        {
            // find how many indicator Labels can fit inside the panelProgress container (including the spacer widths)
            int iBoxCount = 0;

            if (indicatorBoxWidth > 0 &&
                indicatorBoxSpacerWidth > 0)
            {
                int iIndicatorsAvailableWidth = panelProgress.ClientRectangle.Width;
                int iTotalIndicatorWidth = indicatorBoxWidth + indicatorBoxSpacerWidth;

                iBoxCount = iIndicatorsAvailableWidth / iTotalIndicatorWidth;

                int iLeftoverWidth = (iIndicatorsAvailableWidth - (iBoxCount * iTotalIndicatorWidth));

                if (indicatorBoxWidth <= iLeftoverWidth)
                {
                    iBoxCount++;
                }
            }

            return iBoxCount;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressAnimator));
            this.panelProgress = new System.Windows.Forms.Panel();
            this.timerAnimation = new System.Timers.Timer();
            this.timerResizeDebounce = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.timerAnimation)).BeginInit();
            this.SuspendLayout();
            //
            // panelProgress
            //
            this.panelProgress.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panelProgress, "panelProgress");
            this.panelProgress.Name = "panelProgress";
            //
            // timerAnimation
            //
            this.timerAnimation.Interval = 350D;
            this.timerAnimation.SynchronizingObject = this;
            this.timerAnimation.Elapsed += new System.Timers.ElapsedEventHandler(this.timerAnimation_Elapsed);
            //
            // timerResizeDebounce
            //
            this.timerResizeDebounce.Interval = 750;
            this.timerResizeDebounce.Tick += new System.EventHandler(this.timerResizeDebounce_Tick);
            //
            // ProgressAnimator
            //
            this.Controls.Add(this.panelProgress);
            this.Name = "ProgressAnimator";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ProgressAnimator_Load);
            ((System.ComponentModel.ISupportInitialize)(this.timerAnimation)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Each resize event restarts the 750 ms countdown. As a result, editIndicatorLayout runs
        /// only after the size has been still for that long.
        /// </summary>
        private void panelProgress_Resize(object sender, EventArgs e)
        {
            timerAnimation.Stop(); // stop the animation while the controls are being manipulated

            timerResizeDebounce.Stop();
            timerResizeDebounce.Start();
        }

        private void timerResizeDebounce_Tick(object sender, EventArgs e)
        {
            timerResizeDebounce.Stop();

            editIndicatorLayout();

            // The animation resumes only if it was running. A pause or stop made during the resize
            // stays in effect.
            if (bAnimationRunning)
            {
                timerAnimation.Start();
            }
        }

        // helper method for timerResizeDebounce_Tick to modify the indicator layout after a resize
        private void editIndicatorLayout()
        {
            // With no boxes there is no last box to extend from, so growth rebuilds the layout instead.
            if (panelProgress.Controls.Count > 0)
            {
                if (panelProgress.Size.Width > lastSize.Width)
                {    // panel width is getting larger, we need to add more indicators
                    // New boxes continue from the right edge of the last box, so the existing
                    // boxes keep their positions.
                    Control ctrlLast = panelProgress.Controls[panelProgress.Controls.Count - 1];
                    int iStartingX = ctrlLast.Location.X + ctrlLast.Width + indicatorBoxSpacerWidth;

                    while ((iStartingX + indicatorBoxWidth) <= (panelProgress.ClientRectangle.Width - startEndSpacerWidth))
                    {
                        // A new box copies the last box's visibility so it blends into the current
                        // frame. In ALTERNATE mode its visibility is instead set by index parity.
                        Control ctrlIndicator = createIndicatorBox(iStartingX, iVerticalCenteredY, ctrlLast.Visible);

                        if(animationMode == PROGRESS_ANIMATION_CONTROL_MODES.ALTERNATE) {
                            setControlVisiblityForAlternate(ctrlIndicator, totalBoxesCount - 1);
                        }

                        totalBoxesCount++;

                        iStartingX += indicatorBoxWidth + indicatorBoxSpacerWidth;
                    }
                }
                else if (panelProgress.Size.Width < lastSize.Width)
                {   // box is getting smaller, reove indicators from the end
                    // Walking backwards keeps the indices that are still to be visited valid while
                    // boxes are removed.
                    for (int iIndicatorIndex = panelProgress.Controls.Count - 1; iIndicatorIndex >= 0; iIndicatorIndex--)
                    {
                        Control ctrlIndicator = panelProgress.Controls[iIndicatorIndex];

                        if ((ctrlIndicator.Location.X + ctrlIndicator.Width) > (panelProgress.ClientRectangle.Width - startEndSpacerWidth))
                        {
                            panelProgress.Controls.Remove(ctrlIndicator);

                            totalBoxesCount--;
                        }
                    }

                    // Keep the running index inside the remaining boxes.
                    if (currentBoxIndex >= totalBoxesCount)
                    {
                        // A forward scan left at the count takes the reversal branch on the next
                        // tick. A backward scan resumes on the last remaining box.
                        currentBoxIndex = bScanForward ? totalBoxesCount : totalBoxesCount - 1;
                    }
                }
            }
            else if (panelProgress.Size.Width > lastSize.Width)
            {
                createIndicatorBoxLayout();
            }

            lastSize = panelProgress.Size;
        }
        /// <summary>
        /// All visibility changes for one tick are batched between SuspendLayout and ResumeLayout.
        /// </summary>
        private void timerAnimation_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            panelProgress.SuspendLayout();
            switch (animationMode)
            {
                case PROGRESS_ANIMATION_CONTROL_MODES.FILL_AND_REMOVE:
                    // One box per tick takes the current flag. After the last box, one tick makes
                    // no visible change: it only rewinds and flips the flag. With 3 boxes, ticks 1
                    // to 3 show boxes 0, 1 and 2, tick 4 rewinds, and ticks 5 to 7 hide them
                    // again.
                    if (currentBoxIndex < totalBoxesCount)
                    {
                        panelProgress.Controls[currentBoxIndex].Visible = bMakeBoxesVisible;
                        currentBoxIndex++;
                    }
                    else
                    {
                        currentBoxIndex = 0;
                        bMakeBoxesVisible = !bMakeBoxesVisible;
                    }
                    break;
                case PROGRESS_ANIMATION_CONTROL_MODES.BLINK:
                    // all indicators visible then invisible
                    foreach (Control ctrlIndicator in panelProgress.Controls)
                    {
                        ctrlIndicator.Visible = bMakeBoxesVisible;
                    }
                    bMakeBoxesVisible = !bMakeBoxesVisible;
                    break;
                case PROGRESS_ANIMATION_CONTROL_MODES.ALTERNATE:
                    // Even-indexed boxes take the flag and odd-indexed boxes take its opposite.
                    // Flipping the flag each tick makes the two sets swap places.
                    for (int iIndicatorIndex = 0; iIndicatorIndex < panelProgress.Controls.Count; iIndicatorIndex++)
                    {
                        Control ctrlIndicator = panelProgress.Controls[iIndicatorIndex];
                        
                        setControlVisiblityForAlternate(ctrlIndicator, iIndicatorIndex);
                    }
                    bMakeBoxesVisible = !bMakeBoxesVisible;
                    break;
                case PROGRESS_ANIMATION_CONTROL_MODES.SCAN:
                    // A single lit box moves back and forth, lighting the current box and hiding
                    // the one behind it. With 4 boxes, the index runs up to 4 and then drops to 2
                    // on the turnaround tick. The backward pass lights box 2 and hides box 3, and
                    // so on down to index -1. That tick resets the index to 1, and the next
                    // forward tick lights box 1 and hides box 0.
                    if (bScanForward)
                    {
                        if (currentBoxIndex < totalBoxesCount)
                        {
                            panelProgress.Controls[currentBoxIndex].Visible = true;

                            if ((currentBoxIndex - 1) >= 0)
                            {
                                panelProgress.Controls[currentBoxIndex - 1].Visible = false;
                            }

                            currentBoxIndex++;
                        }
                        else
                        {
                            currentBoxIndex = currentBoxIndex - 2;
                            bScanForward = false;
                        }
                    }
                    else
                    {
                        if (currentBoxIndex >= 0)
                        {
                            panelProgress.Controls[currentBoxIndex].Visible = true;

                            if ((currentBoxIndex + 1) < totalBoxesCount)
                            {
                                panelProgress.Controls[currentBoxIndex + 1].Visible = false;
                            }

                            currentBoxIndex--;
                        }
                        else
                        {
                            currentBoxIndex = 1;
                            bScanForward = true;
                        }
                    }
                    break;
            }
            panelProgress.ResumeLayout();
        }

        /// <summary>
        /// A null control is ignored, and its visibility is left unchanged.
        /// </summary>
        private void setControlVisiblityForAlternate(Control control, int index) {
            if(control != null) {
                if(isIntegerEven(index) == true) {
                    control.Visible = bMakeBoxesVisible;
                }
                else {
                    control.Visible = !bMakeBoxesVisible;
                }
            }
        }

        private bool isIntegerEven(int num) {
            bool boolIsEven = false;

            // In C# a negative odd number gives a remainder of -1, so it is still reported as not
            // even.
            if((num % 2) == 0) {
                boolIsEven = true;
            }

            return boolIsEven;
        }

        /// <summary>
        /// starts the progress indicator animation
        /// </summary>
        public void StartAnimation()
        {
            // Only the index is reset. The visibility flag and the scan direction carry over from
            // before, so a resumed animation continues in its current phase.
            currentBoxIndex = 0;
            bAnimationRunning = true;
            if (timerAnimation != null)
            {
                timerAnimation.Start();
            }
        }
        
        /// <summary>
        /// Pauses the progress indicator animation
        /// </summary>
        public void PauseAnimation()
        {
            // The boxes stay as they are, frozen in the current frame.
            timerAnimation.Stop();
            bAnimationRunning = false;
        }
        
        /// <summary>
        /// Stops the progress indicator animation and clears the indicator
        /// </summary>
        public void StopAnimation()
        {
            if (timerAnimation != null)
            {
                timerAnimation.Stop();
            }
            bAnimationRunning = false;
            ClearIndicators();
        }

        /// <summary>
        /// Clears the indicators without stopping the timer
        /// </summary>
        public void ClearIndicators()
        {
            // Resetting the index and the flag means a timer that is still running restarts the
            // current mode from an empty row.
            panelProgress.SuspendLayout();
            currentBoxIndex = 0;
            bMakeBoxesVisible = true;
            foreach (Control ctrlIndicator in panelProgress.Controls)
            {
                ctrlIndicator.Visible = false;
            }
            panelProgress.ResumeLayout();
        }
    }
}
