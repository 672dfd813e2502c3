/*
 * Holds the shared colour palette, font sizes and families, spacing values, and helpers that apply
 * them to Windows Forms buttons and labels. Forms read colours and sizes directly as static fields
 * and constants. The Get...Font methods build Font objects from these values, and the Style...
 * methods set colours, a flat borderless look and one of those fonts on the control passed in.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlvaVex
{
    /// <summary>
    /// Einheitliches Design-System für die Windows Forms-Anwendung: gemeinsame Farben,
    /// Schriften, Abstände und Stile für Buttons und Labels.
    /// </summary>
    public static class DesignSystem
    {
        // PRIMARY COLORS
        public static readonly Color PRIMARY_COLOR = Color.FromArgb(33, 150, 243);      // #2196F3 - Vibrant Blue
        public static readonly Color PRIMARY_LIGHT = Color.FromArgb(66, 165, 245);       // #42A5F5 - Light Blue
        public static readonly Color PRIMARY_DARK = Color.FromArgb(25, 118, 210);        // #1976D2 - Dark Blue

        // STATUS COLORS
        public static readonly Color SUCCESS_COLOR = Color.FromArgb(76, 175, 80);        // #4CAF50 - Material Green
        public static readonly Color ERROR_COLOR = Color.FromArgb(244, 67, 54);          // #F44336 - Material Red
        public static readonly Color WARNING_COLOR = Color.FromArgb(255, 193, 7);        // #FFC107 - Material Amber

        // NEUTRAL COLORS
        public static readonly Color NEUTRAL_COLOR = Color.FromArgb(158, 158, 158);      // #9E9E9E - Material Grey
        public static readonly Color BG_LIGHT = Color.FromArgb(245, 245, 245);           // #F5F5F5 - Light Grey Background
        public static readonly Color BG_WHITE = Color.White;
        public static readonly Color BG_DARK = Color.FromArgb(33, 33, 33);               // #212121 - Dark

        // TEXT COLORS
        public static readonly Color TEXT_PRIMARY = Color.FromArgb(33, 33, 33);          // #212121 - Nearly Black
        public static readonly Color TEXT_SECONDARY = Color.FromArgb(117, 117, 117);     // #757575 - Dark Grey
        public static readonly Color TEXT_HINT = Color.FromArgb(189, 189, 189);          // #BDBDBD - Medium Grey

        // TYPOGRAPHY
        public const float FONT_SIZE_TITLE = 14f;
        public const float FONT_SIZE_SUBTITLE = 11f;
        /// <summary>
        /// FONT_SIZE_BODY also sizes the code font, so body text and Consolas code share one point
        /// size.
        /// </summary>
        public const float FONT_SIZE_BODY = 9f;
        public const float FONT_SIZE_SMALL = 8f;
        /// <summary>
        /// Families are passed by name; if one is not installed, System.Drawing substitutes a
        /// default font.
        /// </summary>
        public const string FONT_FAMILY = "Segoe UI";
        public const string FONT_FAMILY_CODE = "Consolas";

        // SPACING
        public const int SPACING_LARGE = 20;
        public const int SPACING_NORMAL = 12;
        public const int SPACING_SMALL = 8;

        /// <summary>
        /// Erzeugt einen Font für Titles (großer Text)
        /// </summary>
        public static Font GetTitleFont()
        {
            // Each getter creates a new Font on every call, with sizes in points, the default unit
            // of this Font constructor.
            return new Font(FONT_FAMILY, FONT_SIZE_TITLE, FontStyle.Bold);
        }

        /// <summary>
        /// Erzeugt einen Font für Subtitles
        /// </summary>
        public static Font GetSubtitleFont()
        {
            return new Font(FONT_FAMILY, FONT_SIZE_SUBTITLE, FontStyle.Bold);
        }

        /// <summary>
        /// Erzeugt einen Font für normalen Body-Text
        /// </summary>
        public static Font GetBodyFont()
        {
            return new Font(FONT_FAMILY, FONT_SIZE_BODY, FontStyle.Regular);
        }

        /// <summary>
        /// Erzeugt einen Font für kleine Schriften
        /// </summary>
        public static Font GetSmallFont()
        {
            return new Font(FONT_FAMILY, FONT_SIZE_SMALL, FontStyle.Regular);
        }

        /// <summary>
        /// Erzeugt einen Font für Code/Monospace
        /// </summary>
        public static Font GetCodeFont()
        {
            return new Font(FONT_FAMILY_CODE, FONT_SIZE_BODY, FontStyle.Regular);
        }

        /// <summary>
        /// Styling für Primary-Action-Buttons (OK, Save, Open, etc.)
        /// </summary>
        public static void StyleButtonPrimary(Button button)
        {
            // Primary buttons get the green SUCCESS_COLOR; the blue PRIMARY_COLOR goes to
            // secondary buttons below.
            button.BackColor = SUCCESS_COLOR;
            button.ForeColor = Color.White;
            // FlatAppearance settings such as BorderSize 0 apply only in FlatStyle.Flat, which
            // also lets BackColor fill the button; each call assigns a fresh body font.
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.Font = GetBodyFont();
        }

        /// <summary>
        /// Styling für Secondary-Action-Buttons (Edit, Manage, Browse, etc.)
        /// </summary>
        public static void StyleButtonSecondary(Button button)
        {
            // Same settings as StyleButtonPrimary, with PRIMARY_COLOR as background.
            button.BackColor = PRIMARY_COLOR;
            button.ForeColor = Color.White;
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.Font = GetBodyFont();
        }

        /// <summary>
        /// Styling für Danger-Action-Buttons (Delete, Remove, etc.)
        /// </summary>
        public static void StyleButtonDanger(Button button)
        {
            // Same settings again, with ERROR_COLOR as background.
            button.BackColor = ERROR_COLOR;
            button.ForeColor = Color.White;
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.Font = GetBodyFont();
        }

        /// <summary>
        /// Styling für neutrale Buttons (Cancel, Close, etc.)
        /// </summary>
        public static void StyleButtonNeutral(Button button)
        {
            // Same settings again, with the grey NEUTRAL_COLOR as background.
            button.BackColor = NEUTRAL_COLOR;
            button.ForeColor = Color.White;
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.Font = GetBodyFont();
        }

        /// <summary>
        /// Styling für Header-Labels (große Überschriften)
        /// </summary>
        public static void StyleLabelAsTitle(Label label)
        {
            // Title and subtitle labels both use TEXT_PRIMARY and differ only in font size, 14
            // versus 11 point bold.
            label.Font = GetTitleFont();
            label.ForeColor = TEXT_PRIMARY;
        }

        /// <summary>
        /// Styling für Subtitle-Labels
        /// </summary>
        public static void StyleLabelAsSubtitle(Label label)
        {
            label.Font = GetSubtitleFont();
            label.ForeColor = TEXT_PRIMARY;
        }

        /// <summary>
        /// Styling für normale Body-Labels
        /// </summary>
        public static void StyleLabelAsBody(Label label)
        {
            // Body labels use the lighter TEXT_SECONDARY grey and the 9-point regular body font.
            label.Font = GetBodyFont();
            label.ForeColor = TEXT_SECONDARY;
        }
    }
}
