/*
 * Copies values between plain objects and SmartFoxServer data by reflection over each object's
 * public fields, and reads a count-prefixed array from raw bytes. Fields can be mapped to
 * ISFSObject keys by position ("0", "1", ...) or by field name, or packed back to back into a
 * ByteArray through DSWriteBuffer and unpacked with DSReadBuffer. Only byte, short, int, string,
 * float and long fields take part; fields of other types are skipped. Keys and byte layout come
 * from the order GetFields returns, so writer and reader must use the same type for the fields to
 * line up.
 */
using System;
using UnityEngine;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using System.Reflection;

public class SFSObjectUtil
{
	static System.Text.Encoding encoding = System.Text.Encoding.UTF8;

	/// <summary>
	/// A null container counts as not holding the key, so the getters below never call into a null
	/// object.
	/// </summary>
	static bool continsKey( ISFSObject obj, string key )
	{
		if (obj == null) return false;
		return obj.ContainsKey(key);
	}

	/// <summary>
	/// These getters return the type's default (0, 0.0f, or string.Empty for GetString) when obj is
	/// null or lacks the key. A caller therefore cannot tell a missing key from a stored zero.
	/// </summary>
	public static byte GetByte( ISFSObject obj, string key )
	{
		if (continsKey(obj, key)) return obj.GetByte(key);
		return 0;
	}

	public static short GetShort( ISFSObject obj, string key )
	{
		if (continsKey(obj, key)) return obj.GetShort(key);
		return 0;
	}

	public static int GetInt( ISFSObject obj, string key )
	{
		if (continsKey(obj, key)) return obj.GetInt(key);
		return 0;
	}

	public static long GetLong( ISFSObject obj, string key )
	{
		if (continsKey(obj, key)) return obj.GetLong(key);
		return 0;
	}

	public static float GetFloat( ISFSObject obj, string key )
	{
		if (continsKey(obj, key)) return obj.GetFloat(key);
		return 0.0f;
	}

	public static string GetString( ISFSObject obj, string key )
	{
		if (continsKey(obj, key)) return obj.GetUtfString(key);
		return string.Empty;
	}

	#region SFSObject 공통화 영역.
	/// <summary>
	/// Field i is read from the key i.ToString(), so the first public field comes from "0" and the
	/// third from "2". The same instance is filled in and returned, and fields of unhandled types
	/// keep their current values.
	/// </summary>
	public static object setSFSObjectToObjectData( ISFSObject obj, object data )
	{
		if (data == null || obj == null) return null;
		Type type = data.GetType ();	// 컨텐츠타입에서 Get
		FieldInfo[] infos = type.GetFields ();
		for (var i = 0; i < infos.Length; i++) {
			setObjectData (infos [i], i.ToString (), data, obj);
		}
		return data;
	}

	/// <summary>
	/// Same as the positional version, but each field is read from the key equal to its own name.
	/// </summary>
	public static object setSFSObjectToObjectDataName( ISFSObject obj, object data )
	{
		if (data == null || obj == null) return null;
		Type type = data.GetType ();	// 컨텐츠타입에서 Get
		FieldInfo[] infos = type.GetFields ();
		for (var i = 0; i < infos.Length; i++) {
			setObjectData (infos [i], infos [i].Name, data, obj);
		}
		return data;
	}

	/// <summary>
	/// Dispatch is on the exact field type. Any exception from a get or a SetValue is rethrown as a
	/// plain Exception with a fixed message.
	/// </summary>
	private static void setObjectData (FieldInfo field, string index, object data, ISFSObject sfsObject)
	{
		try {
			if (field.FieldType == typeof(byte)) {				
				field.SetValue (data, sfsObject.GetByte (index));
			} else if (field.FieldType == typeof(short)) {				
				field.SetValue (data, sfsObject.GetShort (index));
			} else if (field.FieldType == typeof(int)) {				
				field.SetValue (data, sfsObject.GetInt (index));
			} else if (field.FieldType == typeof(string)) {				
				field.SetValue (data, sfsObject.GetUtfString (index));
			} else if (field.FieldType == typeof(float)) {				
				field.SetValue (data, sfsObject.GetFloat (index));
			} else if (field.FieldType == typeof(long)) {				
				field.SetValue (data, sfsObject.GetLong (index));
			}
		} catch (Exception e) {
			throw new Exception ("Exception!! setObjectData");
		}
	}
	#endregion

	#region 데이터를 SFSObject로 만듬.
	/// <summary>
	/// Writes under the same positional keys that setSFSObjectToObjectData reads, so passing the
	/// result to that method for the same type restores the fields.
	/// </summary>
	public static SFSObject setObjectDataToSFSObject( object data, SFSObject obj )
	{		
		Type type = data.GetType ();	// 컨텐츠타입에서 Get
		FieldInfo[] infos = type.GetFields ();
		for (var i = 0; i < infos.Length; i++) {
			setSFSObject (infos [i], i.ToString (), data, obj);
		}
		return obj;
	}

	/// <summary>
	/// Each cast unboxes the field value, which works because the branch already matched the
	/// field's exact type.
	/// </summary>
	private static void setSFSObject( FieldInfo field, string index, object data, SFSObject obj )
	{		
		try {
			if (field.FieldType == typeof(byte)) {				
				obj.PutByte (index, (byte)field.GetValue (data));
			} else if (field.FieldType == typeof(short)) {				
				obj.PutShort (index, (short)field.GetValue (data));
			} else if (field.FieldType == typeof(int)) {				
				obj.PutInt (index, (int)field.GetValue (data));
			} else if (field.FieldType == typeof(string)) {				
				obj.PutUtfString (index, (string)field.GetValue (data));
			} else if (field.FieldType == typeof(float)) {				
				obj.PutFloat (index, (float)field.GetValue (data));
			} else if (field.FieldType == typeof(long)) {				
				obj.PutLong (index, (long)field.GetValue (data));
			}
		} catch (Exception e) {
			throw new Exception ("Exception!! setSFSObject");
		}
	}
	#endregion

	#region 클래스 -> ByteArray 변환
	/// <summary>
	/// Fields are written with no names or tags, so the byte layout is purely field order. The
	/// finished buffer is then appended to the array in one WriteBytes call.
	/// </summary>
	public static ByteArray getObjectToByteArray( object data, ByteArray array )
	{		
		if (data == null || array == null) return null;
		FieldInfo[] infos = data.GetType ().GetFields ();
		DSWriteBuffer wb = new DSWriteBuffer ();
		for (var i = 0; i < infos.Length; i++) {			
			setByteArray (infos [i], data, wb);
		}
		array.WriteBytes (wb.getData ());
		return array;
	}

	private static void setByteArray( FieldInfo field, object data, DSWriteBuffer buffer )
	{
		try {
			if (field.FieldType == typeof(byte)) {				
				buffer.write ((byte)field.GetValue (data));
			} else if (field.FieldType == typeof(short)) {				
				buffer.writeShort ((short)field.GetValue (data));
			} else if (field.FieldType == typeof(int)) {			
				buffer.writeInt ((int)field.GetValue (data));
			} else if (field.FieldType == typeof(string)) {				
				string str = (string)field.GetValue (data);
				// A string is stored as an int holding its UTF-8 byte count, followed by those
				// bytes. The count is in bytes, not characters: "é" is written as a count of 2
				// followed by 2 bytes.
				buffer.writeInt( encoding.GetByteCount(str));
				buffer.write( encoding.GetBytes(str));
			} else if (field.FieldType == typeof(float)) {				
				buffer.writeFloat ((float)field.GetValue (data));
			} else if (field.FieldType == typeof(long)) {				
				buffer.writeLong ((long)field.GetValue (data));
			}
		} catch (Exception e) {
			throw new Exception ("Exception!! setByteArray");
		}
	}
	#endregion

	#region ByteArray -> 클래스 변환
	/// <summary>
	/// Reads from the start of array.Bytes and consumes fields in the same order and widths that
	/// getObjectToByteArray wrote them.
	/// </summary>
	public static object getByteArrayToObject( ByteArray array, object data )
	{		
		if (data == null || array == null) return null;
		Type type = data.GetType();	// 컨텐츠타입에서 Get
		FieldInfo[] infos = type.GetFields ();
		DSReadBuffer buffer = new DSReadBuffer( array.Bytes );
		for (var i = 0; i < infos.Length; i++) {			
			setObjectData (infos [i], buffer, data);
		}
		buffer.Dispose();
		return data;
	}

	private static void setObjectData( FieldInfo field, DSReadBuffer buffer, object data )
	{
		try {
			if (field.FieldType == typeof(byte)) {				
				field.SetValue (data, buffer.Get());
			} else if (field.FieldType == typeof(short)) {				
				field.SetValue (data, buffer.GetShort());
			} else if (field.FieldType == typeof(int)) {				
				field.SetValue (data, buffer.GetInt() );
			} else if (field.FieldType == typeof(string)) {
				// Reads the length prefix written by setByteArray. A zero length gives
				// string.Empty and reads no further bytes.
				int length = buffer.GetInt();
				if (length == 0) {
					field.SetValue (data, string.Empty);
				} else {
					byte[] bytes = buffer.Get(length);
					field.SetValue (data, encoding.GetString(bytes));
				}
			} else if (field.FieldType == typeof(float)) {				
				field.SetValue (data, buffer.GetFloat());
			} else if (field.FieldType == typeof(long)) {				
				field.SetValue (data, buffer.GetLong() );
			}
		} catch (Exception e) {
			throw new Exception ("Exception!! setObjectData");
		}
	}
	#endregion

	/// <summary>
	/// Expects an int element count followed by that many elements of one type. For example, a
	/// count of 2 followed by two ints produces an int[2].
	/// </summary>
	public static Array getObject( ByteArray array, Type type )
	{
		byte[] source = array.Bytes;
		DSReadBuffer buffer = new DSReadBuffer( source );
		int length = buffer.GetInt();
		// A negative count, or one larger than the total byte length of the source, is rejected
		// before the array is allocated.
		if (length < 0 || length > source.Length) {
			throw new Exception ("Exception!! getObject");
		}
		Array arr = Array.CreateInstance( type, length );
		// For a type outside the six handled ones, the array is still created, but its elements
		// stay at their defaults and no bytes are consumed.
		for (var i = 0; i < length; i++) {
			if (type == typeof(byte)) {				
				arr.SetValue (buffer.Get(), i);
			} else if (type == typeof(short)) {				
				arr.SetValue (buffer.GetShort(), i);
			} else if (type == typeof(int)) {				
				arr.SetValue (buffer.GetInt(), i);
			} else if (type == typeof(string)) {
				// Each string element carries its own byte-length prefix, checked against the same
				// bounds as the element count.
				int length2 = buffer.GetInt();
				if (length2 < 0 || length2 > source.Length) {
					throw new Exception ("Exception!! getObject");
				}
				if (length2 == 0) {
					arr.SetValue (string.Empty, i);
				} else {					
					byte[] bytes = buffer.Get(length2);
					arr.SetValue (encoding.GetString(bytes), i);
				}
			} else if (type == typeof(float)) {				
				arr.SetValue (buffer.GetFloat(), i);
			} else if (type == typeof(long)) {				
				arr.SetValue (buffer.GetLong(), i);
			}
		}
		return arr;
	}

}
