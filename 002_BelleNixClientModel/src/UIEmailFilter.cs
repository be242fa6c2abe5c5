/*
 * Self-nesting filter node: each node has a field, operator, type and value, plus a Condition, a
 * Not flag and child Rules of the same type, which form a tree.
 */
using System;
using System.Collections.Generic;

namespace BelleNix.Client.Model
{
    public class UIEmailFilter
    {
        public string Condition { get; set; }
        public string Field { get; set; }
        public string Label { get; set; }
        public bool Not { get; set; }
        public string Operator { get; set; }
        /// <summary>
        /// Null until assigned, because nothing initialises it.
        /// </summary>
        public List<UIEmailFilter> Rules { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// Typed as object, so it can hold any kind of value.
        /// </summary>
        public object Value { get; set; }
    }
}
