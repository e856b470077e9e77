// Stand-in for the Unity engine's MonoBehaviour: messages found by reflection, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        internal bool awoken, started, live;

        internal void Wake()
        {
            if (!awoken) { awoken = true; Message("Awake"); }
            if (enabled && !destroyed) Enable();
        }

        internal void Enable()
        {
            if (live) return;
            live = true;
            Message("OnEnable");
        }

        internal void Disable()
        {
            if (!live) return;
            live = false;
            Message("OnDisable");
        }

        internal static MethodInfo FindMethod(Type type, string name, bool withArgument)
        {
            if (methods.TryGetValue((type, name, withArgument), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo candidate in t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly))
                {
                    int count = candidate.GetParameters().Length;
                    if (candidate.Name != name || candidate.IsGenericMethodDefinition || count > (withArgument ? 1 : 0)) continue;
                    if (m == null || count == 1) m = candidate;
                }
            methods[(type, name, withArgument)] = m;
            return m;
        }

        internal bool Message(string name) { return Call(name, false, null); }
        internal bool Message(string name, object arg) { return Call(name, true, arg); }

        bool Call(string name, bool withArgument, object arg)
        {
            MethodInfo m = FindMethod(GetType(), name, withArgument);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { arg });
                if (result is IEnumerator routine) StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(c);
            c.Advance();
            return c;
        }
        public Coroutine StartCoroutine(string methodName)
        {
            Coroutine c = StartCoroutine((IEnumerator)FindMethod(GetType(), methodName, false).Invoke(this, null));
            if (c != null) c.methodName = methodName;
            return c;
        }
        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.Stop();
        }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in EngineLoop.coroutines)
                if (c.owner == this && c.Runs(routine)) c.Stop();
        }
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in EngineLoop.coroutines)
                if (c.owner == this && c.methodName == methodName) c.Stop();
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in EngineLoop.coroutines)
                if (c.owner == this) c.Stop();
        }

        public void Invoke(string methodName, float time) { EngineLoop.invokes.Add(new EngineLoop.Invocation(this, methodName, time, -1f)); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineLoop.invokes.Add(new EngineLoop.Invocation(this, methodName, time, repeatRate));
        }
        public void CancelInvoke(string methodName) { EngineLoop.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
    }
}
