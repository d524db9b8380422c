// Stand-in for SimpleSQL's column attributes (asset-store package): sqlite-net's own where it has them.
using System;

namespace SimpleSQL
{
    public class PrimaryKeyAttribute : SQLite.PrimaryKeyAttribute { }
    public class NotNullAttribute : SQLite.NotNullAttribute { }
    public class MaxLengthAttribute : SQLite.MaxLengthAttribute { public MaxLengthAttribute(int length) : base(length) { } }

    // The column's default value; sqlite-net has no such attribute.
    [AttributeUsage(AttributeTargets.Property)]
    public class DefaultAttribute : Attribute
    {
        public object Value { get; }
        public DefaultAttribute(object value) { Value = value; }
    }
}
