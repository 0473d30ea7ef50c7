// A plain stand-in for the IronPython 1.x runtime, written for part 004 (IronPythonDemo) from what its
// compiled modules Program and Form1 call; it is not IronPython and does only what they need.
// This file: function environments, and what can be called: functions, methods, builtins, classes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using IronPython.Runtime.Exceptions;
using IronPython.Runtime.Operations;

namespace IronPython.Runtime.Calls
{
	/// <summary>What a compiled function gets as its first parameter; here it holds only the module.</summary>
	public abstract class FunctionEnvironmentDictionary : ICallerContext
	{
		protected FunctionEnvironmentDictionary(PythonModule module)
		{
			Module = module;
		}

		public PythonModule Module { get; }
	}

	public sealed class FunctionEnvironment4Dictionary : FunctionEnvironmentDictionary
	{
		public FunctionEnvironment4Dictionary(PythonModule module) : base(module) { }
	}

	public sealed class FunctionEnvironment8Dictionary : FunctionEnvironmentDictionary
	{
		public FunctionEnvironment8Dictionary(PythonModule module) : base(module) { }
	}

	public abstract class PythonCallable
	{
		public abstract object Call(object[] args);
	}

	public sealed class BuiltinFunction : PythonCallable
	{
		readonly Func<object[], object> body;

		public BuiltinFunction(Func<object[], object> body)
		{
			this.body = body;
		}

		public override object Call(object[] args)
		{
			return body(args);
		}
	}

	/// <summary>A compiled Python function: a method taking a new environment, then the arguments.</summary>
	public sealed class PythonFunction : PythonCallable
	{
		readonly PythonModule module;
		readonly string name;
		readonly Delegate target;
		public readonly int ArgCount;

		public PythonFunction(PythonModule module, string name, Delegate target)
		{
			this.module = module;
			this.name = name;
			this.target = target;
			ArgCount = target.Method.GetParameters().Length - 1;
		}

		public override object Call(object[] args)
		{
			if (args.Length != ArgCount) throw new PythonException("TypeError", string.Format("{0}() takes exactly {1} arguments ({2} given)", name, ArgCount, args.Length));
			object environment = Activator.CreateInstance(target.Method.GetParameters()[0].ParameterType, module);
			return Ops.Invoke(target.Method, target.Target, new[] { environment }.Concat(args).ToArray());
		}
	}

	public sealed class BoundMethod : PythonCallable
	{
		readonly object self;
		readonly PythonCallable function;

		public BoundMethod(object self, PythonCallable function)
		{
			this.self = self;
			this.function = function;
		}

		public override object Call(object[] args)
		{
			return function.Call(new[] { self }.Concat(args).ToArray());
		}
	}

	public sealed class StaticMethod
	{
		public readonly object Function;

		public StaticMethod(object function)
		{
			Function = function;
		}
	}

	/// <summary>The overloads of a .NET method or constructor, on an object (null: static).</summary>
	public sealed class DotNetMethod : PythonCallable
	{
		readonly object target;
		readonly MethodBase[] overloads;

		public DotNetMethod(object target, MethodBase[] overloads)
		{
			this.target = target;
			this.overloads = overloads;
		}

		/// <summary>Calls the first overload that takes this many arguments of these types.</summary>
		public override object Call(object[] args)
		{
			foreach (MethodBase method in overloads)
			{
				ParameterInfo[] parameters = method.GetParameters();
				if (parameters.Length == args.Length && parameters.All(p => args[p.Position] == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(args[p.Position])))
					return Ops.Invoke(method, target, args);
			}
			throw new PythonException("TypeError", "no overload of " + overloads[0].Name + " takes these arguments");
		}
	}

	/// <summary>super(cls, self): attributes found past cls.</summary>
	public sealed class Super
	{
		public readonly PythonClass Class;
		public readonly object Self;

		public Super(PythonClass cls, object self)
		{
			Class = cls;
			Self = self;
		}
	}

	/// <summary>
	/// A Python class. Its instances are instances of a .NET type generated at the first call: a subclass
	/// of the .NET base (object if none) whose overrides of the base's virtual methods that the class
	/// defines call the Python functions, and which has "#base#" + name methods that call the base
	/// methods themselves (for super). Instance attributes that are no .NET property live in a Dict.
	/// </summary>
	public sealed class PythonClass : PythonCallable
	{
		static readonly Dictionary<Type, PythonClass> classes = new Dictionary<Type, PythonClass>();
		static readonly ConditionalWeakTable<object, Dict> instanceDicts = new ConditionalWeakTable<object, Dict>();
		static ModuleBuilder types;
		public readonly string Name;
		public readonly object[] Bases;
		public readonly Dict Dict;
		public readonly Type DotNetBase;
		Type type;

		public PythonClass(string name, object[] bases, Dict dict)
		{
			Name = name;
			Bases = bases;
			Dict = dict;
			DotNetBase = bases.OfType<Type>().Concat(bases.OfType<PythonClass>().Select(b => b.DotNetBase)).FirstOrDefault() ?? typeof(object);
		}

		/// <summary>The class of an instance made by a Python class; null for other objects.</summary>
		public static PythonClass Of(object instance)
		{
			PythonClass cls;
			classes.TryGetValue(instance.GetType(), out cls);
			return cls;
		}

		public static Dict InstanceDict(object instance)
		{
			return instanceDicts.GetOrCreateValue(instance);
		}

		/// <summary>Looks name up in the class, then in its Python bases.</summary>
		public bool TryLookup(string name, out object value)
		{
			if (Dict.TryGetValue(name, out value)) return true;
			foreach (PythonClass b in Bases.OfType<PythonClass>())
				if (b.TryLookup(name, out value)) return true;
			return false;
		}

		public override object Call(object[] args)
		{
			if (type == null) type = Generate();
			object self = Activator.CreateInstance(type);
			object init;
			if (TryLookup("__init__", out init)) new BoundMethod(self, (PythonCallable)init).Call(args);
			return self;
		}

		/// <summary>What a generated override calls: the class's Python function, on self.</summary>
		public static object CallOverride(object self, string name, object[] args)
		{
			object function;
			Of(self).TryLookup(name, out function);
			return new BoundMethod(self, (PythonCallable)function).Call(args);
		}

		Type Generate()
		{
			if (types == null) types = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("IronPython.NewTypes"), AssemblyBuilderAccess.Run).DefineDynamicModule("IronPython.NewTypes");
			TypeBuilder builder = types.DefineType(Name + "#" + classes.Count, TypeAttributes.Public, DotNetBase);
			builder.DefineDefaultConstructor(MethodAttributes.Public);
			foreach (MethodInfo method in DotNetBase.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
			{
				object function;
				Type[] parameters = method.GetParameters().Select(p => p.ParameterType).ToArray();
				if (!method.IsVirtual || method.IsFinal || !(method.IsPublic || method.IsFamily || method.IsFamilyOrAssembly)
					|| !TryLookup(method.Name, out function) || (function as PythonFunction)?.ArgCount != parameters.Length + 1)
					continue;
				ILGenerator il = builder.DefineMethod(method.Name, (method.Attributes & MethodAttributes.MemberAccessMask) | MethodAttributes.Virtual | MethodAttributes.HideBySig, method.ReturnType, parameters).GetILGenerator();
				il.Emit(OpCodes.Ldarg_0);
				il.Emit(OpCodes.Ldstr, method.Name);
				il.Emit(OpCodes.Ldc_I4, parameters.Length);
				il.Emit(OpCodes.Newarr, typeof(object));
				for (int i = 0; i < parameters.Length; i++)
				{
					il.Emit(OpCodes.Dup);
					il.Emit(OpCodes.Ldc_I4, i);
					il.Emit(OpCodes.Ldarg, (short)(i + 1));
					if (parameters[i].IsValueType) il.Emit(OpCodes.Box, parameters[i]);
					il.Emit(OpCodes.Stelem_Ref);
				}
				il.Emit(OpCodes.Call, typeof(PythonClass).GetMethod("CallOverride"));
				if (method.ReturnType == typeof(void)) il.Emit(OpCodes.Pop);
				else il.Emit(OpCodes.Unbox_Any, method.ReturnType);
				il.Emit(OpCodes.Ret);
				il = builder.DefineMethod("#base#" + method.Name, MethodAttributes.Public, method.ReturnType, parameters).GetILGenerator();
				for (int i = 0; i <= parameters.Length; i++) il.Emit(OpCodes.Ldarg, (short)i);
				il.Emit(OpCodes.Call, method);
				il.Emit(OpCodes.Ret);
			}
			Type created = builder.CreateType();
			classes[created] = this;
			return created;
		}
	}
}
