// Stand-in for SharePoint Server 2019, a host program that is not here: a plain in-memory range of compatibility levels, kept as its text.
namespace Microsoft.SharePoint
{
    public class SPCompatibilityRange
    {
        private readonly string _range;

        public SPCompatibilityRange(string range)
        {
            _range = range;
        }

        public override string ToString()
        {
            return _range;
        }
    }
}
