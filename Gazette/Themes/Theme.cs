/*
 * Names the theme dictionaries that ThemeManager can load; each name except None becomes the file
 * name of a XAML resource under Themes.
 */
namespace Gazette.Themes
{
    public enum Theme
    {
        /// <summary>
        /// None is the default of the attached Theme property and makes ApplyTheme keep the current
        /// resources.
        /// </summary>
        None,
        Default,
        ExpressionDark,
        ExpressionLight,
        RainierOrange,
        RainierPurple,
        RainierRadialBlue,
        ShinyBlue,
        ShinyRed,
        ShinyDarkTeal,
        ShinyDarkGreen,
        ShinyDarkPurple,
        DavesGlossyControls,
        WhistlerBlue,
        BureauBlack,
        BureauBlue,
        BubbleCreme,
        TwilightBlue,
        UXMusingsRed,
        UXMusingsGreen,
        UXMusingsRoughRed,
        UXMusingsRoughGreen,
        UXMusingsBubblyBlue,
    }
}
