/*
 * Builds a Windows Forms form on the IronPython runtime. Initialize imports System, Windows Forms,
 * ComponentModel, Drawing, clr and CSharpControls into the module, then creates the IronPythonDemo
 * class. InitFunction, DisposeFunction and InitializeComponentFunction are method bodies whose
 * tracebacks are named __init__, Dispose and InitializeComponent; they read module globals such as
 * System, super, type and False from the static fields. TryGetExtraValue and TrySetExtraValue
 * expose those same fields to the runtime by symbol id, so a runtime write is seen by the method
 * bodies. Each body records its current script position and adds a traceback entry only when it
 * exits by exception.
 */
using IronPython.Compiler;
using IronPython.Runtime;
using IronPython.Runtime.Calls;
using IronPython.Runtime.Exceptions;
using IronPython.Runtime.Operations;

[PythonType(typeof(IronPython.Runtime.Dict))]
public partial class Form1 : CompiledModule
{
	/// <summary>
	/// Ids that the lookups below treat as __doc__ and __name__; the other names are matched
	/// against the symbol_ fields instead of constants.
	/// </summary>
	private const int DocSymbolId = 76;
	private const int NameSymbolId = 54;

	// Fields
	[PythonHiddenField]
	public static PythonModule myModule__py;
	/// <summary>
	/// Globals typed BuiltinWrapper (__doc__, super, type, False, bool) are read and written
	/// through their current value rather than by replacing the field.
	/// </summary>
	public static BuiltinWrapper __doc__;
	public static object __name__;
	public static object System;
	public static object CSharpControls;
	public static object IronPythonDemo;
	public static BuiltinWrapper super;
	public static BuiltinWrapper type;
	public static BuiltinWrapper False;
	public static object accepts;
	public static object Self;
	public static BuiltinWrapper @bool;
	public static object returns;
	/// <summary>
	/// Symbol ids, held as plain ints, for the attribute and global names used below; each is
	/// wrapped in a new SymbolId where it is used.
	/// </summary>
	static int symbol_Form1;
	static int symbol_Dispose;
	static int symbol_InitializeComponent;
	static int symbol_ctl_tb_codsoftitem_Keel;
	static int symbol__ctl_tb_codsoftitem_Keel1;
	static int symbol_SuspendLayout;
	static int symbol_Drawing;
	static int symbol_Point;
	static int symbol_Location;
	static int symbol_Name;
	static int symbol_Size;
	static int symbol_TabIndex;
	static int symbol_ClientSize;
	static int symbol_Controls;
	static int symbol_Add;
	static int symbol_Text;
	static int symbol_ResumeLayout;
	static int symbol_Windows;
	static int symbol_Forms;
	static int symbol_Form;
	static int symbol_System;
	static int symbol_CSharpControls;
	static int symbol_IronPythonDemo;
	static int symbol_super;
	static int symbol_type;
	static int symbol_False;
	static int symbol_accepts;
	static int symbol_Self;
	static int symbol_bool;
	static int symbol_returns;
	/// <summary>
	/// GetExtraKeys hands out this same array instance, not a copy.
	/// </summary>
	public static SymbolId[] ExtraKeysCache;
	/// <summary>
	/// Boxed layout numbers passed to System.Drawing.Point and Size for the text box and for the
	/// form's client size.
	/// </summary>
	internal static readonly object textBoxX;
	internal static readonly object textBoxY;
	internal static readonly object textBoxWidth;
	internal static readonly object textBoxHeight;
	internal static readonly object textBoxTabIndex;
	internal static readonly object clientWidth;
	internal static readonly object clientHeight;

	public override void Initialize()
	{
		__doc__.CurrentValue = null;
		// The imports must run before any method body, since those bodies resolve System and
		// CSharpControls through these fields.
		System = Ops.Import(myModule__py, "System");
		Ops.ImportStar(myModule__py, "System.Windows.Forms");
		Ops.ImportStar(myModule__py, "System.ComponentModel");
		Ops.ImportStar(myModule__py, "System.Drawing");
		Ops.ImportStar(myModule__py, "clr");
		CSharpControls = Ops.Import(myModule__py, "CSharpControls");
		// The class is made with an empty base tuple and stored in the IronPythonDemo global.
		IronPythonDemo = Ops.MakeClass(myModule__py, (string)__name__, "IronPythonDemo", Ops.MakeTuple(new object[0]), IronPythonDemoBody(null, null));
	}

	/// <summary>
	/// Calls self.InitializeComponent() with no arguments and returns null. The completed flag
	/// tells the finally block whether the try exited normally; only on an exception is a traceback
	/// entry added, and the exception still propagates.
	/// </summary>
	public static object InitFunction(FunctionEnvironment8Dictionary environment, object self)
	{
		bool completed = false;
		bool traceBackUpdated = false;
		int line = 13;
		try
		{
			Ops.CallWithContext(environment, Ops.GetAttr(environment, self, new SymbolId(symbol_InitializeComponent)));
			completed = true;
		}
		finally
		{
			if (!completed) Ops.UpdateTraceBack(environment, "Form1.py", line, "__init__", ref traceBackUpdated);
		}
		return null;
	}

	/// <summary>
	/// Calls super(type(self), self).Dispose(disposing), so the base class's Dispose runs.
	/// CheckInitializedOrBuiltin guards super and type in case those globals are unset.
	/// </summary>
	public static object DisposeFunction(FunctionEnvironment8Dictionary environment, object self, object disposing)
	{
		bool completed = false;
		bool traceBackUpdated = false;
		int line = 21;
		try
		{
			object baseObject = Ops.CallWithContext(environment,
				Ops.CheckInitializedOrBuiltin(super.CurrentValue, environment, "super"),
				Ops.CallWithContext(environment, Ops.CheckInitializedOrBuiltin(type.CurrentValue, environment, "type"), self),
				self);
			Ops.CallWithContext(environment, Ops.GetAttr(environment, baseObject, new SymbolId(symbol_Dispose)), disposing);
			completed = true;
		}
		finally
		{
			if (!completed) Ops.UpdateTraceBack(environment, "Form1.py", line, "Dispose", ref traceBackUpdated);
		}
		return null;
	}

	/// <summary>
	/// Creates the text box from CSharpControls and stores it on self. It then sets the text box
	/// and form properties between SuspendLayout and ResumeLayout(False). line is updated before
	/// each step, so a failure is reported at the step that raised it.
	/// </summary>
	public static object InitializeComponentFunction(FunctionEnvironment8Dictionary environment, object self)
	{
		bool completed = false;
		bool traceBackUpdated = false;
		int line = 25;
		try
		{
			// The new control is stored as an attribute of self. Later steps read it back through
			// GetTextBox rather than through this local.
			object textBox = Ops.CallWithContext(environment, Ops.GetAttr(environment, Ops.CheckInitializedOrBuiltin(CSharpControls, environment, "CSharpControls"), new SymbolId(symbol_ctl_tb_codsoftitem_Keel)));
			EnsureSelfBound(self);
			Ops.SetAttrStackHelper(textBox, self, new SymbolId(symbol__ctl_tb_codsoftitem_Keel1), environment);
			line = 26;
			Ops.CallWithContext(environment, Ops.GetAttr(environment, self, new SymbolId(symbol_SuspendLayout)));
			line = 30;
			// Point and Size are looked up again from System.Drawing on each use.
			object location = Ops.CallWithContext(environment, GetDrawingMember(environment, symbol_Point), textBoxX, textBoxY);
			Ops.SetAttrStackHelper(location, GetTextBox(environment, self), new SymbolId(symbol_Location), environment);
			line = 31;
			// The control's Name is this literal string, independent of the symbol used to store
			// it.
			Ops.SetAttrStackHelper("ctl_tb_codsoftitem_Keel1", GetTextBox(environment, self), new SymbolId(symbol_Name), environment);
			line = 32;
			object size = Ops.CallWithContext(environment, GetDrawingMember(environment, symbol_Size), textBoxWidth, textBoxHeight);
			Ops.SetAttrStackHelper(size, GetTextBox(environment, self), new SymbolId(symbol_Size), environment);
			line = 33;
			Ops.SetAttrStackHelper(textBoxTabIndex, GetTextBox(environment, self), new SymbolId(symbol_TabIndex), environment);
			line = 37;
			object clientSize = Ops.CallWithContext(environment, GetDrawingMember(environment, symbol_Size), clientWidth, clientHeight);
			EnsureSelfBound(self);
			Ops.SetAttrStackHelper(clientSize, self, new SymbolId(symbol_ClientSize), environment);
			line = 38;
			// Adds the stored text box to self.Controls. This must follow the attribute assignment
			// above, because the control is read back by attribute name.
			Ops.CallWithContext(environment,
				Ops.GetAttr(environment, Ops.GetAttr(environment, self, new SymbolId(symbol_Controls)), new SymbolId(symbol_Add)),
				Ops.GetAttr(environment, self, new SymbolId(symbol__ctl_tb_codsoftitem_Keel1)));
			line = 39;
			EnsureSelfBound(self);
			Ops.SetAttrStackHelper("Form1", self, new SymbolId(symbol_Name), environment);
			line = 40;
			EnsureSelfBound(self);
			Ops.SetAttrStackHelper("Form1", self, new SymbolId(symbol_Text), environment);
			line = 41;
			// The argument is read from the module global False at call time, not from a C#
			// literal.
			Ops.CallWithContext(environment, Ops.GetAttr(environment, self, new SymbolId(symbol_ResumeLayout)), Ops.CheckInitializedOrBuiltin(False.CurrentValue, environment, "False"));
			completed = true;
		}
		finally
		{
			if (!completed) Ops.UpdateTraceBack(environment, "Form1.py", line, "InitializeComponent", ref traceBackUpdated);
		}
		return null;
	}

	/// <summary>
	/// Raises UnboundLocalError for self when it holds the runtime's uninitialized marker; this
	/// check runs before attributes of self are set.
	/// </summary>
	private static void EnsureSelfBound(object self)
	{
		if (self == Uninitialized.instance) Ops.ThrowUnboundLocalError("self");
	}

	/// <summary>
	/// Checks self, then reads the text box attribute; it is called once per property set, so each
	/// set does a fresh lookup.
	/// </summary>
	private static object GetTextBox(FunctionEnvironment8Dictionary environment, object self)
	{
		EnsureSelfBound(self);
		return Ops.GetAttr(environment, self, new SymbolId(symbol__ctl_tb_codsoftitem_Keel1));
	}

	/// <summary>
	/// Resolves System.Drawing.&lt;symbol&gt; through the System global; for example, symbol_Point
	/// gives System.Drawing.Point.
	/// </summary>
	private static object GetDrawingMember(FunctionEnvironment8Dictionary environment, int symbol)
	{
		object drawing = Ops.GetAttr(environment, Ops.CheckInitializedOrBuiltin(System, environment, "System"), new SymbolId(symbol_Drawing));
		return Ops.GetAttr(environment, drawing, new SymbolId(symbol));
	}

	/// <summary>
	/// Maps a symbol id to its static field; wrapped globals return currentValue. Any other id
	/// returns false and leaves value unchanged.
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
		if (key.Id == symbol_System)
		{
			value = System;
			return true;
		}
		if (key.Id == symbol_CSharpControls)
		{
			value = CSharpControls;
			return true;
		}
		if (key.Id == symbol_IronPythonDemo)
		{
			value = IronPythonDemo;
			return true;
		}
		if (key.Id == symbol_super)
		{
			value = super.currentValue;
			return true;
		}
		if (key.Id == symbol_type)
		{
			value = type.currentValue;
			return true;
		}
		if (key.Id == symbol_False)
		{
			value = False.currentValue;
			return true;
		}
		if (key.Id == symbol_accepts)
		{
			value = accepts;
			return true;
		}
		if (key.Id == symbol_Self)
		{
			value = Self;
			return true;
		}
		if (key.Id == symbol_bool)
		{
			value = @bool.currentValue;
			return true;
		}
		if (key.Id == symbol_returns)
		{
			value = returns;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Writes to the same fields that TryGetExtraValue reads, going through CurrentValue for
	/// wrapped globals; any other id returns false without storing.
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
		if (key.Id == symbol_System)
		{
			System = value;
			return true;
		}
		if (key.Id == symbol_CSharpControls)
		{
			CSharpControls = value;
			return true;
		}
		if (key.Id == symbol_IronPythonDemo)
		{
			IronPythonDemo = value;
			return true;
		}
		if (key.Id == symbol_super)
		{
			super.CurrentValue = value;
			return true;
		}
		if (key.Id == symbol_type)
		{
			type.CurrentValue = value;
			return true;
		}
		if (key.Id == symbol_False)
		{
			False.CurrentValue = value;
			return true;
		}
		if (key.Id == symbol_accepts)
		{
			accepts = value;
			return true;
		}
		if (key.Id == symbol_Self)
		{
			Self = value;
			return true;
		}
		if (key.Id == symbol_bool)
		{
			@bool.CurrentValue = value;
			return true;
		}
		if (key.Id == symbol_returns)
		{
			returns = value;
			return true;
		}
		return false;
	}

	public override SymbolId[] GetExtraKeys()
	{
		return ExtraKeysCache;
	}
}
