using System;
using IronPython.Runtime;
using IronPython.Runtime.Calls;
using IronPython.Runtime.Operations;

/// <summary>
/// The rest of the compiled module Program: the symbol ids, the keys TryGetExtraValue serves and the
/// body of class IronPythonDemo0.
/// </summary>
public partial class Program
{
	static Program()
	{
		symbol_RealEntryPoint = SymbolTable.StringToId("RealEntryPoint").Id;
		symbol_EnableVisualStyles = SymbolTable.StringToId("EnableVisualStyles").Id;
		symbol_Run = SymbolTable.StringToId("Run").Id;
		symbol_Form1 = SymbolTable.StringToId("Form1").Id;
		symbol_IronPythonDemo0 = SymbolTable.StringToId("IronPythonDemo0").Id;
		symbol_Application = SymbolTable.StringToId("Application").Id;
		symbol_IronPythonDemo = SymbolTable.StringToId("IronPythonDemo").Id;
		symbol_staticmethod = SymbolTable.StringToId("staticmethod").Id;
		ExtraKeysCache = new SymbolId[]
		{
			new SymbolId(DocSymbolId), new SymbolId(NameSymbolId), new SymbolId(symbol_IronPythonDemo0),
			new SymbolId(symbol_Application), new SymbolId(symbol_IronPythonDemo), new SymbolId(symbol_staticmethod),
		};
	}

	/// <summary>
	/// Body of class IronPythonDemo0: RealEntryPoint = staticmethod(RealEntryPoint). parent is the
	/// enclosing function's environment (null at module level: names come from the module), dict the
	/// namespace to fill (null: a new one).
	/// </summary>
	private static Dict IronPythonDemo0Body(FunctionEnvironment4Dictionary parent, Dict dict)
	{
		ICallerContext context = (ICallerContext)parent ?? myModule__py;
		dict = dict ?? new Dict();
		object function = Ops.MakeFunction(myModule__py, "RealEntryPoint", new Func<FunctionEnvironment4Dictionary, object>(RealEntryPointFunction));
		dict["RealEntryPoint"] = Ops.CallWithContext(context, Ops.CheckInitializedOrBuiltin(staticmethod.CurrentValue, context, "staticmethod"), function);
		return dict;
	}
}
