using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using LORNETEC.Core.DataModels;
using Xunit;

namespace Tests
{
    public class MainWindowTests
    {
        /// <summary>
        /// WPF does not run here, so the window's XAML is read as text: every binding path must
        /// lead through properties of MainDataModel, and the list shows a property of Device.
        /// </summary>
        [Fact]
        public void TheWindowsBindingsNameMembersOfTheModel()
        {
            var folder = Path.GetDirectoryName(typeof(MainWindowTests).Assembly.Location);
            var xaml = File.ReadAllText(Path.Combine(folder, "..", "..", "..", "..", "App", "MainWindow.xaml"));
            var paths = Regex.Matches(xaml, @"\{Binding ([\w.]+)").Cast<Match>().Select(match => match.Groups[1].Value).ToList();

            Assert.Equal(14, paths.Count);
            foreach (var path in paths)
            {
                var type = typeof(MainDataModel);
                foreach (var name in path.Split('.'))
                {
                    var property = type.GetProperty(name);
                    Assert.True(property != null, $"{type.Name} has no {name} ({path})");
                    type = property.PropertyType;
                }
            }
            Assert.NotNull(typeof(Device).GetProperty(Regex.Match(xaml, "DisplayMemberPath=\"(\\w+)\"").Groups[1].Value));
        }
    }
}
