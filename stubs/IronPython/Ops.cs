// A plain stand-in for the IronPython 1.x runtime, written for part 004 (IronPythonDemo) from what its
// compiled modules Program and Form1 call; it is not IronPython and does only what they need.
// This file: Ops, the operations the compiled code calls (modules, imports, names, attributes, calls).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using IronPython.Compiler;
using IronPython.Runtime.Calls;
using IronPython.Runtime.Exceptions;

namespace IronPython.Runtime.Operations
{
	public static class Ops
	{
		/// <summary>The builtins the modules' BuiltinWrapper fields stand for.</summary>
		static readonly Dict builtins = new Dict
		{
			{ "super", new BuiltinFunction(a => new Super((PythonClass)a[0], a[1])) },
			{ "type", new BuiltinFunction(a => (object)PythonClass.Of(a[0]) ?? a[0].GetType()) },
			{ "staticmethod", new BuiltinFunction(a => new StaticMethod(a[0])) },
			{ "False", false },
			{ "bool", typeof(bool) },
			{ "__doc__", null },
		};
		static readonly object self = new object();
		/// <summary>The builtin module clr: accepts and returns declare a method's .NET signature; this
		/// stand-in keeps the function as it is.</summary>
		static readonly Dict clr = new Dict
		{
			{ "accepts", new BuiltinFunction(a => new BuiltinFunction(f => f[0])) },
			{ "returns", new BuiltinFunction(a => new BuiltinFunction(f => f[0])) },
			{ "Self", new BuiltinFunction(a => self) },
		};
		/// <summary>The compiled modules imported so far, by name.</summary>
		static readonly Dictionary<string, PythonModule> modules = new Dictionary<string, PythonModule>();
		/// <summary>Frames of the exception on its way out, innermost first.</summary>
		static readonly List<string> traceBack = new List<string>();

		public static void InitializeModule(CompiledModule module, string name, string[] references)
		{
			MakeModule(module, name, references);
		}

		static PythonModule MakeModule(CompiledModule module, string name, string[] references)
		{
			PythonModule pythonModule = new PythonModule(module, references);
			foreach (FieldInfo field in module.GetType().GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				object builtin;
				if (field.IsDefined(typeof(PythonHiddenFieldAttribute), false)) field.SetValue(null, pythonModule);
				else if (field.FieldType == typeof(BuiltinWrapper)) field.SetValue(null, new BuiltinWrapper(builtins.TryGetValue(field.Name, out builtin) ? builtin : Uninitialized.instance));
				else if (field.FieldType == typeof(object)) field.SetValue(null, Uninitialized.instance);
			}
			pythonModule.SetName("__name__", name);
			return pythonModule;
		}

		/// <summary>Runs a module body: 0, or a Python traceback on stderr and 1.</summary>
		public static int ExecuteCompiled(InitializeModule initialize)
		{
			traceBack.Clear();
			try
			{
				initialize();
				return 0;
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("Traceback (most recent call last):");
				for (int i = traceBack.Count - 1; i >= 0; i--) Console.Error.WriteLine(traceBack[i]);
				PythonException python = e as PythonException;
				Console.Error.WriteLine("{0}: {1}", python != null ? python.PythonType : e.GetType().FullName, e.Message);
				return 1;
			}
		}

		public static void UpdateTraceBack(ICallerContext context, string fileName, int line, string functionName, ref bool updated)
		{
			if (updated) return;
			traceBack.Add(string.Format("  File \"{0}\", line {1}, in {2}", fileName, line, functionName));
			updated = true;
		}

		/// <summary>
		/// This stub finds a module only as a CompiledModule type in the importer's assembly or as
		/// a namespace of its references, unlike IronPython, which also searches sys.path.
		/// </summary>
		public static object Import(PythonModule module, string name)
		{
			if (name == "clr") return clr;
			PythonModule imported;
			if (modules.TryGetValue(name, out imported)) return imported;
			Type type = module.Compiled.GetType().Assembly.GetType(name);
			if (type != null && type.IsSubclassOf(typeof(CompiledModule)))
			{
				CompiledModule compiled = (CompiledModule)Activator.CreateInstance(type);
				modules[name] = imported = MakeModule(compiled, name, module.References);
				compiled.Initialize();
				return imported;
			}
			IEnumerable<Assembly> assemblies = module.References.Select(r => AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == r) ?? Assembly.LoadWithPartialName(r)).Where(a => a != null).ToList();
			ReflectedNamespace ns = new ReflectedNamespace(name, assemblies);
			if (ns.Members.Count == 0) throw new PythonException("ImportError", "No module named " + name);
			return ns;
		}

		/// <summary>from name import *: binds every public name of the module or namespace.</summary>
		public static void ImportStar(PythonModule module, string name)
		{
			object imported = Import(module, name);
			Dict names = imported as Dict ?? (imported as ReflectedNamespace)?.Members ?? ((PythonModule)imported).Names();
			foreach (KeyValuePair<string, object> entry in names.ToList())
				if (!entry.Key.StartsWith("_")) module.SetName(entry.Key, entry.Value);
		}

		public static object CheckInitializedOrBuiltin(object value, ICallerContext context, string name)
		{
			if (value != Uninitialized.instance) return value;
			if (builtins.TryGetValue(name, out value)) return value;
			throw new PythonException("NameError", "name '" + name + "' is not defined");
		}

		public static void ThrowUnboundLocalError(string name)
		{
			throw new PythonException("UnboundLocalError", "local variable '" + name + "' referenced before assignment");
		}

		/// <summary>
		/// Object.Equals here makes a boxed 1 and 1.0 unequal, unlike Python's ==, which IronPython
		/// follows.
		/// </summary>
		public static bool EqualRetBool(object x, object y)
		{
			return Equals(x, y);
		}

		/// <summary>
		/// This stub returns the array itself, unlike IronPython, which builds an immutable tuple,
		/// so later changes to items show through.
		/// </summary>
		public static object[] MakeTuple(object[] items)
		{
			return items;
		}

		public static PythonFunction MakeFunction(PythonModule module, string name, Delegate target)
		{
			return new PythonFunction(module, name, target);
		}

		public static PythonClass MakeClass(PythonModule module, string moduleName, string name, object[] bases, Dict dict)
		{
			dict["__module__"] = moduleName;
			return new PythonClass(name, bases, dict);
		}

		/// <summary>Calls a function, method, builtin or class, or a .NET type (its constructors).</summary>
		public static object CallWithContext(ICallerContext context, object function, params object[] args)
		{
			Type type = function as Type;
			// This stub takes the first constructor whose parameter types the arguments already
			// have, with no conversion such as int to float, unlike IronPython's binder.
			if (type != null) return new DotNetMethod(null, type.GetConstructors()).Call(args);
			PythonCallable callable = function as PythonCallable;
			if (callable == null) throw new PythonException("TypeError", "'" + function.GetType().Name + "' object is not callable");
			return callable.Call(args);
		}

		public static object GetAttr(ICallerContext context, object o, SymbolId name)
		{
			string n = SymbolTable.IdToString(name);
			object value;
			PythonClass cls = o as PythonClass;
			if (cls != null)
			{
				if (!cls.TryLookup(n, out value)) throw NoAttribute(cls.Name, n);
				return value is StaticMethod ? ((StaticMethod)value).Function : value;
			}
			ReflectedNamespace ns = o as ReflectedNamespace;
			if (ns != null)
			{
				if (!ns.Members.TryGetValue(n, out value)) throw NoAttribute(ns.Name, n);
				return value;
			}
			Super super = o as Super;
			if (super != null)
			{
				foreach (PythonClass b in super.Class.Bases.OfType<PythonClass>())
					if (b.TryLookup(n, out value)) return Bind(value, super.Self);
				MethodBase[] baseMethods = super.Self.GetType().GetMethods().Where(m => m.Name == "#base#" + n).ToArray();
				return baseMethods.Length > 0 ? new DotNetMethod(super.Self, baseMethods) : GetMember(super.Self, n);
			}
			cls = PythonClass.Of(o);
			if (cls != null)
			{
				if (PythonClass.InstanceDict(o).TryGetValue(n, out value)) return value;
				if (cls.TryLookup(n, out value)) return Bind(value, o);
			}
			return GetMember(o, n);
		}

		public static void SetAttrStackHelper(object value, object o, SymbolId name, ICallerContext context)
		{
			string n = SymbolTable.IdToString(name);
			PropertyInfo property = o.GetType().GetMember(n, BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy).OfType<PropertyInfo>().FirstOrDefault();
			if (property != null) Invoke(property.GetSetMethod(), o, new[] { value });
			else if (PythonClass.Of(o) != null) PythonClass.InstanceDict(o)[n] = value;
			else throw NoAttribute(o.GetType().Name, n);
		}

		static object Bind(object value, object self)
		{
			if (value is StaticMethod) return ((StaticMethod)value).Function;
			return value is PythonFunction ? new BoundMethod(self, (PythonFunction)value) : value;
		}

		/// <summary>A .NET member: static on a type, else of the object's type.</summary>
		static object GetMember(object o, string name)
		{
			Type type = o as Type;
			object target = type == null ? o : null;
			type = type ?? o.GetType();
			MemberInfo[] members = type.GetMember(name, BindingFlags.Public | BindingFlags.FlattenHierarchy | (target == null ? BindingFlags.Static : BindingFlags.Instance));
			if (members.Length == 0) throw NoAttribute(type.Name, name);
			if (members[0] is PropertyInfo) return Invoke(((PropertyInfo)members[0]).GetGetMethod(), target, new object[0]);
			if (members[0] is FieldInfo) return ((FieldInfo)members[0]).GetValue(target);
			if (members[0] is Type) return members[0];
			return new DotNetMethod(target, members.OfType<MethodBase>().ToArray());
		}

		static Exception NoAttribute(string owner, string name)
		{
			return new PythonException("AttributeError", "'" + owner + "' object has no attribute '" + name + "'");
		}

		/// <summary>Invokes through reflection, letting the method's own exception out.</summary>
		internal static object Invoke(MethodBase method, object target, object[] args)
		{
			try
			{
				return method is ConstructorInfo ? ((ConstructorInfo)method).Invoke(args) : method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}
	}
}
