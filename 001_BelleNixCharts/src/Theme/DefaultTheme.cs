using System.Drawing;

namespace BelleNix.Charts.Theme
{
    /// <summary>
    /// Default theme. Consists of chart styling properties.
    /// You can modify this class and choose other fonts and colors
    /// to fit your application design.
    /// </summary>
    public static class DefaultTheme
    {
        /// <summary>
        /// Top Column Color for Sent
        /// </summary>
        public static Color TopValueAccentColorSentBackgroundColor = Color.FromArgb(112, 173, 71);

        /// <summary>
        /// Bottom Column Color for Sent
        /// </summary>
        public static Color BottomValueSentBackgroundColor = Color.FromArgb(150, 216, 144);

        /// <summary>
        /// Top Column Color for Received
        /// </summary>
        public static Color TopValueAccentColorReceivedBackgroundColor = Color.FromArgb(68, 114, 196);

        /// <summary>
        /// Bottom Column Color for Received
        /// </summary>
        public static Color BottomValueReceivedBackgroundColor = Color.FromArgb(91, 155, 213);

        /// <summary>
        /// Contrast Color
        /// </summary>
        public static Color ContrastColor = Color.White;

        /// <summary>
        /// Draw background color of a control
        /// </summary>
        public static Color ControlBackground = Color.White;

        /// <summary>
        /// Interactions progress bar background color
        /// </summary>
        public static Color InteractionsProgressBarBackground = Color.FromArgb(237, 125, 49);

        /// <summary>
        /// Main window caption color.
        /// </summary>
        public static Color MainWindowCaptionColor = Color.FromArgb(30, 50, 85);

        /// <summary>
        /// Chart label font name
        /// Default is: Microsoft Sans Serif
        /// </summary>
        public static string FontName = "Microsoft Sans Serif";

        /// <summary>
        /// Chart title Font name
        /// Default is: Palatino Linotype
        /// </summary>
        public static string FontNameTitle = "Palatino Linotype";

        /// <summary>
        /// Chart Title font
        /// </summary>
        public static Font ChartTitleFont = new Font(FontNameTitle, 10, FontStyle.Bold, GraphicsUnit.Point, 0);

        /// <summary>
        /// Chart Label Font
        /// </summary>
        public static Font ChartLabelFont = new Font(FontName, 9, FontStyle.Regular, GraphicsUnit.Point, 0);

        /// <summary>
        /// Chart Bold Label Font
        /// </summary>
        public static Font ChartBoldLabelFont = new Font(FontName, 9, FontStyle.Bold, GraphicsUnit.Point, 0);

        /// <summary>
        /// Chart Bold Big Label Font
        /// </summary>
        public static Font ChartBoldBigLabelFont = new Font(FontName, 16, FontStyle.Bold, GraphicsUnit.Point, 0);
    }
}
