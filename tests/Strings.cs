using Gazette.Resources;

namespace Tests
{
    /// <summary>
    /// Reads Strings.resx, embedded under this type's full name.
    /// </summary>
    public class Strings
    {
        private readonly ResourceHelper _helper = new ResourceHelper(typeof(Strings));

        public string Greeting => _helper.GetString();

        public string Missing => _helper.GetString();
    }
}
