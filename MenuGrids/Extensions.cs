/*
 * Extension helpers that turn strings or integers into enum values and build the cross product of
 * several sequences.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dravovel.MenuGrids
{
    public static class Extensions
    {
        public static T ToEnum<T>(this string data) where T : struct
        {
            T tryEnumValue;
            // Parsing ignores case, and IsDefined rejects parsed values with no named member, such
            // as "99", so those return default.
            if (System.Enum.TryParse(data, true, out tryEnumValue) && System.Enum.IsDefined(typeof(T), tryEnumValue))
            {
                return tryEnumValue;
            }

            return default;
        }

        public static T ToEnum<T>(this int data) where T : struct => (T) System.Enum.ToObject(typeof(T), data);

        /// <summary>
        /// The fold starts from one empty tuple, and each step appends every element of the next
        /// sequence to each tuple so far, so {1,2},{a} gives [1,a],[2,a].
        /// </summary>
        public static IEnumerable<IEnumerable<T>> CrossProduct<T>(this IEnumerable<IEnumerable<T>> source) => source.Aggregate(
            (IEnumerable<IEnumerable<T>>) new[] { Enumerable.Empty<T>() },
            (acc, src) => from x in src from a in acc select a.Concat(new[] { x }));
    }
}
