/*
 * Adds List-style FindIndex to ObservableCollection. The two shorter overloads delegate to the
 * three-argument one, which does the clamping and the scan.
 */
using System;
using System.Collections.ObjectModel;

namespace RennoVik.Core.Entities.Extensions
{
    public static class ObservableCollectionExtensions
    {

        public static int FindIndex<T>(this ObservableCollection<T> ts, Predicate<T> match)
        {
            return ts.FindIndex(0, ts.Count, match);
        }

        public static int FindIndex<T>(this ObservableCollection<T> ts, int startIndex, Predicate<T> match)
        {
            return ts.FindIndex(startIndex, ts.Count, match);
        }

        /// <summary>
        /// A negative start becomes 0, count is capped at Count, and the scan also stops at the
        /// end. With 5 items, start 3 and count 10, it tests indexes 3 and 4 and returns -1 if
        /// neither matches.
        /// </summary>
        public static int FindIndex<T>(this ObservableCollection<T> ts, int startIndex, int count, Predicate<T> match)
        {

            if (startIndex < 0)
                startIndex = 0;

            if (count > ts.Count)
                count = ts.Count;

            for (int i = startIndex; i < startIndex + count && i < ts.Count; i++)
            {
                if (match(ts[i])) 
                    return i;
            }

            return -1;
        }

    }
}
