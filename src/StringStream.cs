/*
 * Reads big-endian integers from a string whose characters are taken as bytes, advancing one
 * shared position with each read.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class StringStream
{
	public int pos;
	
	public byte[] data;
	
	public StringStream(string sData)
	{
		char[] a = sData.ToCharArray(0, Extensions.get_length(sData));
		data = new byte[Extensions.get_length(sData)];
		for (int i = 0; i < a.Length; i++)
		{
			// Each character must be at most 255, or Convert.ToByte throws.
			data[i] = Convert.ToByte(a[i]);
		}
	}
	
	public virtual int readByte()
	{
		return data[pos++];
	}
	
	public virtual int readShort()
	{
		// High byte first: bytes 1 and 44 give 300.
		int high = data[pos++] << 8;
		return high | data[pos++];
	}
	
	public virtual int readInt()
	{
		int value = data[pos++] << 24;
		value = value | data[pos++] << 16;
		value = value | data[pos++] << 8;
		return value | data[pos++];
	}
	
	public virtual int readUnsignedByte()
	{
		return data[pos++];
	}
	
	public virtual int readUnsignedShort()
	{
		int high = data[pos++] << 8;
		return high | data[pos++];
	}
	
	public virtual void skipBytes(int count)
	{
		// Has no bounds check; a later read past the end throws IndexOutOfRangeException.
		pos += count;
	}
}
