// Stand-in for the outside library Portal: the types that IUploader names. Nothing in this
// program uploads, so they are empty.
namespace Portal
{
    public class Portal
    {
    }

    public class Album
    {
    }

    public class AlbumList
    {
    }
}
