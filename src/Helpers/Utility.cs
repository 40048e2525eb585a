using SelroTro.Komponenty.TreeList;

namespace ZbiorczeSkanowanieDostaw.Helpers
{
    public static class Utility
    {
        /// <summary>
        /// True if any cell in any row equals the value exactly, regardless of column.
        /// </summary>
        public static bool IsAlreadyOnGrid(ContainerListView clv,string lookingValue)
        {
            foreach (ContainerListViewItem item in clv.Items)
            {
                foreach (ContainerListViewSubItem subItem in item.SubItems)
                {
                    if(subItem.Text == lookingValue)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the smaller of the two; a fractional qtyNeeded is truncated when it is the
        /// smaller, e.g. 7 and 2.5 give 2.
        /// </summary>
        public static int GetQty(int qtyScanned, decimal qtyNeeded)
        {
            if ((qtyScanned == qtyNeeded) || (qtyScanned < qtyNeeded))
                return qtyScanned;
            return (int)qtyNeeded;
        }
    }
}
