/*
 * Declares the plug-in points of a JSON serializer. Readers are found by content type, and writers
 * by file extension or by Accept and Content-Type headers, with a default writer also exposed.
 * IJsonSerializable serves types that read and write themselves. JsonToken lists lexical token
 * kinds and is internal to the assembly. WriteDelegate lets a caller supply a typed writing
 * routine for values of T.
 */
using System;
using System.IO;
using System.Text;

namespace JsonFx.Json
{
    public interface IDataReader
    {
        string ContentType { get; }
        object Deserialize(TextReader input, Type data);
    }

    public interface IDataReaderProvider
    {
        IDataReader Find(string contentTypeHeader);
    }

    public interface IDataWriter
    {
        Encoding ContentEncoding { get; }
        string ContentType { get; }
        string FileExtension { get; }
        void Serialize(TextWriter output, object data);
    }

    public interface IDataWriterProvider
    {
        IDataWriter DefaultDataWriter { get; }
        IDataWriter Find(string extension);
        IDataWriter Find(string acceptHeader, string contentTypeHeader);
    }

    public interface IJsonSerializable
    {
        void ReadJson(JsonReader reader);
        void WriteJson(JsonWriter writer);
    }

    internal enum JsonToken
    {
        End,
        Undefined,
        Null,
        False,
        True,
        NaN,
        PositiveInfinity,
        NegativeInfinity,
        Number,
        String,
        ArrayStart,
        ArrayEnd,
        ObjectStart,
        ObjectEnd,
        NameDelim,
        ValueDelim,
        UnquotedName,
    }

    public delegate void WriteDelegate<T>(JsonWriter writer, T value);
}
