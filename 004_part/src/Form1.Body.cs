/*
 * The static constructor interns each name the module uses, keeps its id in a field, collects the
 * ids reported as extra keys and sets the layout numbers. IronPythonDemoBody wraps the compiled
 * InitFunction, DisposeFunction and InitializeComponentFunction as Python functions, decorates
 * Dispose, and makes Form1 a subclass of the Form type it reaches by attribute lookups. C# runs
 * the static constructor before any static member is used, so the symbol fields are set before the
 * body passes them to GetAttr.
 */
using System;
using IronPython.Runtime;
using IronPython.Runtime.Calls;
using IronPython.Runtime.Operations;

/// <summary>
/// The rest of the compiled module Form1: the symbol ids, the keys TryGetExtraValue serves, the layout
/// constants and the body of class IronPythonDemo, which holds class Form1.
/// </summary>
public partial class Form1
{
	/// <summary>
	/// StringToId gives back the id already held for a name that was interned earlier, by this
	/// module or another, and otherwise a new one; each field keeps only the int.
	/// </summary>
	static Form1()
	{
		symbol_Form1 = SymbolTable.StringToId("Form1").Id;
		symbol_Dispose = SymbolTable.StringToId("Dispose").Id;
		symbol_InitializeComponent = SymbolTable.StringToId("InitializeComponent").Id;
		symbol_ctl_tb_codsoftitem_Keel = SymbolTable.StringToId("ctl_tb_codsoftitem_Keel").Id;
		symbol__ctl_tb_codsoftitem_Keel1 = SymbolTable.StringToId("_ctl_tb_codsoftitem_Keel1").Id;
		symbol_SuspendLayout = SymbolTable.StringToId("SuspendLayout").Id;
		symbol_Drawing = SymbolTable.StringToId("Drawing").Id;
		symbol_Point = SymbolTable.StringToId("Point").Id;
		symbol_Location = SymbolTable.StringToId("Location").Id;
		symbol_Name = SymbolTable.StringToId("Name").Id;
		symbol_Size = SymbolTable.StringToId("Size").Id;
		symbol_TabIndex = SymbolTable.StringToId("TabIndex").Id;
		symbol_ClientSize = SymbolTable.StringToId("ClientSize").Id;
		symbol_Controls = SymbolTable.StringToId("Controls").Id;
		symbol_Add = SymbolTable.StringToId("Add").Id;
		symbol_Text = SymbolTable.StringToId("Text").Id;
		symbol_ResumeLayout = SymbolTable.StringToId("ResumeLayout").Id;
		symbol_Windows = SymbolTable.StringToId("Windows").Id;
		symbol_Forms = SymbolTable.StringToId("Forms").Id;
		symbol_Form = SymbolTable.StringToId("Form").Id;
		symbol_System = SymbolTable.StringToId("System").Id;
		symbol_CSharpControls = SymbolTable.StringToId("CSharpControls").Id;
		symbol_IronPythonDemo = SymbolTable.StringToId("IronPythonDemo").Id;
		symbol_super = SymbolTable.StringToId("super").Id;
		symbol_type = SymbolTable.StringToId("type").Id;
		symbol_False = SymbolTable.StringToId("False").Id;
		symbol_accepts = SymbolTable.StringToId("accepts").Id;
		symbol_Self = SymbolTable.StringToId("Self").Id;
		symbol_bool = SymbolTable.StringToId("bool").Id;
		symbol_returns = SymbolTable.StringToId("returns").Id;
		// This is built after the fields above because each entry copies a field's current int;
		// built before them, every entry would carry 0.
		ExtraKeysCache = new SymbolId[]
		{
			new SymbolId(DocSymbolId), new SymbolId(NameSymbolId), new SymbolId(symbol_System), new SymbolId(symbol_CSharpControls),
			new SymbolId(symbol_IronPythonDemo), new SymbolId(symbol_super), new SymbolId(symbol_type), new SymbolId(symbol_False),
			new SymbolId(symbol_accepts), new SymbolId(symbol_Self), new SymbolId(symbol_bool), new SymbolId(symbol_returns),
		};
		textBoxX = 12;
		textBoxY = 12;
		textBoxWidth = 100;
		textBoxHeight = 20;
		textBoxTabIndex = 0;
		clientWidth = 292;
		clientHeight = 266;
	}

	/// <summary>
	/// Body of class IronPythonDemo: class Form1(System.Windows.Forms.Form) with __init__, Dispose
	/// (declared with accepts(Self(), bool) and returns(None)) and InitializeComponent. parent is the
	/// enclosing function's environment (null at module level: names come from the module), dict the
	/// namespace to fill (null: a new one).
	/// </summary>
	private static Dict IronPythonDemoBody(FunctionEnvironment8Dictionary parent, Dict dict)
	{
		ICallerContext context = (ICallerContext)parent ?? myModule__py;
		dict = dict ?? new Dict();
		// form1 collects the class members and becomes the class dict in MakeClass; the outer dict
		// only receives the finished class.
		Dict form1 = new Dict();
		// The delegate's first parameter is the environment, not a Python argument, so __init__
		// takes only self.
		form1["__init__"] = Ops.MakeFunction(myModule__py, "__init__", new Func<FunctionEnvironment8Dictionary, object, object>(InitFunction));
		object dispose = Ops.MakeFunction(myModule__py, "Dispose", new Func<FunctionEnvironment8Dictionary, object, object, object>(DisposeFunction));
		// Decorators apply innermost first: returns(None) yields a decorator that wraps Dispose,
		// and accepts then wraps that result, as @accepts written above @returns would.
		dispose = Ops.CallWithContext(context, Ops.CallWithContext(context, Ops.CheckInitializedOrBuiltin(returns, context, "returns"), (object)null), dispose);
		// Self() is called to make the marker for the instance parameter, which accepts receives
		// as its first argument.
		object self = Ops.CallWithContext(context, Ops.CheckInitializedOrBuiltin(Self, context, "Self"));
		object accept = Ops.CallWithContext(context, Ops.CheckInitializedOrBuiltin(accepts, context, "accepts"), self, Ops.CheckInitializedOrBuiltin(@bool.CurrentValue, context, "bool"));
		form1["Dispose"] = Ops.CallWithContext(context, accept, dispose);
		form1["InitializeComponent"] = Ops.MakeFunction(myModule__py, "InitializeComponent", new Func<FunctionEnvironment8Dictionary, object, object>(InitializeComponentFunction));
		// System is resolved as a global, then Windows and Forms as attributes, giving the
		// namespace whose Form becomes the base.
		object forms = Ops.GetAttr(context, Ops.GetAttr(context, Ops.CheckInitializedOrBuiltin(System, context, "System"), new SymbolId(symbol_Windows)), new SymbolId(symbol_Forms));
		object form = Ops.GetAttr(context, forms, new SymbolId(symbol_Form));
		// The one-item tuple makes Form the only base; __name__ is passed as the module name,
		// which MakeClass stores as __module__.
		dict["Form1"] = Ops.MakeClass(myModule__py, (string)__name__, "Form1", Ops.MakeTuple(new object[] { form }), form1);
		return dict;
	}
}
