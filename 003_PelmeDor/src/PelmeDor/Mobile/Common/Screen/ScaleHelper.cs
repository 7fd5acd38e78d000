/*
 * Rescales a container laid out for a 640x480 screen at 96 dpi to the size held in the static
 * ScreenWidth and ScreenHeight fields, which callers set before calling ScaleContainer. The
 * one-argument ScaleContainer skips all work when the screen meets both minimums. Otherwise it
 * sets AutoScaleDimensions to a derived dpi and calls PerformAutoScale to resize and reposition
 * controls. It then walks the control tree, shrinking fonts, ListView image sizes and
 * DateTimePicker calendar fonts by the width ratio. The two-argument overload applies the given
 * dimensions directly, with no threshold check and no font pass.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace PelmeDor.Mobile.Common.Screen
{
    public class ScaleHelper
    {
        public static int DesignerWidthPx = 640;
        public static int DesignerHeightPx = 480;
        public static int DesignerHorizontalDpi = 96;
        public static int DesignerVerticalDpi = 96;
        /// <summary>
        /// Both default to the minimums below, so if they are never assigned the one-argument
        /// ScaleContainer returns at once.
        /// </summary>
        public static int ScreenWidth = 640;
        public static int ScreenHeight = 480;
        public static int MinScreenWidth = 640;
        public static int MinScreenHeight = 480;

        /// <summary>
        /// Uses width and height as the design-time dimensions with no check against the minimums.
        /// Fonts and image lists are left to the framework's own scaling.
        /// </summary>
        public static void ScaleContainer(ContainerControl container, int width, int height)
        {
            container.SuspendLayout();
            container.AutoScaleDimensions = new SizeF(width, height);
            container.PerformAutoScale();
            container.ResumeLayout();
        }

        public static void ScaleContainer(ContainerControl container)
        {
            // Optimization. No scaling necessary when the designer
            // mode (640x480) is the same as the current mode
            if (ScreenWidth >= MinScreenWidth && ScreenHeight >= MinScreenHeight)
                return;

            // figure our how much we should scale our dpi
            float widthDpi = (float)ScaleHelper.DesignerWidthPx / ScreenWidth * ScaleHelper.DesignerHorizontalDpi;
            // Worked example for a 320x240 screen: 640/320*96 = 192 and 480/240*96 = 192. The
            // framework scales by the current dimensions over these, so a 96-dpi device gets
            // 96/192, which halves every size.
            float heightDpi = (float)ScaleHelper.DesignerHeightPx / ScreenHeight * ScaleHelper.DesignerVerticalDpi;

            // scale the form per the .NET algorithm
            container.SuspendLayout();
            container.AutoScaleDimensions = new SizeF(widthDpi, heightDpi);
            container.PerformAutoScale();
            container.ResumeLayout();

            // figure out how much we need to manually scale
            float scaleFactorWidth = (float)ScreenWidth / ((float)ScaleHelper.DesignerWidthPx);

            // The font pass uses width alone. For a 320-wide screen the factor is 320/640 = 0.5.
            ScaleControl(container, scaleFactorWidth);
        }

        private static void ScaleControl(Control parent, float scaleFactor)
        {
            // do some control type specific scaling
            foreach (Control control in parent.Controls)
            {
                // Matching is on the exact runtime type name, so a subclass with another name is
                // skipped unless listed here, as MuniRoundButton is.
                string sType = control.GetType().Name;
                switch (sType)
                {
                    case "MuniRoundButton":
                    case "Label":
                    case "TextBox":
                    case "Button":
                    case "ListBox":
                    case "ComboBox":
                    case "CheckBox":
                    case "RadioButton":
                    case "ListView":
                    case "DataGrid":
                    case "DateTimePicker":
                        // all editors
                        control.Font = ScaleFont(control.Font, scaleFactor);
                        break;
                    default:
                        break;
                }

                if (sType == "ListView")
                {
                    ListView lv = control as ListView;
                    if (lv.SmallImageList != null)
                    {
                        // The cast truncates. A 16x16 image list at a factor of 0.5 becomes 8x8.
                        int newWidth = (int)(lv.SmallImageList.ImageSize.Width * scaleFactor);
                        int newHeight = (int)(lv.SmallImageList.ImageSize.Height * scaleFactor);
                        lv.SmallImageList.ImageSize = new Size(newWidth, newHeight);
                    }
                    if (lv.LargeImageList != null)
                    {
                        int newWidth = (int)(lv.LargeImageList.ImageSize.Width * scaleFactor);
                        int newHeight = (int)(lv.LargeImageList.ImageSize.Height * scaleFactor);
                        lv.LargeImageList.ImageSize = new Size(newWidth, newHeight);
                    }
                }
                if (sType == "DateTimePicker")
                {
                    DateTimePicker picker = control as DateTimePicker;
                    if (picker != null)
                    {
                        picker.CalendarFont = ScaleFont(picker.CalendarFont, scaleFactor);
                    }
                }

                // scale all children
                ScaleControl(control, scaleFactor);
            }
        }

        private static Font ScaleFont(Font f, float scaleFactor)
        {
            // The new size is rounded down: 9pt at a factor of 0.5 gives 4.5, which becomes 4.
            // Name and style are kept.
            return new Font(f.Name, (float)(Math.Floor(f.Size * scaleFactor)), f.Style);
        }
    }
}
