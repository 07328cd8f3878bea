// Stand-in for MsgPack's ObjectPacker: an object's public instance fields are packed as a msgpack map keyed by
// field name (nested objects, arrays, lists and dictionaries likewise), written and read with the MessagePack package.
// Unpacking fills the fields of the asked type that the map names and skips the other keys.
using System;
using System.Buffers;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using MessagePack;

public class ObjectPacker
{
	static readonly ConcurrentDictionary<Type, Dictionary<string, FieldInfo>> msFields = new ConcurrentDictionary<Type, Dictionary<string, FieldInfo>>();

	static Dictionary<string, FieldInfo> Fields(Type t)
	{
		return msFields.GetOrAdd(t, type =>
		{
			var map = new Dictionary<string, FieldInfo>();
			foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
				if (!f.IsInitOnly && !map.ContainsKey(f.Name)) map[f.Name] = f;
			return map;
		});
	}

	public byte[] Pack(object o)
	{
		var buf = new ArrayBufferWriter<byte>();
		var w = new MessagePackWriter(buf);
		Write(ref w, o);
		w.Flush();
		return buf.WrittenSpan.ToArray();
	}

	public object Unpack(Type type, byte[] buf, int offset, int size)
	{
		var r = new MessagePackReader(new ReadOnlyMemory<byte>(buf, offset, size));
		return Read(ref r, type);
	}

	static void Write(ref MessagePackWriter w, object o)
	{
		if (o == null) { w.WriteNil(); return; }
		Type t = o.GetType();
		switch (Type.GetTypeCode(t))
		{
			case TypeCode.Boolean: w.Write((bool)o); return;
			case TypeCode.String: w.Write((string)o); return;
			case TypeCode.Single: w.Write((float)o); return;
			case TypeCode.Double: w.Write((double)o); return;
			case TypeCode.UInt64: w.Write(Convert.ToUInt64(o)); return;
			case TypeCode.Char: case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
			case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: w.Write(Convert.ToInt64(o)); return;
		}
		if (o is IDictionary dict)
		{
			w.WriteMapHeader(dict.Count);
			foreach (DictionaryEntry e in dict) { Write(ref w, e.Key); Write(ref w, e.Value); }
		}
		else if (o is IList list)
		{
			w.WriteArrayHeader(list.Count);
			foreach (object e in list) Write(ref w, e);
		}
		else
		{
			var fields = Fields(t);
			w.WriteMapHeader(fields.Count);
			foreach (var f in fields) { w.Write(f.Key); Write(ref w, f.Value.GetValue(o)); }
		}
	}

	static object Read(ref MessagePackReader r, Type t)
	{
		if (r.TryReadNil()) return t.IsValueType ? Activator.CreateInstance(t) : null;
		if (t == typeof(object)) return MessagePackSerializer.Deserialize<object>(ref r);
		if (t.IsEnum) return Enum.ToObject(t, r.ReadInt64());
		switch (Type.GetTypeCode(t))
		{
			case TypeCode.Boolean: return r.ReadBoolean();
			case TypeCode.String: return r.ReadString();
			case TypeCode.Single: return r.ReadSingle();
			case TypeCode.Double: return r.ReadDouble();
			case TypeCode.UInt64: return r.ReadUInt64();
			case TypeCode.Char: case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
			case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: return Convert.ChangeType(r.ReadInt64(), t);
		}
		if (t.IsArray)
		{
			Array arr = Array.CreateInstance(t.GetElementType(), r.ReadArrayHeader());
			for (int i = 0; i < arr.Length; i++) arr.SetValue(Read(ref r, t.GetElementType()), i);
			return arr;
		}
		Type[] args = t.IsGenericType ? t.GetGenericArguments() : new[] { typeof(object), typeof(object) };
		if (typeof(IDictionary).IsAssignableFrom(t))
		{
			var dict = (IDictionary)Activator.CreateInstance(t);
			for (int n = r.ReadMapHeader(); n > 0; n--) { object k = Read(ref r, args[0]); dict[k] = Read(ref r, args[1]); }
			return dict;
		}
		if (typeof(IList).IsAssignableFrom(t))
		{
			var list = (IList)Activator.CreateInstance(t);
			for (int n = r.ReadArrayHeader(); n > 0; n--) list.Add(Read(ref r, args[0]));
			return list;
		}
		object o = t.IsValueType || t.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) != null
			? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		var fields = Fields(t);
		for (int n = r.ReadMapHeader(); n > 0; n--)
		{
			if (fields.TryGetValue(r.ReadString(), out FieldInfo f)) f.SetValue(o, Read(ref r, f.FieldType));
			else r.Skip();
		}
		return o;
	}
}
