/*
 * Declares the types the JSON mapping code shares: writer position states, untyped and generic
 * exporter and importer delegate shapes, a reflected member record, and a factory for wrappers.
 */
using System;
using System.Reflection;

using Newtonsoft.Json;

internal enum Condition
{
    InArray,
    InObject,
    NotAProperty,
    Property,
    Value
}
internal delegate void ExporterFunc (object obj, JsonWriter writer);
public delegate void ExporterFunc<T> (T obj, JsonWriter writer);
internal delegate object ImporterFunc (object input);
public delegate TValue ImporterFunc<TJson, TValue> (TJson input);
internal struct PropertyMetadata
{
    public MemberInfo Info;
    public bool       IsField;
    public Type       Type;
}
public delegate LitJson.IJsonWrapper WrapperFactory ();
