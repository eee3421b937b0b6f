/*
 * Plain data for one banner: its image URL, click link and bundle name.
 */
using System;

namespace Crosspromo
{
    public class Banner
    {
        public String ButtonURL;
        public String ImageURL;
        public String BundleName;
    }
}
