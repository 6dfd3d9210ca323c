// Replacement of the NGUI members the game calls: EventDelegate (a method of a MonoBehaviour called by name through reflection, with stored or live parameters).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class EventDelegate
{
    public class Parameter
    {
        public UnityEngine.Object obj;
        public string field;
        object mValue;

        public Parameter() { }

        public Parameter(UnityEngine.Object obj, string field)
        {
            this.obj = obj;
            this.field = field;
        }

        public object value
        {
            get
            {
                if (obj == null) return mValue;
                if (string.IsNullOrEmpty(this.field)) return obj;
                MemberInfo m = FindMember(obj.GetType(), this.field);
                if (m is FieldInfo f) return f.GetValue(obj);
                if (m is PropertyInfo p) return p.GetValue(obj);
                Debug.Log("EventDelegate.Parameter: " + obj.GetType().Name + " has no field " + this.field);
                return null;
            }
            set { mValue = value; }
        }

        static MemberInfo FindMember(Type t, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (; t != null; t = t.BaseType)
            {
                MemberInfo m = (MemberInfo)t.GetField(name, flags) ?? t.GetProperty(name, flags);
                if (m != null) return m;
            }
            return null;
        }
    }

    MonoBehaviour mTarget;
    string mMethodName;
    Parameter[] mParameters;

    /// <summary>
    /// Only the target-plus-method-name form exists; NGUI's EventDelegate can also wrap a plain
    /// callback delegate.
    /// </summary>
    public EventDelegate() { }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    public MonoBehaviour target
    {
        get { return mTarget; }
        set { mTarget = value; mParameters = null; }
    }

    public string methodName
    {
        get { return mMethodName; }
        set { mMethodName = value; mParameters = null; }
    }

    public bool isValid { get { return mTarget != null && !string.IsNullOrEmpty(mMethodName); } }

    public Parameter[] parameters
    {
        get
        {
            if (mParameters == null)
            {
                MethodInfo m = FindMethod();
                if (m == null) return new Parameter[0];
                mParameters = new Parameter[m.GetParameters().Length];
                for (int i = 0; i < mParameters.Length; i++) mParameters[i] = new Parameter();
            }
            return mParameters;
        }
    }

    MethodInfo FindMethod()
    {
        if (!isValid) return null;
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(flags))
                if (m.Name == mMethodName) return m;
        return null;
    }

    public bool Execute()
    {
        MethodInfo m = FindMethod();
        if (m == null)
        {
            Debug.Log("EventDelegate: " + (mTarget == null ? "no target" : mTarget.GetType().Name + " has no method " + mMethodName));
            return false;
        }
        ParameterInfo[] infos = m.GetParameters();
        Parameter[] ps = parameters;
        object[] args = new object[infos.Length];
        for (int i = 0; i < infos.Length; i++)
        {
            object v = i < ps.Length && ps[i] != null ? ps[i].value : null;
            args[i] = v == null && infos[i].HasDefaultValue ? infos[i].DefaultValue : Convert(v, infos[i].ParameterType);
        }
        try { m.Invoke(mTarget, args); }
        catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        return true;
    }

    static object Convert(object v, Type type)
    {
        if (v is UnityEngine.Object uo && uo == null) v = null;
        if (v == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
        if (type.IsInstanceOfType(v)) return v;
        if (type == typeof(GameObject) && v is Component c) return c.gameObject;
        if (typeof(Component).IsAssignableFrom(type) && v is GameObject go) return go.GetComponent(type);
        if (type == typeof(string)) return v.ToString();
        if (type.IsEnum) return v is string s ? Enum.Parse(type, s, true) : Enum.ToObject(type, v);
        return System.Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        // There is no oneShot flag: every valid delegate runs on each call and stays in the list,
        // unlike NGUI, which removes one-shot delegates after running them.
        foreach (EventDelegate ed in list.ToArray())
            if (ed != null && ed.isValid) ed.Execute();
    }

    public override string ToString()
    {
        return mTarget == null ? "EventDelegate(" + mMethodName + ")" : mTarget.GetType().Name + "." + mMethodName;
    }
}
