// Stand-in for Unity's AndroidJavaClass and AndroidJavaObject: calls go by class and method name
// to the Java-side stand-ins in stubs/Java (classes marked [JavaClass]).
using System;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Names the Java class a stand-in in stubs/Java plays.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class JavaClassAttribute : Attribute
	{
		public string name;
		public JavaClassAttribute(string name) { this.name = name; }
	}

	public class AndroidJavaObject : IDisposable
	{
		internal Type javaType;
		internal object instance;

		internal AndroidJavaObject(Type javaType, object instance)
		{
			this.javaType = javaType;
			this.instance = instance;
		}

		public AndroidJavaObject(string className, params object[] args)
		{
			javaType = FindClass(className);
			instance = Activator.CreateInstance(javaType, Unwrap(args));
		}

		protected AndroidJavaObject(string className)
		{
			javaType = FindClass(className);
		}

		static Type FindClass(string className)
		{
			foreach (Type t in typeof(AndroidJavaObject).Assembly.GetTypes())
			{
				JavaClassAttribute a = t.GetCustomAttribute<JavaClassAttribute>();
				if (a != null && a.name == className)
					return t;
			}
			throw new Exception("java.lang.ClassNotFoundException: " + className);
		}

		static object[] Unwrap(object[] args)
		{
			object[] result = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
				result[i] = args[i] is AndroidJavaObject o ? o.instance : args[i];
			return result;
		}

		/// <summary>
		/// Picks the first public method with this name and argument count, ignoring argument
		/// types, whereas Unity resolves the Java method by its full signature.
		/// </summary>
		object Invoke(string methodName, bool isStatic, object[] args)
		{
			BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
			foreach (MethodInfo m in javaType.GetMethods(flags))
				if (m.Name == methodName && m.GetParameters().Length == args.Length)
					return m.Invoke(isStatic ? null : instance, Unwrap(args));
			throw new Exception("java.lang.NoSuchMethodError: " + methodName);
		}

		T Wrap<T>(object value)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)(value == null ? null : new AndroidJavaObject(value.GetType(), value));
			return (T)value;
		}

		public void Call(string methodName, params object[] args) { Invoke(methodName, false, args); }
		public T Call<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(methodName, false, args)); }
		public T CallStatic<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(methodName, true, args)); }

		public T GetStatic<T>(string fieldName)
		{
			FieldInfo f = javaType.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
			return Wrap<T>(f.GetValue(null));
		}

		/// <summary>
		/// Frees nothing here, whereas in Unity Dispose releases the Java reference.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
