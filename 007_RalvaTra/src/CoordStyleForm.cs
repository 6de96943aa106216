/*
 * Builds a modal dialog with two radio groups, one for the coordinate format and one for the angle
 * unit, each with a default already checked (xyh, degree). AddOkCancel gets no handler, so OK
 * closes with DialogResult.OK without any check. The caller then reads CoordFormat and DegreeUnit,
 * each mapped from a single radio button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RalvaTra
{
    /// <summary>
    /// 新建影像时选择控制点坐标的格式（BLH/xyh）和角度单位（度/弧度）
    /// </summary>
    public class CoordStyleForm : Form
    {
        private RadioButton rb_BLH = new RadioButton();
        private RadioButton rb_xyh = new RadioButton();
        private RadioButton rb_Degree = new RadioButton();
        private RadioButton rb_Radian = new RadioButton();

        public CoordStyleForm()
        {
            DialogLayout.SetUpDialog(this, "坐标格式", new Size(300, 190));
            GroupBox gb_Format = new GroupBox();
            gb_Format.Text = "坐标格式";
            gb_Format.SetBounds(10, 10, 280, 70);
            rb_BLH.Text = "经纬度 (BLH)";
            rb_BLH.SetBounds(10, 18, 250, 22);
            rb_xyh.Text = "平面坐标 (xyh)";
            rb_xyh.SetBounds(10, 42, 250, 22);
            // Radio buttons are exclusive only within their own GroupBox, so the two groups choose
            // independently; pre-checking one in each means both properties have a defined answer
            // even if the user clicks nothing.
            rb_xyh.Checked = true;
            gb_Format.Controls.Add(rb_BLH);
            gb_Format.Controls.Add(rb_xyh);
            GroupBox gb_Unit = new GroupBox();
            gb_Unit.Text = "角度单位";
            gb_Unit.SetBounds(10, 85, 280, 65);
            rb_Degree.Text = "度";
            rb_Degree.SetBounds(10, 18, 120, 22);
            rb_Degree.Checked = true;
            rb_Radian.Text = "弧度";
            rb_Radian.SetBounds(140, 18, 120, 22);
            gb_Unit.Controls.Add(rb_Degree);
            gb_Unit.Controls.Add(rb_Radian);
            Controls.Add(gb_Format);
            Controls.Add(gb_Unit);
            DialogLayout.AddOkCancel(this, 130, 158, null);
        }

        /// <summary>
        /// 控制点坐标的格式
        /// </summary>
        public SourceFormat CoordFormat
        {
            // Only rb_BLH is tested, so any other state, including neither button checked, yields
            // xyh.
            get { return rb_BLH.Checked ? SourceFormat.BLH : SourceFormat.xyh; }
        }

        /// <summary>
        /// 经纬度的单位
        /// </summary>
        public DegreeUnit DegreeUnit
        {
            // Likewise only rb_Radian is tested; anything else counts as degrees.
            get { return rb_Radian.Checked ? DegreeUnit.Radian : DegreeUnit.Degree; }
        }
    }
}
