// Prints the text helper's encoding of the argument, and the default chart theme.
// Usage (under Mono): mono ChartsExample.exe <text>
using BelleNix.Charts.Helper;
using BelleNix.Charts.Theme;
using System;
using System.Drawing;

namespace ChartsExample
{
    public static class Program
    {
        /// <summary>
        /// The overload of Print is chosen by each theme member's static type, Font or Color.
        /// </summary>
        public static int Main(string[] args)
        {
            // Exit code 2 signals a missing argument; 0 is returned once everything has been
            // printed.
            if (args.Length < 1)
            {
                Console.WriteLine("Usage: ChartsExample <text>");
                return 2;
            }
            // Only the first argument is encoded, and any further arguments are ignored.
            Console.WriteLine("EncryptString: " + EncryptionHelper.EncryptString(args[0]));

            Print("ChartTitleFont", DefaultTheme.ChartTitleFont);
            Print("ChartLabelFont", DefaultTheme.ChartLabelFont);
            Print("ChartBoldLabelFont", DefaultTheme.ChartBoldLabelFont);
            Print("ChartBoldBigLabelFont", DefaultTheme.ChartBoldBigLabelFont);
            Print("TopValueAccentColorSentBackgroundColor", DefaultTheme.TopValueAccentColorSentBackgroundColor);
            Print("BottomValueSentBackgroundColor", DefaultTheme.BottomValueSentBackgroundColor);
            Print("TopValueAccentColorReceivedBackgroundColor", DefaultTheme.TopValueAccentColorReceivedBackgroundColor);
            Print("BottomValueReceivedBackgroundColor", DefaultTheme.BottomValueReceivedBackgroundColor);
            Print("ContrastColor", DefaultTheme.ContrastColor);
            Print("ControlBackground", DefaultTheme.ControlBackground);
            Print("InteractionsProgressBarBackground", DefaultTheme.InteractionsProgressBarBackground);
            Print("MainWindowCaptionColor", DefaultTheme.MainWindowCaptionColor);
            return 0;
        }

        private static void Print(string name, Font font)
        {
            // OriginalFontName is the family that was asked for and Name is the face
            // System.Drawing actually resolved, so a font that is not installed shows up as a
            // differing second name.
            Console.WriteLine($"{name}: {font.OriginalFontName} {font.SizeInPoints}pt {font.Style} (drawn with {font.Name})");
        }

        private static void Print(string name, Color color)
        {
            // Alpha is left out, and only red, green and blue are printed as two hex digits each;
            // for example, R 255, G 128, B 0 prints as #FF8000.
            Console.WriteLine($"{name}: #{color.R:X2}{color.G:X2}{color.B:X2}");
        }
    }
}
