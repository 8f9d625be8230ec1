// Stand-in for SharePoint Server 2019, a host program that is not here: a plain in-memory list template type.
namespace Microsoft.SharePoint
{
    public enum SPListTemplateType
    {
        DocumentLibrary = 101
    }
}
