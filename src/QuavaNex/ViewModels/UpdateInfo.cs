/*
 * Data holder for update details: changelog lines, a URL, and a version as a list of integers.
 */
using System.Collections.Generic;

namespace QuavaNex.ViewModels
{
    public class UpdateInfo
    {
        public IList<string> changelog
        {
            get;
            set;
        }
        public string url
        {
            get;
            set;
        }
        public IList<int> version
        {
            get;
            set;
        }
    }
}
