// Stand-in for NGUI's event bindings and input widgets (EventDelegate, UIButtonColor, UIButton,
// UIToggle, UIInput): the host sends OnClick to a clicked object and sets an input's text; they run
// the handlers bound to them, as NGUI does.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

// A handler bound in the scene: a method, by name, of a component, with the arguments set for it.
public class EventDelegate : IRemappable
{
    public MonoBehaviour target;
    public string methodName;
    public object[] parameters;

    public EventDelegate(MonoBehaviour target, string methodName, params object[] parameters)
    {
        this.target = target;
        this.methodName = methodName;
        this.parameters = parameters ?? new object[0];
    }

    // Calls the target's method (of any access); does nothing if the target is gone.
    public bool Execute()
    {
        if (target == null || string.IsNullOrEmpty(methodName)) return false;
        MethodInfo method = null;
        for (Type t = target.GetType(); t != null && method == null; t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (m.Name == methodName && m.GetParameters().Length == parameters.Length) { method = m; break; }
        if (method == null) { Debug.LogWarning("EventDelegate: " + target.GetType().Name + " has no method " + methodName); return false; }
        try { method.Invoke(target, parameters.Length == 0 ? null : parameters); }
        catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        return true;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
            if (del != null) del.Execute();
    }

    public object Remap(Func<Object, Object> map)
    {
        object[] mapped = Array.ConvertAll(parameters, p => p is Object o ? map(o) : p);
        return new EventDelegate(ReferenceEquals(target, null) ? null : (MonoBehaviour)map(target), methodName, mapped);
    }
}

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public State state;
    public void SetState(State newState, bool immediate) { state = newState; }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    // Enabled, and its object's collider (if it has one) is enabled.
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    protected virtual void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }
}

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    private bool isOn, valueSet;

    // Starts as startsActive; a new value runs onChange.
    public bool value
    {
        get { return valueSet ? isOn : startsActive; }
        set
        {
            bool old = this.value;
            isOn = value;
            valueSet = true;
            if (old == value) return;
            UIToggle before = current;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = before; }
        }
    }

    protected virtual void OnClick() { if (enabled) value = !value; }
}

public class UIInput : MonoBehaviour
{
    public static UIInput current;
    public UILabel label;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    [SerializeField] private string mValue = "";
    [SerializeField] private string mDefaultText = "";

    public string value { get { return mValue; } set { mValue = value ?? ""; UpdateLabel(); } }
    public string defaultText { get { return mDefaultText; } set { mDefaultText = value ?? ""; UpdateLabel(); } }

    // The label shows the value, or the default text while the value is empty.
    public void UpdateLabel()
    {
        if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
    }

    public void Submit()
    {
        if (current != null) return;
        current = this;
        try { EventDelegate.Execute(onSubmit); }
        finally { current = null; }
    }
}
