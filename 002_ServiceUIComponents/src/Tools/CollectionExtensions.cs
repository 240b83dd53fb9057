using System.Collections.Generic;
using System.Linq;


namespace ServiceUI.Components.Tools
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Compares as sets with equal length, so duplicates are not matched: {1,1,2} and {1,2,2}
        /// count as the same.
        /// </summary>
        public static bool IsSame<T>(this IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first.Count() != second.Count()) return false;
            
            // Each element in `first` is also in `second`
            foreach (var val in first)
            {
                if (!second.Contains(val)) 
                    return false;
            }

            // Each element in `second` is also in `first`
            foreach (var val in second)
            {
                if (!first.Contains(val)) 
                    return false;
            }

            return true;
        }
    }
}
