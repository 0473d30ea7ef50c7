/*
 * Starts the application as a module named "Program". Main creates the module, registers it with a
 * list of assembly names and runs Initialize. Initialize star-imports System, System.Windows.Forms
 * and Form1, builds the IronPythonDemo0 class, and calls that class's RealEntryPoint attribute
 * only when __name__ equals "Program". RealEntryPointFunction enables visual styles and runs
 * IronPythonDemo.Form1() through Application.Run. The module globals live in static fields that
 * the runtime reaches through TryGetExtraValue, TrySetExtraValue and GetExtraKeys.
 */
using System;
using IronPython.Compiler;
using IronPython.Runtime;
using IronPython.Runtime.Calls;
using IronPython.Runtime.Exceptions;
using IronPython.Runtime.Operations;

[PythonType(typeof(IronPython.Runtime.Dict))]
public partial class Program : CompiledModule
{
	private const int DocSymbolId = 76;
	private const int NameSymbolId = 54;

	// Fields
	[PythonHiddenField]
	public static PythonModule myModule__py;
	public static BuiltinWrapper __doc__;
	public static object __name__;
	public static object IronPythonDemo0;
	public static object Application;
	public static object IronPythonDemo;
	public static BuiltinWrapper staticmethod;
	static int symbol_RealEntryPoint;
	static int symbol_EnableVisualStyles;
	static int symbol_Run;
	static int symbol_Form1;
	static int symbol_IronPythonDemo0;
	static int symbol_Application;
	static int symbol_IronPythonDemo;
	static int symbol_staticmethod;
	public static SymbolId[] ExtraKeysCache;

	public override void Initialize()
	{
		__doc__.CurrentValue = null;
		Ops.ImportStar(myModule__py, "System");
		Ops.ImportStar(myModule__py, "System.Windows.Forms");
		Ops.ImportStar(myModule__py, "Form1");
		IronPythonDemo0 = Ops.MakeClass(myModule__py, (string)__name__, "IronPythonDemo0", Ops.MakeTuple(new object[0]), IronPythonDemo0Body(null, null));
		// Main registers the module under the name "Program", so this branch starts the entry
		// point; under any other __name__ the module only defines the class.
		if (Ops.EqualRetBool(Ops.CheckInitializedOrBuiltin(__name__, myModule__py, "__name__"), "Program"))
		{
			Ops.CallWithContext(myModule__py, Ops.GetAttr(myModule__py, Ops.CheckInitializedOrBuiltin(IronPythonDemo0, myModule__py, "IronPythonDemo0"), new SymbolId(symbol_RealEntryPoint)));
		}
	}

	/// <summary>
	/// Calls Application.EnableVisualStyles() first, then Application.Run(IronPythonDemo.Form1());
	/// the Run attribute is fetched before the form is built. Run blocks until the form's message
	/// loop ends, and only then is completed set. A failure at any step therefore reports
	/// RealEntryPoint with that step's position.
	/// </summary>
	public static object RealEntryPointFunction(FunctionEnvironment4Dictionary environment)
	{
		bool completed = false;
		bool traceBackUpdated = false;
		int line = 9;
		try
		{
			Ops.CallWithContext(environment, Ops.GetAttr(environment, Ops.CheckInitializedOrBuiltin(Application, environment, "Application"), new SymbolId(symbol_EnableVisualStyles)));
			line = 10;
			object run = Ops.GetAttr(environment, Ops.CheckInitializedOrBuiltin(Application, environment, "Application"), new SymbolId(symbol_Run));
			object form = Ops.CallWithContext(environment, Ops.GetAttr(environment, Ops.CheckInitializedOrBuiltin(IronPythonDemo, environment, "IronPythonDemo"), new SymbolId(symbol_Form1)));
			Ops.CallWithContext(environment, run, form);
			completed = true;
		}
		finally
		{
			if (!completed) Ops.UpdateTraceBack(environment, "Program.py", line, "RealEntryPoint", ref traceBackUpdated);
		}
		return null;
	}

	/// <summary>
	/// Same field-backed scheme as the form module: a listed id reads its field (staticmethod
	/// through its wrapper), and any other id returns false.
	/// </summary>
	public override bool TryGetExtraValue(SymbolId key, ref object value)
	{
		if (key.Id == DocSymbolId)
		{
			value = __doc__.currentValue;
			return true;
		}
		if (key.Id == NameSymbolId)
		{
			value = __name__;
			return true;
		}
		if (key.Id == symbol_IronPythonDemo0)
		{
			value = IronPythonDemo0;
			return true;
		}
		if (key.Id == symbol_Application)
		{
			value = Application;
			return true;
		}
		if (key.Id == symbol_IronPythonDemo)
		{
			value = IronPythonDemo;
			return true;
		}
		if (key.Id == symbol_staticmethod)
		{
			value = staticmethod.currentValue;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Writes mirror the reads above; an unknown id stores nothing and returns false.
	/// </summary>
	public override bool TrySetExtraValue(SymbolId key, object value)
	{
		if (key.Id == DocSymbolId)
		{
			__doc__.CurrentValue = value;
			return true;
		}
		if (key.Id == NameSymbolId)
		{
			__name__ = value;
			return true;
		}
		if (key.Id == symbol_IronPythonDemo0)
		{
			IronPythonDemo0 = value;
			return true;
		}
		if (key.Id == symbol_Application)
		{
			Application = value;
			return true;
		}
		if (key.Id == symbol_IronPythonDemo)
		{
			IronPythonDemo = value;
			return true;
		}
		if (key.Id == symbol_staticmethod)
		{
			staticmethod.CurrentValue = value;
			return true;
		}
		return false;
	}

	public override SymbolId[] GetExtraKeys()
	{
		return ExtraKeysCache;
	}

	/// <summary>
	/// Windows Forms requires an STA thread. The name array lists the assemblies the module
	/// registers with, including CSharpControls. The return value is the result of running
	/// Initialize through the runtime.
	/// </summary>
	[STAThread]
	public static int Main()
	{
		Program module = new Program();
		Ops.InitializeModule(module, "Program", new string[] { "CSharpControls", "mscorlib", "System.Data", "System", "System.Drawing", "System.Windows.Forms", "System.Xml" });
		return Ops.ExecuteCompiled(new InitializeModule(module.Initialize));
	}
}
