// Stand-in for the script runtime (Boo.Lang.Runtime.RuntimeServices): late-bound operations by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Boo.Lang.Runtime
{
	public static partial class RuntimeServices
	{
		const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		const BindingFlags AllStatic = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;

		// ---- numbers ----

		static bool IsNumber(object value)
		{
			return value != null && IsNumericType(value.GetType());
		}

		static bool IsNumericType(Type type)
		{
			if (type.IsEnum) return true;
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
				case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
				case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
					return true;
			}
			return false;
		}

		static bool IsFloating(object value)
		{
			TypeCode code = ((IConvertible)value).GetTypeCode();
			return code == TypeCode.Single || code == TypeCode.Double || code == TypeCode.Decimal;
		}

		// Converts a boxed number to a numeric (or enum) type the way a cast does: floats truncate.
		static object ConvertNumber(object value, Type type)
		{
			Type target = type.IsEnum ? Enum.GetUnderlyingType(type) : type;
			object result;
			if (IsFloating(value))
			{
				double d = Convert.ToDouble(value);
				switch (Type.GetTypeCode(target))
				{
					case TypeCode.SByte: result = unchecked((sbyte)(long)d); break;
					case TypeCode.Byte: result = unchecked((byte)(long)d); break;
					case TypeCode.Int16: result = unchecked((short)(long)d); break;
					case TypeCode.UInt16: result = unchecked((ushort)(long)d); break;
					case TypeCode.Int32: result = unchecked((int)(long)d); break;
					case TypeCode.UInt32: result = unchecked((uint)(long)d); break;
					case TypeCode.Int64: result = (long)d; break;
					case TypeCode.UInt64: result = (ulong)d; break;
					case TypeCode.Single: result = (float)d; break;
					case TypeCode.Double: result = d; break;
					default: result = Convert.ToDecimal(value); break;
				}
			}
			else
			{
				long l = ((IConvertible)value).GetTypeCode() == TypeCode.UInt64 ? unchecked((long)Convert.ToUInt64(value)) : Convert.ToInt64(value);
				switch (Type.GetTypeCode(target))
				{
					case TypeCode.SByte: result = unchecked((sbyte)l); break;
					case TypeCode.Byte: result = unchecked((byte)l); break;
					case TypeCode.Int16: result = unchecked((short)l); break;
					case TypeCode.UInt16: result = unchecked((ushort)l); break;
					case TypeCode.Int32: result = unchecked((int)l); break;
					case TypeCode.UInt32: result = unchecked((uint)l); break;
					case TypeCode.Int64: result = l; break;
					case TypeCode.UInt64: result = unchecked((ulong)l); break;
					case TypeCode.Single: result = (float)l; break;
					case TypeCode.Double: result = (double)l; break;
					default: result = (decimal)l; break;
				}
			}
			return type.IsEnum ? Enum.ToObject(type, result) : result;
		}

		public static float UnboxSingle(object value)
		{
			return (float)ConvertNumber(value, typeof(float));
		}

		public static int UnboxInt32(object value)
		{
			return (int)ConvertNumber(value, typeof(int));
		}

		// ---- truth and equality ----

		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool) return (bool)value;
			if (IsNumber(value)) return Convert.ToDouble(value) != 0.0;
			MethodInfo implicitBool = FindConversion(value.GetType(), value.GetType(), typeof(bool));
			if (implicitBool != null) return (bool)implicitBool.Invoke(null, new object[] { value });
			return true;
		}

		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (ReferenceEquals(lhs, rhs)) return true;
			MethodInfo userOperator = FindOperator("op_Equality", lhs, rhs);
			if (userOperator != null) return ToBool(InvokeMethod(userOperator, null, new object[] { lhs, rhs }));
			if (lhs == null || rhs == null) return false;
			if (IsNumber(lhs) && IsNumber(rhs)) return CompareNumbers(lhs, rhs) == 0;
			if (lhs is Enum && IsNumber(rhs)) return Convert.ToInt64(lhs) == Convert.ToInt64(rhs);
			if (rhs is Enum && IsNumber(lhs)) return Convert.ToInt64(lhs) == Convert.ToInt64(rhs);
			return lhs.Equals(rhs);
		}

		public static bool op_Equality(System.Array lhs, System.Array rhs)
		{
			if (ReferenceEquals(lhs, rhs)) return true;
			if (lhs == null || rhs == null || lhs.Length != rhs.Length) return false;
			for (int i = 0; i < lhs.Length; i++)
				if (!EqualityOperator(lhs.GetValue(i), rhs.GetValue(i))) return false;
			return true;
		}

		static int CompareNumbers(object lhs, object rhs)
		{
			if (IsFloating(lhs) || IsFloating(rhs)) return Convert.ToDouble(lhs).CompareTo(Convert.ToDouble(rhs));
			return Convert.ToInt64(lhs).CompareTo(Convert.ToInt64(rhs));
		}

		// ---- strings ----

		public static string op_Addition(string lhs, string rhs) { return string.Concat(lhs, rhs); }
		public static string op_Addition(string lhs, object rhs) { return string.Concat(lhs, rhs); }
		public static string op_Addition(object lhs, string rhs) { return string.Concat(lhs, rhs); }

		// ---- operators ----

		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
		{
			if (IsNumber(lhs) && IsNumber(rhs)) return NumericBinary(operatorName, lhs, rhs);
			if (operatorName == "op_Addition" && (lhs is string || rhs is string)) return string.Concat(lhs, rhs);
			MethodInfo userOperator = FindOperator(operatorName, lhs, rhs);
			if (userOperator != null) return InvokeMethod(userOperator, null, new object[] { lhs, rhs });
			if (operatorName == "op_Equality") return EqualityOperator(lhs, rhs);
			if (operatorName == "op_Inequality") return !EqualityOperator(lhs, rhs);
			if ((lhs is Enum || IsNumber(lhs)) && (rhs is Enum || IsNumber(rhs)))
				return NumericBinary(operatorName, Convert.ToInt64(lhs), Convert.ToInt64(rhs));
			throw new MissingMethodException("No operator " + operatorName + " for " + TypeName(lhs) + " and " + TypeName(rhs));
		}

		static object NumericBinary(string operatorName, object lhs, object rhs)
		{
			switch (operatorName)
			{
				case "op_LessThan": return CompareNumbers(lhs, rhs) < 0;
				case "op_LessThanOrEqual": return CompareNumbers(lhs, rhs) <= 0;
				case "op_GreaterThan": return CompareNumbers(lhs, rhs) > 0;
				case "op_GreaterThanOrEqual": return CompareNumbers(lhs, rhs) >= 0;
				case "op_Equality": return CompareNumbers(lhs, rhs) == 0;
				case "op_Inequality": return CompareNumbers(lhs, rhs) != 0;
			}
			TypeCode l = ((IConvertible)lhs).GetTypeCode(), r = ((IConvertible)rhs).GetTypeCode();
			if (l == TypeCode.Double || r == TypeCode.Double || l == TypeCode.Decimal || r == TypeCode.Decimal)
				return Arithmetic(operatorName, Convert.ToDouble(lhs), Convert.ToDouble(rhs));
			if (l == TypeCode.Single || r == TypeCode.Single)
				return Arithmetic(operatorName, Convert.ToSingle(lhs), Convert.ToSingle(rhs));
			if (l == TypeCode.Int64 || r == TypeCode.Int64 || l == TypeCode.UInt64 || r == TypeCode.UInt64 || l == TypeCode.UInt32 || r == TypeCode.UInt32)
				return Arithmetic(operatorName, Convert.ToInt64(lhs), Convert.ToInt64(rhs));
			return Arithmetic(operatorName, Convert.ToInt32(lhs), Convert.ToInt32(rhs));
		}

		/// <summary>The five arithmetic operators in the type both operands were widened to.</summary>
		static object Arithmetic<T>(string operatorName, T a, T b) where T : System.Numerics.INumber<T>
		{
			switch (operatorName)
			{
				case "op_Addition": return a + b;
				case "op_Subtraction": return a - b;
				case "op_Multiply": return a * b;
				case "op_Division": return a / b;
				case "op_Modulus": return a % b;
			}
			// Only the five arithmetic operators and the comparisons are computed for numbers in
			// this stub; any other numeric operator, such as op_Exponentiation, ends in this
			// MissingMethodException, whereas Boo's runtime evaluates it.
			throw new MissingMethodException("No numeric operator " + operatorName);
		}

		public static object InvokeUnaryOperator(string operatorName, object operand)
		{
			if (IsNumber(operand) && operatorName == "op_UnaryNegation")
			{
				switch (((IConvertible)operand).GetTypeCode())
				{
					case TypeCode.Single: return -(float)operand;
					case TypeCode.Double: return -(double)operand;
					case TypeCode.Decimal: return -(decimal)operand;
					case TypeCode.Int64: case TypeCode.UInt32: case TypeCode.UInt64: return -Convert.ToInt64(operand);
					default: return -Convert.ToInt32(operand);
				}
			}
			if (operand != null)
			{
				foreach (MethodInfo method in operand.GetType().GetMethods(AllStatic))
				{
					if (method.Name != operatorName) continue;
					ParameterInfo[] parameters = method.GetParameters();
					if (parameters.Length == 1 && parameters[0].ParameterType.IsInstanceOfType(operand))
						return InvokeMethod(method, null, new object[] { operand });
				}
			}
			throw new MissingMethodException("No operator " + operatorName + " for " + TypeName(operand));
		}

		// A user-defined static operator on either operand's type that accepts both operands.
		static MethodInfo FindOperator(string operatorName, object lhs, object rhs)
		{
			MethodInfo best = null;
			int bestScore = -1;
			foreach (object operand in new object[] { lhs, rhs })
			{
				if (operand == null) continue;
				foreach (MethodInfo method in operand.GetType().GetMethods(AllStatic))
				{
					if (method.Name != operatorName) continue;
					int score = Score(method.GetParameters(), new object[] { lhs, rhs });
					if (score > bestScore) { best = method; bestScore = score; }
				}
			}
			return best;
		}

		// op_Implicit (or op_Explicit when allowed) declared on 'owner' converting 'from' to 'to'.
		static MethodInfo FindConversion(Type owner, Type from, Type to)
		{
			for (Type type = owner; type != null; type = type.BaseType)
			{
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (method.Name != "op_Implicit" && method.Name != "op_Explicit") continue;
					ParameterInfo[] parameters = method.GetParameters();
					if (parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(from) && to.IsAssignableFrom(method.ReturnType))
						return method;
				}
			}
			return null;
		}

		// ---- coercion ----

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (IsNumericType(toType) && (IsNumber(value) || value is Enum)) return ConvertNumber(value, toType);
			MethodInfo conversion = FindConversion(toType, value.GetType(), toType) ?? FindConversion(value.GetType(), value.GetType(), toType);
			if (conversion != null) return InvokeMethod(conversion, null, new object[] { value });
			if (toType.IsArray && value is IEnumerable)
			{
				Type elementType = toType.GetElementType();
				List<object> items = new List<object>();
				foreach (object item in (IEnumerable)value) items.Add(item);
				System.Array result = System.Array.CreateInstance(elementType, items.Count);
				for (int i = 0; i < items.Count; i++) result.SetValue(Coerce(items[i], elementType), i);
				return result;
			}
			return value;
		}

		// Whether (and how well) an argument fits a parameter: 3 exact, 2 assignable, 1 convertible, -1 not.
		static int Fit(Type parameterType, object arg)
		{
			if (parameterType.IsByRef) parameterType = parameterType.GetElementType();
			if (arg == null) return !parameterType.IsValueType || Nullable.GetUnderlyingType(parameterType) != null ? 2 : -1;
			if (arg.GetType() == parameterType) return 3;
			if (parameterType.IsInstanceOfType(arg)) return 2;
			if (IsNumericType(parameterType) && !parameterType.IsEnum && IsNumber(arg)) return 1;
			if (parameterType.IsEnum && IsNumber(arg)) return 1;
			if (FindConversion(parameterType, arg.GetType(), parameterType) != null || FindConversion(arg.GetType(), arg.GetType(), parameterType) != null) return 1;
			return -1;
		}

		static int Score(ParameterInfo[] parameters, object[] args)
		{
			if (parameters.Length != args.Length) return -1;
			int score = 1;
			for (int i = 0; i < args.Length; i++)
			{
				int fit = Fit(parameters[i].ParameterType, args[i]);
				if (fit < 0) return -1;
				score = score * 4 + fit;
			}
			return score;
		}

		static object InvokeMethod(MethodBase method, object target, object[] args)
		{
			ParameterInfo[] parameters = method.GetParameters();
			object[] converted = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				Type parameterType = parameters[i].ParameterType;
				if (parameterType.IsByRef) parameterType = parameterType.GetElementType();
				converted[i] = Coerce(args[i], parameterType);
			}
			try
			{
				return method.Invoke(target, converted);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		// ---- late-bound members ----

		public static object Invoke(object target, string name, object[] args)
		{
			if (target == null) throw new NullReferenceException("Invoke of " + name + " on null");
			bool isStatic = target is Type;
			Type type = isStatic ? (Type)target : target.GetType();
			MethodInfo best = null;
			int bestScore = -1;
			for (Type t = type; t != null; t = t.BaseType)
			{
				BindingFlags flags = (isStatic ? BindingFlags.Static : BindingFlags.Instance) | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				foreach (MethodInfo method in t.GetMethods(flags))
				{
					if (method.Name != name || method.ContainsGenericParameters) continue;
					int score = Score(method.GetParameters(), args);
					if (score > bestScore) { best = method; bestScore = score; }
				}
			}
			if (best == null) throw new MissingMethodException(type.FullName, name);
			return InvokeMethod(best, isStatic ? null : target, args);
		}

		static MemberInfo FindMember(Type type, string name, bool isStatic)
		{
			BindingFlags flags = (isStatic ? BindingFlags.Static : BindingFlags.Instance | BindingFlags.Static) | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null; t = t.BaseType)
			{
				foreach (PropertyInfo property in t.GetProperties(flags))
					if (property.Name == name && property.GetIndexParameters().Length == 0) return property;
				FieldInfo field = t.GetField(name, flags);
				if (field != null) return field;
			}
			return null;
		}

		public static object GetProperty(object target, string name)
		{
			if (target == null) throw new NullReferenceException("Property " + name + " of null");
			bool isStatic = target is Type;
			Type type = isStatic ? (Type)target : target.GetType();
			MemberInfo member = FindMember(type, name, isStatic);
			if (member is PropertyInfo) return InvokeMethod(((PropertyInfo)member).GetGetMethod(true), isStatic ? null : target, new object[0]);
			if (member is FieldInfo) return ((FieldInfo)member).GetValue(isStatic ? null : target);
			throw new MissingMemberException(type.FullName, name);
		}

		public static object SetProperty(object target, string name, object value)
		{
			if (target == null) throw new NullReferenceException("Property " + name + " of null");
			bool isStatic = target is Type;
			Type type = isStatic ? (Type)target : target.GetType();
			MemberInfo member = FindMember(type, name, isStatic);
			if (member is PropertyInfo)
				InvokeMethod(((PropertyInfo)member).GetSetMethod(true), isStatic ? null : target, new object[] { value });
			else if (member is FieldInfo)
				((FieldInfo)member).SetValue(isStatic ? null : target, Coerce(value, ((FieldInfo)member).FieldType));
			else
				throw new MissingMemberException(type.FullName, name);
			return value;
		}

		// ---- indexers: name "" is the default indexer, otherwise the property of that name is indexed ----

		public static object GetSlice(object target, string name, object[] args)
		{
			if (!string.IsNullOrEmpty(name)) target = GetProperty(target, name);
			if (target == null) throw new NullReferenceException("Index of null");
			if (target is System.Array)
			{
				System.Array array = (System.Array)target;
				return array.GetValue(Indices(array, args));
			}
			if (target is string && args.Length == 1) return ((string)target)[(int)Coerce(args[0], typeof(int))];
			PropertyInfo indexer = FindIndexer(target.GetType(), args);
			if (indexer != null) return InvokeMethod(indexer.GetGetMethod(true), target, args);
			if (target is IList && args.Length == 1) return ((IList)target)[(int)Coerce(args[0], typeof(int))];
			if (target is IDictionary && args.Length == 1) return ((IDictionary)target)[args[0]];
			throw new MissingMemberException(target.GetType().FullName, "indexer");
		}

		public static object SetSlice(object target, string name, object[] args)
		{
			if (!string.IsNullOrEmpty(name)) target = GetProperty(target, name);
			if (target == null) throw new NullReferenceException("Index of null");
			object value = args[args.Length - 1];
			object[] keys = new object[args.Length - 1];
			System.Array.Copy(args, keys, keys.Length);
			if (target is System.Array)
			{
				System.Array array = (System.Array)target;
				array.SetValue(Coerce(value, array.GetType().GetElementType()), Indices(array, keys));
				return value;
			}
			PropertyInfo indexer = FindIndexer(target.GetType(), keys);
			if (indexer != null && indexer.GetSetMethod(true) != null)
				InvokeMethod(indexer.GetSetMethod(true), target, args);
			else if (target is IList && keys.Length == 1)
				((IList)target)[(int)Coerce(keys[0], typeof(int))] = value;
			else if (target is IDictionary && keys.Length == 1)
				((IDictionary)target)[keys[0]] = value;
			else
				throw new MissingMemberException(target.GetType().FullName, "indexer");
			return value;
		}

		static int[] Indices(System.Array array, object[] args)
		{
			int[] indices = new int[args.Length];
			for (int i = 0; i < args.Length; i++) indices[i] = (int)Coerce(args[i], typeof(int));
			return indices;
		}

		static PropertyInfo FindIndexer(Type type, object[] keys)
		{
			PropertyInfo best = null;
			int bestScore = -1;
			for (Type t = type; t != null; t = t.BaseType)
			{
				foreach (PropertyInfo property in t.GetProperties(AllInstance | BindingFlags.DeclaredOnly))
				{
					if (property.Name != "Item") continue;
					int score = Score(property.GetIndexParameters(), keys);
					if (score > bestScore) { best = property; bestScore = score; }
				}
			}
			return best;
		}

		static string TypeName(object value)
		{
			return value == null ? "null" : value.GetType().FullName;
		}
	}
}
