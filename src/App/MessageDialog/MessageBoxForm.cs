/*
 * Shows a small always-on-top dialog with a bold title line, a body text and an OK button that
 * closes it, all drawn over a panel that paints its own gradient background. The form's public
 * properties are thin pass-throughs. The caption and text properties read and write the two
 * labels. The gradient color properties forward to the nested GradientPanel, whose setters store
 * the value and invalidate so OnPaint redraws. InitializeComponent must run before any property is
 * used, because every accessor dereferences a control it creates.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace App.MessageDialog
{
    internal class MessageBoxForm : Form
    {
        private Container components;

        private GradientPanel panel1;

        private Button button1;

        private Label label1;
        private Label label2;

        /// <summary>
        /// Snag_Caption and MessageBoxCaption both read and write label1, the bold centered title,
        /// and Snag_Text and MessageBoxText likewise share label2, the body, so setting either name
        /// of a pair changes what the other returns.
        /// </summary>
        public string Snag_Caption
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return label1.Text;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.label1.Text = value;
            }
        }
        public string MessageBoxCaption
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return label1.Text;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.label1.Text = value;
            }
        }
        public string Snag_Text
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return label2.Text;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.label2.Text = value;
            }
        }
        public string MessageBoxText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return label2.Text;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.label2.Text = value;
            }
        }
        /// <summary>
        /// Gradient_Begin and MessageBoxGradientBegin share the panel's begin color, as
        /// MessageBoxGradientEnd and Gradient_End share its end color; where each color lands on
        /// screen depends on the panel's flags, as worked out in OnPaint.
        /// </summary>
        public Color Gradient_Begin
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.panel1.GetBeginColor();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.panel1.SetBeginColor(value);
            }
        }
        public Color MessageBoxGradientBegin
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.panel1.GetBeginColor();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.panel1.SetBeginColor(value);
            }
        }
        public Color MessageBoxGradientEnd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.panel1.GetEndColor();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.panel1.SetEndColor(value);
            }
        }
        public Color Gradient_End
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.panel1.GetEndColor();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.panel1.SetEndColor(value);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MessageBoxForm()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Disposes the components container only on an explicit dispose and only if it exists,
        /// then lets the base form dispose its child controls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (this.components != null && disposing)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the control tree: panel1 fills the form and holds both labels and the button,
        /// with layout suspended on panel and form while properties are set and resumed at the end
        /// without forcing a layout pass. The panel goes from white to RGB(157,211,252), and with
        /// vertical gradient and solid fill on and highlight off, OnPaint draws this as a
        /// left-to-right blend. label2 is anchored on all four sides so it stretches with the
        /// panel, while the button stays pinned bottom-right. The initial label texts come from
        /// StringTable calls and are replaced whenever the caption or text properties are set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.panel1 = new App.MessageDialog.MessageBoxForm.GradientPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            base.SuspendLayout();
            this.panel1.SetBeginColor(System.Drawing.Color.White);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.button1);
            this.panel1.SetShowHighlight(false);
            this.panel1.SetDiagonalGradient(true);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.SetEndColor(System.Drawing.Color.FromArgb(157, 211, 252));
            this.panel1.SetVerticalGradient(true);
            this.panel1.SetSolidFill(true);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.SetBellShape(false);
            this.panel1.Size = new System.Drawing.Size(282, 154);
            this.panel1.TabIndex = 0;
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(8, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(268, 88);
            this.label2.TabIndex = 2;
            this.label2.Text = StringTable.StringTable.ev2i4POxV(15720);
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label1.Location = new System.Drawing.Point(0, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(280, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = StringTable.StringTable.ev2i4POxV(15946);
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.button1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.button1.BackColor = System.Drawing.SystemColors.Control;
            this.button1.Location = new System.Drawing.Point(200, 127);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 20);
            this.button1.TabIndex = 0;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            base.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(282, 154);
            base.Controls.Add(this.panel1);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            base.Name = "Message";
            this.ShowIcon = false;
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            base.TopMost = true;
            this.panel1.ResumeLayout(false);
            base.ResumeLayout(false);
        }
        /// <summary>
        /// Close dismisses the dialog whether it was shown modally or not.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void button1_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Panel that fills its whole client area with a linear gradient between two colors, shaped
        /// by five flags; every setter stores its value and calls Invalidate so the next paint
        /// reflects it.
        /// </summary>
        internal class GradientPanel : Panel
        {
            /// <summary>
            /// Despite the name, true makes OnPaint use a horizontal, left-to-right gradient, and
            /// false a vertical one.
            /// </summary>
            private bool verticalGradient;

            /// <summary>
            /// When false, OnPaint swaps the begin and end colors rather than painting a flat
            /// color.
            /// </summary>
            private bool solidFill;

            /// <summary>
            /// When true, OnPaint replaces the horizontal or vertical choice with a diagonal mode
            /// picked by diagonalGradient.
            /// </summary>
            private bool showHighlight;

            private bool diagonalGradient;

            /// <summary>
            /// When true, the brush uses a sigma bell blend instead of a straight linear one.
            /// </summary>
            private bool bellShape;

            private Color beginColor;

            private Color endColor;

            [MethodImpl(MethodImplOptions.NoInlining)]
            [SpecialName]
            public Color GetBeginColor()
            {
                return this.beginColor;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            [SpecialName]
            public void SetBeginColor(Color e)
            {
                this.beginColor = e;
                base.Invalidate();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            [SpecialName]
            public bool GetBellShape()
            {
                return this.bellShape;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            [SpecialName]
            public void SetBellShape(bool e)
            {
                this.bellShape = e;
                base.Invalidate();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            [SpecialName]
            public bool GetVerticalGradient()
            {
                return this.verticalGradient;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            [SpecialName]
            public void SetVerticalGradient(bool e)
            {
                this.verticalGradient = e;
                base.Invalidate();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            [SpecialName]
            public bool GetShowHighlight()
            {
                return this.showHighlight;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            [SpecialName]
            public void SetShowHighlight(bool e)
            {
                this.showHighlight = e;
                base.Invalidate();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            [SpecialName]
            public bool GetDiagonalGradient()
            {
                return this.diagonalGradient;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            [SpecialName]
            public void SetDiagonalGradient(bool e)
            {
                this.diagonalGradient = e;
                base.Invalidate();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            [SpecialName]
            public bool GetSolidFill()
            {
                return this.solidFill;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            [SpecialName]
            public void SetSolidFill(bool e)
            {
                this.solidFill = e;
                base.Invalidate();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            [SpecialName]
            public Color GetEndColor()
            {
                return this.endColor;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            [SpecialName]
            public void SetEndColor(Color e)
            {
                this.endColor = e;
                base.Invalidate();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public GradientPanel()
            {
                // UserPaint with AllPaintingInWmPaint hands all drawing, background included, to
                // OnPaint, and DoubleBuffer keeps the full-area fill from flickering. ResizeRedraw
                // repaints the whole panel on resize, which matters because the gradient spans the
                // full size and a partial repaint would leave stale bands.
                base.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint | System.Windows.Forms.ControlStyles.UserPaint, true);
                base.SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
                base.SetStyle(System.Windows.Forms.ControlStyles.ContainerControl, true);
                base.SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
                // InitializeComponent later replaces both colors but sets each flag to the same
                // value given here.
                this.bellShape = false;
                this.beginColor = System.Drawing.SystemColors.ActiveCaption;
                this.verticalGradient = true;
                this.showHighlight = false;
                this.solidFill = true;
                this.diagonalGradient = true;
                this.endColor = System.Drawing.SystemColors.Control;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected override void OnPaint(PaintEventArgs e)
            {
                // Mode and colors are chosen in a fixed order: orientation first, then an optional
                // color swap, and finally the highlight flag may replace the orientation. Example:
                // verticalGradient false, solidFill false, showHighlight true and diagonalGradient
                // false give BackwardDiagonal from endColor to beginColor.
                Color startColor = this.beginColor;
                Color finishColor = this.endColor;
                LinearGradientMode linearGradientMode;
                if (this.verticalGradient)
                {
                    linearGradientMode = LinearGradientMode.Horizontal;
                }
                else
                {
                    linearGradientMode = LinearGradientMode.Vertical;
                }
                if (!this.solidFill)
                {
                    startColor = this.endColor;
                    finishColor = this.beginColor;
                }
                if (this.showHighlight)
                {
                    if (this.diagonalGradient)
                    {
                        linearGradientMode = LinearGradientMode.ForwardDiagonal;
                    }
                    else
                    {
                        linearGradientMode = LinearGradientMode.BackwardDiagonal;
                    }
                }
                // The LinearGradientBrush constructor throws on a zero-size rectangle, so painting
                // is skipped while the panel has no width or height.
                if (this.Width <= 0)
                {
                    return;
                }
                if (this.Height <= 0)
                {
                    return;
                }
                // The rectangle covers the full control size rather than the clip rectangle, so
                // each partial repaint draws its slice of one continuous gradient.
                Rectangle rectangle = new Rectangle(0, 0, this.Width, this.Height);
                using (LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rectangle, startColor, finishColor, linearGradientMode))
                {
                    // SetSigmaBellShape(0.7f) centers the finishColor band at 70% of the way
                    // across and fades back toward startColor on both sides.
                    if (this.bellShape)
                    {
                        linearGradientBrush.SetSigmaBellShape(0.7f);
                    }
                    // The using block disposes the brush after each paint, so no GDI+ brush
                    // outlives a paint call.
                    e.Graphics.FillRectangle(linearGradientBrush, rectangle);
                }
            }
        }
    }
}
