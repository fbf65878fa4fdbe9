// Stand-in for the script runtime (UnityScript.Lang): Array, Extensions, UnityBuiltins, UnityRuntimeServices.
using System;
using System.Collections;
using System.Globalization;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	// The scripts' dynamic list: grows when an index past its end is set.
	public partial class Array : CollectionBase
	{
		public Array() { }

		// n slots, all null.
		public Array(int capacity)
		{
			for (int i = 0; i < capacity; i++) InnerList.Add(null);
		}

		public Array(params object[] items)
		{
			if (items != null) InnerList.AddRange(items);
		}

		public Array(IEnumerable collection)
		{
			foreach (object item in collection) InnerList.Add(item);
		}

		public static implicit operator Array(System.Array array)
		{
			return array == null ? null : new Array((IEnumerable)array);
		}

		public object this[int index]
		{
			get { return InnerList[index]; }
			set
			{
				while (InnerList.Count <= index) InnerList.Add(null);
				InnerList[index] = value;
			}
		}

		public int length
		{
			get { return InnerList.Count; }
			set
			{
				if (value < InnerList.Count) InnerList.RemoveRange(value, InnerList.Count - value);
				while (InnerList.Count < value) InnerList.Add(null);
			}
		}

		public int Add(object value) { return InnerList.Add(value); }

		public int Push(object value) { InnerList.Add(value); return InnerList.Count; }
		public int push(object value) { return Push(value); }

		public object Pop()
		{
			object last = InnerList[InnerList.Count - 1];
			InnerList.RemoveAt(InnerList.Count - 1);
			return last;
		}
		public object pop() { return Pop(); }

		public object Shift()
		{
			object first = InnerList[0];
			InnerList.RemoveAt(0);
			return first;
		}
		public object shift() { return Shift(); }

		public void Remove(object value) { InnerList.Remove(value); }
		public void remove(object value) { Remove(value); }

		public void clear() { Clear(); }

		public override string ToString()
		{
			string[] parts = new string[InnerList.Count];
			for (int i = 0; i < parts.Length; i++) parts[i] = InnerList[i] == null ? string.Empty : InnerList[i].ToString();
			return string.Join(",", parts);
		}
	}

	public static partial class Extensions
	{
		public static int get_length(System.Array array) { return array.Length; }
		public static int get_length(string value) { return value.Length; }
	}

	public static partial class UnityBuiltins
	{
		public static int parseInt(string value) { return int.Parse(value, CultureInfo.InvariantCulture); }
		public static int parseInt(float value) { return (int)value; }
		public static int parseInt(double value) { return (int)value; }
		public static int parseInt(int value) { return value; }
	}

	public static partial class UnityRuntimeServices
	{
		// Walks a list by position so Update can write the loop variable back into it.
		class ListUpdateableEnumerator : IEnumerator
		{
			readonly IList list;
			int index = -1;

			public ListUpdateableEnumerator(IList list) { this.list = list; }

			public object Current { get { return list[index]; } }
			public bool MoveNext() { return ++index < list.Count; }
			public void Reset() { index = -1; }

			public void Update(object newValue)
			{
				if (list is System.Array)
					newValue = RuntimeServices.Coerce(newValue, list.GetType().GetElementType());
				list[index] = newValue;
			}
		}

		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj == null) throw new NullReferenceException("Enumeration of null");
			if (obj is IList) return new ListUpdateableEnumerator((IList)obj);
			if (obj is IEnumerable) return ((IEnumerable)obj).GetEnumerator();
			if (obj is IEnumerator) return (IEnumerator)obj;
			throw new InvalidCastException(obj.GetType().FullName + " is not enumerable");
		}

		public static void Update(IEnumerator enumerator, object newValue)
		{
			if (enumerator is ListUpdateableEnumerator) ((ListUpdateableEnumerator)enumerator).Update(newValue);
		}

		public static object GetProperty(object target, string name)
		{
			if (name == "length" && target is System.Array) return Extensions.get_length((System.Array)target);
			if (name == "length" && target is string) return Extensions.get_length((string)target);
			return RuntimeServices.GetProperty(target, name);
		}

		public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
		{
			return RuntimeServices.Invoke(target, name, args);
		}
	}
}
