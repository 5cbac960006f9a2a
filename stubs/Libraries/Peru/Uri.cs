// Stand-in for Peru.Uri of the outside library Peru: the location of a file or folder. Two for
// the same location are equal.
using System;
using System.IO;

namespace Peru
{
    public class Uri
    {
        private readonly string m_sPath;

        protected Uri(string sPath)
        {
            m_sPath = Path.GetFullPath(sPath);
        }

        public override bool Equals(object obj)
        {
            Uri other = obj as Uri;
            return other != null && string.Equals(m_sPath, other.m_sPath, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(m_sPath);
        }

        public override string ToString()
        {
            return m_sPath;
        }
    }
}
