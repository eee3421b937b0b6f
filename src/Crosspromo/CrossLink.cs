/*
 * Plain data for one cross-linked app: its name, bundle, promo and button text, link and icon URL.
 */
using System;

namespace Crosspromo
{
    public class CrossLink
    {
        public String AppName;
        public String BundleName;
        public String PromoText;
        public String ButtonText;
        public String ButtonURL;
        public String ImageURL;
    }
}
