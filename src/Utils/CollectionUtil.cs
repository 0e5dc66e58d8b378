/*
 * Appends each element of the source collection to the target by calling Add, in the order the
 * source enumerates them.
 */
using System.Collections.Generic;
using System.Collections;

namespace DorveRix.ZaldaTor.Utils
{
    public class CollectionUtil
    {
        public static void add<T>(ICollection<T> source, ICollection<T> target)
        {
            foreach (T o in source) {
                target.Add(o);
            }            
        }
    }
}
