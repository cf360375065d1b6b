using System.Collections;

namespace NetMf.CommonExtensions
{
    /// <summary>
    /// Adds range helpers to ArrayList, which this framework does not provide.
    /// </summary>
    public static class ArrayListExtensions
    {
        /// <summary>
        /// Add an range of members to the end of the System.Collections.ArrayList.
        /// </summary>
        /// <param name="list">System.Collections.ArrayList that holds objects.</param>
        /// <param name="arr">Array of members that needs to be added</param>
        public static void AddRange(this ArrayList list, System.Array arr)
        {
            foreach (var member in arr)
            {
                list.Add(member);
            }
        }

        /// <summary>
        /// Removes the specified amount of elements starting from a specified position from the ArrayList. 
        /// </summary>
        /// <param name="list">List to remove elements from</param>
        /// <param name="index">Starting index</param>
        /// <param name="count">Count of members to be removed</param>
        public static void RemoveRange(this ArrayList list, int index, int count)
        {
            // Removing repeatedly at the same index shifts the following items down, so count
            // items starting at index are removed. Fewer than count items left makes RemoveAt
            // throw partway, leaving earlier removals done.
            for (var i = 0; i < count; i++)
            {
                list.RemoveAt(index);
            }
        }
    }
}
