/*
 * Equality that tolerates nulls: two nulls are equal, exactly one null is unequal, otherwise the
 * first object's Equals decides.
 */
using System;
using System.Windows.Forms;

namespace DorveRix.ZaldaTor.Utils
{
    public class GeneralUtil
    {
        public static bool EqualsAllowingNull(object o1, object o2)
        {
            if (o1 == null)
            {
                return o2 == null;
            }
            else
            {
                if (o2 == null) return false;
                return o1.Equals(o2);
            }
        }
    }   
}
