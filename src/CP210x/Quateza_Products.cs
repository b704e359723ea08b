/*
 * Keeps a fixed table of USB vendor and product ID pairs, each tagged with a group and with four
 * flags that say which settings of that device the user may change. Callers walk one group by a
 * 1-based index, using get_Product_Count as the upper bound and reading each entry with
 * get_Product_VID and get_Product_PID. They can also look up a VID/PID pair to ask about one flag.
 * Both lookups scan the table from the top and take the first row that matches. An index or pair
 * that matches nothing yields 0 or false rather than an error.
 */
namespace Quateza_Technology
{
    using System;

    /// <summary>
    /// The company's product catalogue: the VID and PID of each product in each group, and which
    /// of the adaptor lines each product lets the user change.
    /// </summary>
    internal class Products
    {
        /// <summary>
        /// Each catalogue row names one group, and the count and index lookups work within a single
        /// group.
        /// </summary>
        public enum Group
        {
            AXID,
            BRIDAVIA_AXID,
            BUS_MONITORS
        }

        private class Product
        {
            public Group Group;
            public ushort VID;
            public ushort PID;
            /// <summary>
            /// Each of the four flags is read by exactly one of the is..._Changeable methods.
            /// </summary>
            public bool Mode;
            public bool AXID;
            public bool Wakeup;
            public bool KeepAlive;

            public Product(Group Group, ushort VID, ushort PID, bool Mode, bool AXID, bool Wakeup, bool KeepAlive)
            {
                this.Group = Group;
                this.VID = VID;
                this.PID = PID;
                this.Mode = Mode;
                this.AXID = AXID;
                this.Wakeup = Wakeup;
                this.KeepAlive = KeepAlive;
            }
        }

        /// <summary>
        /// Row order matters. Index lookups number a group's rows in the order they appear here, so
        /// inserting a row shifts the indices of later rows in that group; for example, group AXID
        /// index 2 is PID 0x88A1. If a VID/PID pair appears twice, only its first row is ever
        /// found.
        /// </summary>
        private static readonly Product[] Catalogue =
        {
            //          group                 VID     PID     Mode   AXID   Wakeup KeepAlive
            new Product(Group.AXID,          0x10C4, 0x88A0, true,  true,  true,  true),
            new Product(Group.AXID,          0x10C4, 0x88A1, true,  true,  true,  true),
            new Product(Group.BRIDAVIA_AXID, 0x10C4, 0x88A8, true,  false, true,  true),
            new Product(Group.BUS_MONITORS,  0x10C4, 0x88B0, false, false, false, false)
        };

        /// <summary>
        /// Scans the whole table. For the rows above, AXID gives 2, BRIDAVIA_AXID gives 1 and
        /// BUS_MONITORS gives 1.
        /// </summary>
        public ushort get_Product_Count(Group Product_Group)
        {
            ushort count = 0;

            foreach (Product temp in Catalogue)
            {
                if (temp.Group == Product_Group)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Index runs from 1 to get_Product_Count; any other index gives null.
        /// </summary>
        private Product Find(Group Product_Group, ushort Index)
        {
            foreach (Product temp in Catalogue)
            {
                // Index is decremented only on rows of the wanted group, so it reaches 0 on the
                // Index-th such row. Example: AXID with Index 2 goes 2→1 on PID 0x88A0 and 1→0 on
                // 0x88A1. Index 0 wraps to 65535 on the first decrement and cannot reach 0 within
                // four rows, so the result is null.
                if (temp.Group == Product_Group && --Index == 0)
                {
                    return temp;
                }
            }
            return null;
        }

        private Product Find(ushort VID, ushort PID)
        {
            foreach (Product temp in Catalogue)
            {
                // Group plays no part here, so a pair is found whatever its group.
                if (temp.VID == VID && temp.PID == PID)
                {
                    return temp;
                }
            }
            return null;
        }

        public ushort get_Product_VID(Group Product_Group, ushort Index)
        {
            Product temp = Find(Product_Group, Index);

            // An index outside 1..count gives 0, and that 0 is the only sign of a bad index.
            return (temp == null) ? (ushort)0 : temp.VID;
        }

        public ushort get_Product_PID(Group Product_Group, ushort Index)
        {
            Product temp = Find(Product_Group, Index);

            return (temp == null) ? (ushort)0 : temp.PID;
        }

        public bool isMode_Changeable(ushort VID, ushort PID)
        {
            Product temp = Find(VID, PID);

            // A pair that is not in the table counts as not changeable. Example: 0x10C4/0x88A8
            // passes here but fails isAXID_Changeable, because that row's AXID flag is false.
            return (temp != null) && temp.Mode;
        }

        public bool isAXID_Changeable(ushort VID, ushort PID)
        {
            Product temp = Find(VID, PID);

            return (temp != null) && temp.AXID;
        }

        public bool isWakeup_Changeable(ushort VID, ushort PID)
        {
            Product temp = Find(VID, PID);

            return (temp != null) && temp.Wakeup;
        }

        public bool isKeepAlive_Changeable(ushort VID, ushort PID)
        {
            Product temp = Find(VID, PID);

            return (temp != null) && temp.KeepAlive;
        }
    }
}
