/*
 * Encodes values as text in a first-in, first-out list. Each write appends the value's string
 * form, getData joins the entries with '|' after each one, and the string constructor splits such
 * text back into entries that the read methods take off the front. Reads must come in the same
 * order and types as the writes. The default constructor sets the thread culture to en-US so that
 * written floats use '.', as the invariant parse expects.
 */
using System;
using UnityEngine;
using System.Globalization;
using System.Threading;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class IOSARLANGA : System.Object
{
    [NonSerialized]
    public static char SEPARATOR_CHAR = '^';
    [NonSerialized]
    public static char SEPARATOR_VAR = '|';
    [NonSerialized]
    public static char SEPARATOR_DATA = '~';
    public int DEBUGBYTES = 0;
    [NonSerialized]
    private static bool DEBUG = false;   // let's make debugging info static because instances are not necessarily used consistently
    /// <summary>
    /// Holds the pending entries as strings; writes push at the end and reads shift from the front.
    /// </summary>
    private UnityScript.Lang.Array array;
    private bool cr /* cr = call registered? */ = false;
    public IOSARLANGA()
    {
        if (!cr)
            cr = true;
        // Affects the whole thread, not just this instance; the string concatenation in writeFloat
        // formats floats with this culture.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        array = new UnityScript.Lang.Array();
        DEBUGBYTES = 0;
    }
    public IOSARLANGA(string data)
    {
        if (!cr)
            cr = true;
        // Because getData ends with a separator, text such as "1|2|" splits into "1", "2" and a
        // final empty entry.
        string[] values = data.Split(SEPARATOR_VAR);
        array = new UnityScript.Lang.Array();
        for (int i = 0; i < values.Length; i++)
            array.Push( values[i] );
    }
    public virtual string getData()
    {
        string result = string.Empty;
        for( int i = 0; i < array.length; i++ )
            result = result + ((array[i] as string) + SEPARATOR_VAR);
        return result;
    }
    public virtual void writeByte(byte what)
    {
        array.Push( string.Empty + what );
        DEBUGBYTES++;
    }
    public virtual byte readByte()
    {
        string s = (string)array.Shift();
        if (DEBUG)
            Debug.Log("readByte: |"+s+"|");        
        return ((byte)(int.Parse(s, NumberFormatInfo.InvariantInfo)));
    }
    public virtual void writeInt(int what)
    {
        array.Push(string.Empty + what);
        DEBUGBYTES += 4;
    }
    public virtual int readInt()
    {
        string s = (string)array.Shift();
        if (DEBUG)
            Debug.Log("readInt: |"+s+"|");        
        return int.Parse(s, NumberFormatInfo.InvariantInfo);        
    }
    public virtual void writeFloat(float what)
    {
        array.Push(string.Empty + what);
        DEBUGBYTES += 4;
    }
    public virtual float readFloat()
    {        
        string s = (string)array.Shift();
        if (DEBUG)
            Debug.Log("readFloat: |"+s+"|");            
        return float.Parse(s, NumberFormatInfo.InvariantInfo);
    }
    public virtual void writeBoolean(bool what)
    {
        array.Push(string.Empty + (what ? 1 : 0));
        DEBUGBYTES++;
    }
    public virtual bool readBoolean()
    {
        string s = (string)array.Shift();
        if (DEBUG)
            Debug.Log("readBoolean: |"+s+"|");            
        return int.Parse(s, NumberFormatInfo.InvariantInfo) != 0;
    }
    public virtual void writeString(string what)
    {
        array.Push(string.Empty + what);
        // Counts the length plus one, so "abc" adds 4; the other writes add a fixed 1 or 4.
        DEBUGBYTES += 1 + what.Length;
    }
    public virtual string readString()
    {
        string s = (string)array.Shift();
        if (DEBUG)
            Debug.Log("readString: |"+s+"|");            
        return s;
    }
}
