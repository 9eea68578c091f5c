/*
 * Compares GenericItemReference values through their own Equals, for use in hashed collections.
 */
using System;
using System.Collections.Generic;
using ObjectStore.state;

namespace ObjectStore.util
{
    public class GenericItemReferenceComparer : IEqualityComparer<GenericItemReference>
    {
        public bool Equals(GenericItemReference g1, GenericItemReference g2)
        {
            // A null on either side, even on both, counts as unequal.
            if ((null == g1) || (null == g2))
                return false;
            return g1.Equals(g2);
        }
        public int GetHashCode(GenericItemReference g)
        {
            return base.GetHashCode();
        }
    }
}
