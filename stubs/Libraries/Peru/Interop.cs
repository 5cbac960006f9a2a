// Stand-in for Peru.Interop of the outside library Peru: conversions between native paths and
// Peru.Uri, and file system queries. The class System below hides the System namespace in this
// namespace, hence global::System.
namespace Peru.Interop
{
    public class Uri : Peru.Uri
    {
        public Uri(string sPath)
            : base(sPath)
        {
        }
    }

    public static class Pathes
    {
        /// <summary>
        /// Returns null for an empty or invalid path.
        /// </summary>
        public static Uri NativePathToUri(string sPath)
        {
            if (string.IsNullOrEmpty(sPath))
                return null;
            try
            {
                return new Uri(sPath);
            }
            catch (global::System.Exception)
            {
                return null;
            }
        }

        public static string UriToNativePath(Peru.Uri uri)
        {
            return uri?.ToString();
        }
    }

    public static class System
    {
        public static bool FolderExists(Peru.Uri uri)
        {
            return uri != null && global::System.IO.Directory.Exists(uri.ToString());
        }
    }
}
