/*
 * Reads the Gazette assembly's Gazette.g.resources stream, where WPF keeps compiled XAML, and
 * checks that it holds themes/generic.baml and, for each Theme value except None, a BAML file
 * named by the lower-cased value, so a value X needs themes/x.baml.
 */
using System;
using System.Collections;
using System.Linq;
using System.Resources;
using Gazette.Themes;
using Xunit;

namespace Tests
{
    public class ThemeResourceTests
    {
        [Fact]
        public void GazetteHoldsTheGenericStylesAndADictionaryForEveryTheme()
        {
            var assembly = typeof(Theme).Assembly;
            using (var reader = new ResourceReader(assembly.GetManifestResourceStream("Gazette.g.resources")))
            {
                var keys = reader.Cast<DictionaryEntry>().Select(entry => (string)entry.Key).ToList();

                Assert.Contains("themes/generic.baml", keys);
                foreach (var theme in Enum.GetValues(typeof(Theme)).Cast<Theme>().Where(theme => theme != Theme.None))
                {
                    Assert.Contains($"themes/{theme.ToString().ToLowerInvariant()}.baml", keys);
                }
            }
        }
    }
}
