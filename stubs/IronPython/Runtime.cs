// A plain stand-in for the IronPython 1.x runtime, written for part 004 (IronPythonDemo) from what its
// compiled modules Program and Form1 call; it is not IronPython and does only what they need.
// This file: compiled modules and module objects, symbol ids, and the small types the modules name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using IronPython.Compiler;
using IronPython.Runtime;

namespace IronPython.Compiler
{
	/// <summary>A compiled module: its globals live in static fields, served by the extra-value methods.</summary>
	public abstract class CompiledModule
	{
		public abstract void Initialize();
		public abstract bool TryGetExtraValue(SymbolId key, ref object value);
		public abstract bool TrySetExtraValue(SymbolId key, object value);
		public abstract SymbolId[] GetExtraKeys();
	}

	public delegate void InitializeModule();
}

namespace IronPython.Runtime
{
	/// <summary>Where code runs: a module, or a function's environment inside one.</summary>
	public interface ICallerContext
	{
		PythonModule Module { get; }
	}

	/// <summary>The module object of a compiled module, with the assemblies its names come from.</summary>
	public sealed class PythonModule : ICallerContext
	{
		public readonly CompiledModule Compiled;
		public readonly string[] References;
		public readonly Dict Dict = new Dict();

		public PythonModule(CompiledModule compiled, string[] references)
		{
			Compiled = compiled;
			References = references;
		}

		public PythonModule Module { get { return this; } }

		/// <summary>Binds a global: the module's own fields first, then its dictionary.</summary>
		public void SetName(string name, object value)
		{
			if (!Compiled.TrySetExtraValue(SymbolTable.StringToId(name), value)) Dict[name] = value;
		}

		/// <summary>Every bound global, from the fields and the dictionary.</summary>
		public Dict Names()
		{
			Dict names = new Dict();
			foreach (SymbolId key in Compiled.GetExtraKeys())
			{
				object value = null;
				if (Compiled.TryGetExtraValue(key, ref value) && value != Uninitialized.instance) names[SymbolTable.IdToString(key)] = value;
			}
			foreach (KeyValuePair<string, object> entry in Dict) names[entry.Key] = entry.Value;
			return names;
		}
	}

	/// <summary>A .NET namespace seen as a Python package: its public types and sub-namespaces.</summary>
	public sealed class ReflectedNamespace
	{
		public readonly string Name;
		readonly IEnumerable<Assembly> assemblies;
		Dict members;

		public ReflectedNamespace(string name, IEnumerable<Assembly> assemblies)
		{
			Name = name;
			this.assemblies = assemblies;
		}

		public Dict Members
		{
			get
			{
				if (members != null) return members;
				members = new Dict();
				foreach (Type type in assemblies.SelectMany(a => a.GetExportedTypes()))
				{
					string ns = type.Namespace ?? "";
					if (ns == Name && !type.IsNested) members[type.Name] = type;
					else if (ns.StartsWith(Name + "."))
					{
						string sub = ns.Substring(Name.Length + 1).Split('.')[0];
						if (!members.ContainsKey(sub)) members[sub] = new ReflectedNamespace(Name + "." + sub, assemblies);
					}
				}
				return members;
			}
		}
	}

	public struct SymbolId
	{
		public readonly int Id;

		public SymbolId(int id)
		{
			Id = id;
		}
	}

	/// <summary>One id per name. The compiled modules hard-code __name__ (54) and __doc__ (76); other names
	/// get ids from 100 up, in the order they are first asked for.</summary>
	public static class SymbolTable
	{
		static readonly Dictionary<string, int> ids = new Dictionary<string, int> { { "__name__", 54 }, { "__doc__", 76 } };
		static readonly Dictionary<int, string> names = new Dictionary<int, string> { { 54, "__name__" }, { 76, "__doc__" } };

		public static SymbolId StringToId(string name)
		{
			int id;
			if (!ids.TryGetValue(name, out id))
			{
				id = 100 + names.Count;
				ids[name] = id;
				names[id] = name;
			}
			return new SymbolId(id);
		}

		public static string IdToString(SymbolId id)
		{
			return names[id.Id];
		}
	}

	/// <summary>The value of a global that has not been bound yet.</summary>
	public sealed class Uninitialized
	{
		public static readonly Uninitialized instance = new Uninitialized();

		Uninitialized() { }
	}

	/// <summary>A module's view of one builtin: the builtin itself, until the module binds the name.</summary>
	public sealed class BuiltinWrapper
	{
		public object currentValue;

		public BuiltinWrapper(object value)
		{
			currentValue = value;
		}

		public object CurrentValue
		{
			get { return currentValue; }
			set { currentValue = value; }
		}
	}

	/// <summary>A Python dictionary of names (module, class and instance namespaces).</summary>
	public class Dict : Dictionary<string, object> { }

	/// <summary>Names the Python type a compiled module stands for; this stand-in does not read it.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class PythonTypeAttribute : Attribute
	{
		public PythonTypeAttribute(Type type) { }
	}

	/// <summary>Marks the field that InitializeModule gives the module object.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class PythonHiddenFieldAttribute : Attribute { }
}

namespace IronPython.Runtime.Exceptions
{
	/// <summary>A Python exception raised by this runtime; PythonType (NameError, ...) names it in tracebacks.</summary>
	public sealed class PythonException : Exception
	{
		public readonly string PythonType;

		public PythonException(string pythonType, string message) : base(message)
		{
			PythonType = pythonType;
		}
	}
}
