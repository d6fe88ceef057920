/*
 * Provides an attached Theme property whose change handler loads a XAML resource dictionary and
 * makes it the only merged dictionary of the target's Resources. Resources is found by reflection,
 * so any object with such a property works; a null URI, a missing property or a non-dictionary
 * component leaves things unchanged.
 */
using System;
using System.Reflection;
using System.Windows;

namespace Gazette.Themes
{
    public static class ThemeManager
    {
        public static Theme GetTheme(DependencyObject d)
        {
            return (Theme)d.GetValue(ThemeProperty);
        }

        public static void SetTheme(DependencyObject d, Theme theme)
        {
            d.SetValue(ThemeProperty, theme);
        }

        public static void ApplyTheme(this Object o, Uri themeUri)
        {
            if (themeUri == null) return;

            var resourcesProperty = o.GetType().GetRuntimeProperty("Resources");
            if (!(resourcesProperty?.GetValue(o) is ResourceDictionary resource)) return;

            if (!(Application.LoadComponent(themeUri) is ResourceDictionary theme)) return;

            // Clearing first means a new theme replaces the old one instead of stacking on it, and
            // other merged dictionaries on that object go too.
            resource.MergedDictionaries.Clear();
            resource.MergedDictionaries.Add(theme);
        }

        public static void ApplyTheme(this Object o, Theme theme)
        {
            if (theme == Theme.None) return;

            // For example, ShinyRed becomes /Gazette;component/Themes/ShinyRed.xaml.
            ApplyTheme(o, new Uri($"/Gazette;component/Themes/{theme}.xaml", UriKind.Relative));
        }

        private static void OnThemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ApplyTheme(d, (Theme)e.NewValue);
        }

        /// <summary>
        /// Stripping Property from ThemeProperty registers the name Theme.
        /// </summary>
        public static readonly DependencyProperty ThemeProperty =
            DependencyProperty.RegisterAttached(
                nameof(ThemeProperty).Replace("Property", String.Empty),
                typeof(Theme),
                typeof(ThemeManager),
                new PropertyMetadata(Theme.None, OnThemeChanged));
    }
}
