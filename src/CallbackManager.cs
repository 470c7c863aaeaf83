/*
 * Keeps short-lived callback tables that can be passed around by a string key. CallbackManager.Set
 * wraps a CallbackInfo with its creation time in a static table and returns a key, and
 * CallbackManager.Get turns that key back into the CallbackInfo. Entries expire after LifeTime
 * seconds of unscaled time, and expired entries are purged only when Set is next called.
 * CallbackInfo holds handlers per key and per argument count, and Add chains several handlers on
 * one key. Run calls each handler in turn and logs a failing one without stopping the rest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CallbackManager : MonoBehaviour
{
    private const float LifeTime = 300f;
    /// <summary>
    /// Static, so every caller and every CallbackManager component share one table, which maps the
    /// "id..." key string to its CallbackData.
    /// </summary>
    private static Hashtable Callbacks = new Hashtable();
    class CallbackData
    {
        public CallbackInfo callbackInfo;
        /// <summary>
        /// Unscaled time, so expiry keeps counting while Time.timeScale is 0.
        /// </summary>
        public float createTime;
        public CallbackData(CallbackInfo cbi)
        {
            createTime = Time.unscaledTime;
            callbackInfo = cbi;
            // A null argument gets an empty CallbackInfo, so Get on a live key never returns null.
            if (callbackInfo == null)
            {
                callbackInfo = new CallbackInfo();
            }
        }
    }
    public static string Set(CallbackInfo cbi)
    {
        // Expired keys are collected first and removed afterwards, because removing from a
        // Hashtable while enumerating it throws InvalidOperationException.
        List<object> lRemove = new List<object>();
        foreach (DictionaryEntry item in Callbacks)
        {
            CallbackData value = item.Value as CallbackData;
            // Example: an entry created at 10 s of unscaled time is dropped by the first Set call
            // after 310 s.
            if (Time.unscaledTime - value.createTime > LifeTime)
            {
                lRemove.Add(item.Key);
            }
        }
        foreach (var item in lRemove)
        {
            Callbacks.Remove(item);
        }


        CallbackData cbd = new CallbackData(cbi);
        // The key is "id" followed by the CallbackData's hash code, for example "id12345".
        var key = "id" + cbd.GetHashCode();
        Callbacks[key] = cbd;
        return key;

    }

    public static CallbackInfo Get(string key)
    {
        var data = Callbacks[key] as CallbackData;
        // A missing or already expired key yields a fresh empty CallbackInfo, so callers can call
        // Run without a null check; since nothing is registered on it, Run does nothing.
        if (data == null)
        {
            return new CallbackInfo();
        }
        return data.callbackInfo;
    }


}

/// <summary>
/// Maps keys to delegates, with a separate table for each argument count from zero to four, so one
/// key can carry an Action and an Action&lt;T&gt; independently.
/// </summary>
public class CallbackInfo
{
    Hashtable callbacks = new Hashtable();
    Hashtable callbacks1 = new Hashtable();
    Hashtable callbacks2 = new Hashtable();
    Hashtable callbacks3 = new Hashtable();
    Hashtable callbacks4 = new Hashtable();

    public Action Get(object key)
    {
        if (key == null)
        {
            // A null key is read as the empty string.
            key = string.Empty;
        }
        // The `as` cast yields null both for a missing key and for a stored value of another
        // delegate type.
        return callbacks[key] as Action;
    }
    public void Set(object key, Action value)
    {
        callbacks[key] = value;
    }

    public void Add(object key, Action value)
    {
        // Delegate.Combine with a null first argument returns value itself, so the first Add on a
        // key acts like Set. Later Adds append to the invocation list, which Run walks in the
        // order the handlers were added.
        Set(key, (Action)Delegate.Combine(Get(key), value));
    }
    public void Run(object key)
    {
        var a = Get(key);
        if (a != null)
        {
            // Each handler is invoked on its own inside try/catch, so an exception from one is
            // logged and the handlers after it still run.
            var ds = a.GetInvocationList();
            foreach (var d in ds)
            {
                try
                {
                    (d as Action)();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    #region T
    public Action<T> Get<T>(object key)
    {
        if (key == null)
        {
            key = string.Empty;
        }
        // One table serves every T. A delegate stored under the same key with a different T reads
        // back as null here, so Run<T> skips it and Add<T> replaces it.
        return callbacks1[key] as Action<T>;
    }
    public void Set<T>(object key, Action<T> value)
    {
        callbacks1[key] = value;
    }

    public void Add<T>(object key, Action<T> value)
    {
        Set<T>(key, (Action<T>)Delegate.Combine(Get<T>(key), value));
    }
    public void Run<T>(object key, T t)
    {
        var a = Get<T>(key);
        if (a != null)
        {
            var ds = a.GetInvocationList();
            foreach (var d in ds)
            {
                try
                {
                    (d as Action<T>)(t);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
    #endregion

    #region TT
    /// <summary>
    /// The two-, three- and four-argument groups follow the same Get/Set/Add/Run pattern as the
    /// one-argument group, each with its own table.
    /// </summary>
    public Action<T1, T2> Get<T1, T2>(object key)
    {
        if (key == null)
        {
            key = string.Empty;
        }
        return callbacks2[key] as Action<T1, T2>;
    }
    public void Set<T1, T2>(object key, Action<T1, T2> value)
    {
        callbacks2[key] = value;
    }
    public void Add<T1, T2>(object key, Action<T1, T2> value)
    {
        Set<T1, T2>(key, (Action<T1, T2>)Delegate.Combine(Get<T1, T2>(key), value));
    }
    public void Run<T1, T2>(object key, T1 t1, T2 t2)
    {
        var a = Get<T1, T2>(key);
        if (a != null)
        {
            var ds = a.GetInvocationList();
            foreach (var d in ds)
            {
                try
                {
                    (d as Action<T1, T2>)(t1, t2);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
    #endregion
    #region TTT
    public Action<T1, T2, T3> Get<T1, T2, T3>(object key)
    {
        if (key == null)
        {
            key = string.Empty;
        }
        return callbacks3[key] as Action<T1, T2, T3>;
    }
    public void Set<T1, T2, T3>(object key, Action<T1, T2, T3> value)
    {
        callbacks3[key] = value;
    }
    public void Add<T1, T2, T3>(object key, Action<T1, T2, T3> value)
    {
        Set<T1, T2, T3>(key, (Action<T1, T2, T3>)Delegate.Combine(Get<T1, T2, T3>(key), value));
    }
    public void Run<T1, T2, T3>(object key, T1 t1, T2 t2, T3 t3)
    {
        var a = Get<T1, T2, T3>(key);
        if (a != null)
        {
            var ds = a.GetInvocationList();
            foreach (var d in ds)
            {
                try
                {
                    (d as Action<T1, T2, T3>)(t1, t2, t3);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
    #endregion
    #region TTTT
    public Action<T1, T2, T3, T4> Get<T1, T2, T3, T4>(object key)
    {
        if (key == null)
        {
            key = string.Empty;
        }
        return callbacks4[key] as Action<T1, T2, T3, T4>;
    }
    public void Set<T1, T2, T3, T4>(object key, Action<T1, T2, T3, T4> value)
    {
        callbacks4[key] = value;
    }
    public void Add<T1, T2, T3, T4>(object key, Action<T1, T2, T3, T4> value)
    {
        Set<T1, T2, T3, T4>(key, (Action<T1, T2, T3, T4>)Delegate.Combine(Get<T1, T2, T3, T4>(key), value));
    }
    public void Run<T1, T2, T3, T4>(object key, T1 t1, T2 t2, T3 t3, T4 t4)
    {
        var a = Get<T1, T2, T3, T4>(key);
        if (a != null)
        {
            var ds = a.GetInvocationList();
            foreach (var d in ds)
            {
                try
                {
                    (d as Action<T1, T2, T3, T4>)(t1, t2, t3, t4);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
    #endregion
}
