/*
 * Extends DataGridView with row numbers drawn in the row headers and with column headers that
 * group several columns under one shared caption. setSpanHeader records each grouped column in
 * SpanRows along with its position in the group. CellPainting then draws those header cells in two
 * halves, the shared caption above and the column's own text below; the 46-pixel header height set
 * in InitializeComponent leaves room for both. A horizontal scroll starts a 20 ms timer whose tick
 * stops it and calls ReDrawHead, which repaints the grouped headers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;



namespace Dorrarex.jalvotra.Tools
{
    /// <summary>
    /// 自定义的DataGridView类,支持自动行编号，多行表头
    /// </summary>
    public class jalvotraDataGridView : System.Windows.Forms.DataGridView
    {
        /// <summary>
        /// Used as a one-shot delay: the tick handler disables it before repainting.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private bool showRowNum = true;

        #region 用到的变量和结构
        /// <summary>
        /// Keyed by column index, with one entry per column that belongs to a group.
        /// </summary>
        private Dictionary<int, SpanInfo> SpanRows = new Dictionary<int, SpanInfo>();
        private struct SpanInfo
        {
            public string Text;//记录单元格的内容
            public int Position;//记录单元格的相对位置，1为起始位置，2为中间位置，3为结束位置
            public int Left, Right;//合并范围的起始列和结束列

            public SpanInfo(string Text, int Position, int Left, int Right)
            {
                this.Text = Text;
                this.Position = Position;
                this.Left = Left;
                this.Right = Right;
            }
        }
        #endregion

        #region 属性
        /// <summary>
        /// 默认显示行号。设置false则不显示行号
        /// </summary>
        public bool ShowRowNum
        {
            get
            {
                return showRowNum;
            }
            set
            {
                showRowNum = value;
            }
        }
        #endregion

        #region 事件处理
        /// <summary>
        /// 行编号自动绘制
        /// </summary>
        private void pp_dgv_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Checked per row paint, so changing ShowRowNum takes effect on the next repaint.
            if (ShowRowNum)//设置是否自动编号
            {
                //设置区域
                Rectangle rect = new Rectangle(
                    e.RowBounds.Location.X,
                    e.RowBounds.Location.Y,
                    RowHeadersWidth - 4,//行头宽度
                    e.RowBounds.Height);
                //绘制行号
                TextRenderer.DrawText(e.Graphics,
                (e.RowIndex + 1).ToString(),//行编号
                RowHeadersDefaultCellStyle.Font,
                rect,// 制定位置
                RowHeadersDefaultCellStyle.ForeColor,//前景色
                TextFormatFlags.Right | TextFormatFlags.VerticalCenter);//行编号居中右对齐
            }
        }
        #endregion

        #region 绘制表头有关函数
        /// <summary>
        /// 设置合并单元格表头
        /// </summary>
        /// <param name="ColIndex">起始列的索引</param>
        /// <param name="ColCount">要合并的列数</param>
        /// <param name="Text">标题名称</param>
        public void setSpanHeader(int ColIndex, int ColCount, string Text)
        {
            // A ColCount of 1 or less is ignored silently.
            if (ColCount > 1)
            {
                // Every column is checked before any entry is written, so an overlapping call
                // throws without leaving a partial group.
                for (int I = 0; I < ColCount; I++)
                    if (SpanRows.ContainsKey(ColIndex + I)) throw new Exception("单元格范围重叠! ");
                // For ColIndex 2 and ColCount 3, R is 4: column 2 gets position 1, column 3 gets
                // 2, and column 4 gets 3.
                int R = ColIndex + ColCount - 1;
                SpanRows[ColIndex] = new SpanInfo(Text, 1, ColIndex, R);
                SpanRows[R] = new SpanInfo(Text, 3, ColIndex, R);
                for (int I = ColIndex + 1; I < R; I++)
                    SpanRows[I] = new SpanInfo(Text, 2, ColIndex, R);
            }
        }

        private void pp_dgv_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Only the column header row (index -1) is custom-painted.
            if (e.RowIndex == -1)
            {
                if (SpanRows.ContainsKey(e.ColumnIndex))
                {
                    Graphics G = e.Graphics;
                    // Only the background and border are painted by the grid, because both text
                    // parts are drawn by hand below.
                    e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border);
                    //确定跨越两行绘制表头的坐标
                    int Left = e.CellBounds.Left;
                    int Top = e.CellBounds.Top + 2;
                    int Right = e.CellBounds.Right;
                    int Bottom = e.CellBounds.Bottom;
                    //确定是否需要留出表格线的位置
                    switch (SpanRows[e.ColumnIndex].Position)
                    {
                        case 1://开始位置
                            // The first and last cells of a group are inset 2 pixels so the fill
                            // does not cover the group's outer grid lines.
                            Left += 2;
                            break;
                        case 2://中间位置
                            break;
                        case 3://结束位置
                            Right -= 2;
                            break;
                    }
                    //清空上半部，绘制分隔线和下半部的列标题
                    using (SolidBrush Brush = new SolidBrush(e.CellStyle.BackColor))
                        G.FillRectangle(Brush, Left, Top, Right - Left, (Bottom - Top) / 2);
                    // The line at mid-height separates the shared caption from the column's own
                    // header text.
                    using (Pen Line = new Pen(GridColor))
                        G.DrawLine(Line, Left, (Top + Bottom) / 2, Right, (Top + Bottom) / 2);
                    StringFormat Format = new StringFormat();
                    Format.Alignment = StringAlignment.Center;
                    Format.LineAlignment = StringAlignment.Center;

                    G.DrawString(e.Value + " ", e.CellStyle.Font, Brushes.Black, new Rectangle(Left, (Top + Bottom) / 2, Right - Left, (Bottom - Top) / 2), Format);

                    //绘制上半部的合并标题
                    Left = GetColumnDisplayRectangle(SpanRows[e.ColumnIndex].Left, true).Left - 2;
                    if (Left < 0)
                        Left = GetCellDisplayRectangle(-1, -1, true).Width;//当前列在当前屏幕中不显示，取表头的宽度

                    Right = GetColumnDisplayRectangle(SpanRows[e.ColumnIndex].Right, true).Right - 2;
                    // An undisplayed last column likewise gives a negative right edge, and the
                    // control's full width is used instead.
                    if (Right < 0)
                        Right = this.Width;//不显示，则取整个DataGridView的宽度
                    G.DrawString(SpanRows[e.ColumnIndex].Text, e.CellStyle.Font, Brushes.Black, new Rectangle(Left, Top, Right - Left, (Bottom - Top) / 2), Format);
                    Format.Dispose();
                    // Marking the event handled stops the grid from painting its default header
                    // over the custom drawing.
                    e.Handled = true;
                }
            }
        }


        private void pp_dgv_Scroll(object sender, ScrollEventArgs e)
        {
            // Vertical scrolling does not move the header captions, so only a horizontal scroll
            // schedules a repaint.
            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
            {
                timer1.Enabled = true;
            }
        }

        /// <summary>
        /// 重绘合并的表头
        /// </summary>
        public void ReDrawHead()
        {
            // Invalidating each grouped header cell lets CellPainting redraw the captions at their
            // new scrolled positions.
            foreach (int I in SpanRows.Keys)
                this.Invalidate(GetCellDisplayRectangle(I, -1, true));
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Disabling first makes the timer fire once per scroll rather than repeatedly.
            timer1.Enabled = false;
            ReDrawHead();
        }
        #endregion

        #region 组件设计器生成的代码
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public jalvotraDataGridView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 20;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // RowTemplate
            // 
            this.RowTemplate.Height = 23;
            this.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
            this.ColumnHeadersHeight = 46;
            this.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.pp_dgv_RowPostPaint);
            this.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.pp_dgv_CellPainting);
            this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.pp_dgv_Scroll);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 清理资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Disposing components also disposes timer1, which was created with it as its
            // container.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

    }
}
