/*
 * Internal LitJson reflection metadata, a parsing-context enum, and exporter delegates that write
 * an object to a JsonWriter.
 */
using System;

namespace LitJson
{
    internal struct PropertyMetadata
    {
        public System.Reflection.MemberInfo Info;
        /// <summary>
        /// Tells whether Info describes a field, because Info is typed only as the general
        /// MemberInfo.
        /// </summary>
        public bool                         IsField;
        public Type                         Type;
    }

    internal enum Condition {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }
    /// <summary>
    /// The untyped form is internal; the generic form below is public and takes a strongly typed
    /// object.
    /// </summary>
    internal delegate void ExporterFunc (object obj, JsonWriter writer);
    public delegate void ExporterFunc<T> (T obj, JsonWriter writer);
}
