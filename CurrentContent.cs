/*
 * Holds a public CanLeave callback field, null until something assigns it.
 */
using System;

namespace Dravovel
{
    public class CurrentContent
    {
        public Func<bool> CanLeave;
    }
}
