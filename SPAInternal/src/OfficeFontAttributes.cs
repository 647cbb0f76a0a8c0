/*
 * Holds the cell text formatting that ReportUtils.SetCellText applies: font face and size, text
 * and fill colours, and style flags. A new instance starts as 10-point black Arial on white with
 * no styling.
 */
using System.Drawing;

namespace SPAInternal
{
    public class OfficeFontAttributes
    {
        public string FontName { get; set; }
        public int FontSize { get; set; }
        public Color ForegroundColor { get; set; }
        public Color BackgroundColor { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool Underline { get; set; }
        public bool Strikethrough { get; set; }

        public OfficeFontAttributes()
        {
            FontName = "Arial";
            FontSize = 10;
            ForegroundColor = Color.Black;
            BackgroundColor = Color.White;
            Bold = false;
            Italic = false;
            Underline = false;
            Strikethrough = false;
        }
    }
}
