/*
 * A user control that shows a horizontal bar filled with a lime-to-ForeColor gradient, whose width
 * follows an integer value, and that lets the user drag to set that value. The Value setter checks
 * the range, stores the value, sizes the bar rectangle as a share of Width, redraws and raises
 * OnValueChange. Mouse down and up switch a drag flag, and while it is set each mouse move turns
 * the X position into a value and a bar width the same way. All painting goes through Draw, on a
 * Graphics from CreateGraphics, after each change and on every OnPaint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Norvatro.Control
{
    public partial class GarlaRen : UserControl
    {
        public delegate void ValueChangedelegate();
        public event ValueChangedelegate OnValueChange;
        private LinearGradientBrush forebrush;
        int maxValue;
        int minValue;
        int currValue;
        /// <summary>
        /// 最大值
        /// </summary>
        public int MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; }
        }
        /// <summary>
        /// 最小值
        /// </summary>
        public int MinValue
        {
            get { return minValue; }
            set { minValue = value; }
        }
        /// <summary>
        /// 当前值
        /// </summary>
        public int Value
        {
            get { return currValue; }
            set
            {
                if (value > MaxValue)
                {
                    // The value is checked before it is stored, so on either exception the value
                    // and the bar stay as they were.
                    throw new Exception("Value值大于MaxValue！");
                }
                else if (value < MinValue)
                {
                    throw new Exception("Value值小于MinValue！");
                }
                else
                {
                    currValue = value;
                    if (MaxValue != 0)
                    {
                        // Width 116, MaxValue 100, Value 50 gives 116*50/100 = 58 pixels, with
                        // integer division truncating.
                        Rect = new Rectangle(0, 0, this.Width * Value / MaxValue, this.Height);
                        Draw();
                    }
                    if (OnValueChange != null)
                    {
                        OnValueChange();
                    }
                }
            }

        }
        /// <summary>
        /// Starts empty, so nothing is filled until a value is set or dragged.
        /// </summary>
        Rectangle Rect;
        bool move=false;
        /// <summary>
        /// 进度条控件
        /// </summary>
        public GarlaRen()
        {
            InitializeComponent();
            // The gradient is laid over a fixed 100 by 50 rectangle, whatever the control's size.
            forebrush = new LinearGradientBrush(new Rectangle(0, 0, 100, 50), Color.Lime, this.ForeColor, LinearGradientMode.Horizontal);
        }
        /// <summary>
        /// 重绘
        /// </summary>
        private void Draw()
        {
            using (Graphics gf = this.CreateGraphics())
            {
                // Clears first so that a bar that was wider before does not stay visible, also
                // when the new bar is empty.
                gf.Clear(this.BackColor);
                if (Rect.Width != 0 && Rect.Height != 0)
                {
                    gf.FillRectangle(forebrush, Rect);
                }
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Draw();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            forebrush = new LinearGradientBrush(new Rectangle(0, 0, 100, 50), Color.Lime, this.ForeColor, LinearGradientMode.Horizontal);
        }

        private void GarlaRen_MouseDown(object sender, MouseEventArgs e)
        {
            move = true;
        }

        private void GarlaRen_MouseUp(object sender, MouseEventArgs e)
        {
            move = false;
        }

        private void GarlaRen_MouseMove(object sender, MouseEventArgs e)
        {
            if (move)
            {
                // Moves outside the control are ignored, so the value keeps the last in-range
                // position.
                if (e.X <= this.Width && e.X >= 0)
                {
                    // This skips the Value setter's checks; X 58 on width 116 with MaxValue 100
                    // gives 5800/116 = 50.
                    currValue = e.X * MaxValue / this.Width;
                    if (MaxValue != 0)
                    {
                        Rect = new Rectangle(0, 0, e.X, this.Height);
                        Draw();
                    }
                    if (OnValueChange != null)
                    {
                        OnValueChange();
                    }
                }
            }
        }
    }
}
