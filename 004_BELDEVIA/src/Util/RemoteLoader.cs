/*
 * Loads assemblies from file paths, caches them by path, and invokes types and methods in them by
 * name through reflection. Because it derives from MarshalByRefObject, callers in another
 * AppDomain can use it through a proxy. TryCreateInstance stores objects it creates under their
 * hash codes, and ExecuteMethod(int, ...) later looks objects up by that number.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace BELDEVIA.Util
{
    public class RemoteLoader : MarshalByRefObject
    {
        /// <summary>
        /// Keyed by the exact path string, so two spellings of one path load and cache separately;
        /// locking on this dictionary serializes loads and lookups.
        /// </summary>
        private Dictionary<string, Assembly> _dictAssemblyCache = new Dictionary<string, Assembly>();
        /// <summary>
        /// Written only by TryCreateInstance; the keys are the hash codes it returns to callers.
        /// </summary>
        private Dictionary<int, object> _dictObjs = new Dictionary<int, object>(); 
        
        /// <summary>
        /// If Assembly.LoadFrom throws, the exception propagates and nothing is cached for that
        /// path.
        /// </summary>
        public Assembly GetAssembly(string assemblyPath)
        {
            lock (_dictAssemblyCache)
            {
                if (!_dictAssemblyCache.ContainsKey(assemblyPath))
                {
                    _dictAssemblyCache.Add(assemblyPath, Assembly.LoadFrom(assemblyPath));
                }
                if (_dictAssemblyCache.ContainsKey(assemblyPath))
                {
                    return _dictAssemblyCache[assemblyPath];
                }
                return null;
            }
        }

        /// <summary>
        /// Builds a new instance through the type's parameterless constructor on every call and
        /// discards the method's return value. GetType returns null for an unknown type name, and
        /// type.GetMethod then throws.
        /// </summary>
        public void ExecuteMethod(string assemblyPath, string typeName, string methodName, params object[] param)
        {
            lock (_dictAssemblyCache)
            {
                if (!_dictAssemblyCache.ContainsKey(assemblyPath))
                {
                    _dictAssemblyCache.Add(assemblyPath, Assembly.LoadFrom(assemblyPath));
                }
                if (_dictAssemblyCache.ContainsKey(assemblyPath))
                {
                    Type type = _dictAssemblyCache[assemblyPath].GetType(typeName);
                    MethodInfo mi = type.GetMethod(methodName);
                    if (mi == null)
                    {
                        throw new Exception("Method not exist.");
                    }
                    mi.Invoke(Activator.CreateInstance(type), param);
                }
            }
        }

        public object ExecuteStaticMethod(string assemblyPath, string typeName, string methodName, params object[] param)
        {
            lock (_dictAssemblyCache)
            {
                if (!_dictAssemblyCache.ContainsKey(assemblyPath))
                {
                    _dictAssemblyCache.Add(assemblyPath, Assembly.LoadFrom(assemblyPath));
                }
                // The type lookup throws when the type is not found and ignores case; only public
                // static methods are bound.
                return _dictAssemblyCache[assemblyPath].GetType(typeName, true, true).InvokeMember(methodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod, null, null, param);
            }
        }

        /// <summary>
        /// Resolves the method on the object's runtime type by name alone.
        /// </summary>
        public object ExecuteMethod(object obj, string methodName, params object[] param)
        {
            if (obj == null)
            {
                throw new NullReferenceException();
            }
            MethodInfo mi = obj.GetType().GetMethod(methodName);
            if (mi == null)
            {
                throw new Exception("Method not exist.");
            }
            return mi.Invoke(obj, param);
        }

        /// <summary>
        /// Takes a value returned by TryCreateInstance; an unknown number raises
        /// NullReferenceException.
        /// </summary>
        public object ExecuteMethod(int objHashCode, string methodName, params object[] param)
        {
            if (!_dictObjs.ContainsKey(objHashCode))
            {
                throw new NullReferenceException();
            }
            MethodInfo mi = _dictObjs[objHashCode].GetType().GetMethod(methodName);
            if (mi == null)
            {
                throw new Exception("Method not exist.");
            }
            return mi.Invoke(_dictObjs[objHashCode], param);
        }

        public object CreateInstance(string assemblyPath, string typeName, params object[] param)
        {
            lock (_dictAssemblyCache)
            {
                if (!_dictAssemblyCache.ContainsKey(assemblyPath))
                {
                    _dictAssemblyCache.Add(assemblyPath, Assembly.LoadFrom(assemblyPath));
                }
                if (_dictAssemblyCache.ContainsKey(assemblyPath))
                {
                    // Creates the object in the current AppDomain by the assembly's full name; the
                    // type name lookup ignores case.
                    return AppDomain.CurrentDomain.CreateInstanceAndUnwrap(_dictAssemblyCache[assemblyPath].FullName, typeName, true, BindingFlags.CreateInstance, null, param, null, null);
                }
                throw new Exception("Create instance failed.");
            }
        }

        /// <summary>
        /// Returns the new object's hash code as a handle, or 0 when any step throws, because the
        /// catch swallows every exception. That includes a hash code that is already stored, since
        /// Dictionary.Add rejects duplicate keys.
        /// </summary>
        public int TryCreateInstance(string assemblyPath, string typeName, params object[] param)
        {
            lock (_dictAssemblyCache)
            {
                object instance = null;
                try
                {
                    if (!_dictAssemblyCache.ContainsKey(assemblyPath))
                    {
                        _dictAssemblyCache.Add(assemblyPath, Assembly.LoadFrom(assemblyPath));
                    }
                    if (_dictAssemblyCache.ContainsKey(assemblyPath))
                    {
                        instance = Activator.CreateInstance(_dictAssemblyCache[assemblyPath].GetType(typeName, true, true), param);
                        if (instance != null)
                        {
                            _dictObjs.Add(instance.GetHashCode(), instance);
                            return instance.GetHashCode();
                        }
                    }
                }
                catch { }
                return 0;
            }
        }
    }

}
