using Aspose.Words;
using System.Windows;
using Aspose.Words.Tables;

namespace CALVOZO
{
    /// <summary>
    /// One cell of a Word report table; CurRow and CurCol locate it, the span and merge fields
    /// describe how it joins neighbours, and IsTitle marks cells drawn with a title background.
    /// </summary>
    public class ParaTable
    {
        /// <summary>
        /// 解析时存储的数字转中文数字表数据
        /// </summary>
        public string Display { get; set; }//如果是图片，则直接存储图片文件的地址

        /// <summary>
        /// Zero-based or one-based position is set by whoever builds the table; nothing here checks
        /// the range.
        /// </summary>
        public int CurRow { get; set; }
        public int CurCol { get; set; }
        /// <summary>
        /// 单元格宽度
        /// </summary>
        public double RowWidth { get; set; }

        /// <summary>
        /// 横向合并单元格
        /// </summary>
        public int RowSpan { get; set; }
        /// <summary>
        /// 纵向合并单元格
        /// </summary>
        public int ColSpan { get; set; }
        /// <summary>
        /// 合并单元格
        /// </summary>
        public CellMerge HorizontalMerge { get; set; }
        /// <summary>
        /// 纵向合并单元格
        /// </summary>
        public CellMerge VerticalMerge { get; set; }

        //修改Table单元格背景色
        public bool IsTitle { get; set; }
    }
}
