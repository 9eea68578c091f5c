/*
 * Keeps a process-wide registry of invoker objects by key and runs delegates through their
 * reflected Invoke methods. Registration looks up Invoke(Delegate) and Invoke(Delegate, object[])
 * on the object's type and stores both with the object. The main invoker is just the entry under a
 * reserved string key. The Main methods forward to the Custom ones with that key, and the UI
 * variants first skip Windows Forms controls that cannot marshal calls. Calls for a key that was
 * never registered return null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ObjectStore.ui
{
	public class Invoker
	{
		internal class InvokerSet
		{
			/**
			 * metodo invoque que no tiene parametros
			 **/
			public MethodInfo invokerNoParams = null;
			/**
			 * metodo invoque que soporta parametros
			 **/
			public MethodInfo invokerParams = null;
			/**
			 * entidad que usa el metodo invoque para ejecutar un delegado
			 **/
			public object invoker = null;

			public InvokerSet(MethodInfo invokerNoParams, MethodInfo invokerParams, object invoker)
			{
				this.invokerNoParams = invokerNoParams;
				this.invokerParams = invokerParams;
				this.invoker = invoker;
			}
		}

		private const String MAIN_INVOKER = "$$MAIN$$";
		private Dictionary<object, InvokerSet> myInvokerList;

		private Invoker()
		{
			myInvokerList = new Dictionary<object, InvokerSet>();
		}

		private static Invoker instance = null;
		/// <summary>
		/// Created lazily on first access; the constructor is private, so all callers share this
		/// one registry.
		/// </summary>
		public static Invoker Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new Invoker();
				}
				return instance;
			}
		}

		public void SetMainInvoker(object invoker)
		{
			// A null invoker is ignored silently rather than registered.
			if (invoker != null)
			{
				if (!myInvokerList.ContainsKey(MAIN_INVOKER))
				{
					MethodInfo miNoParams = invoker.GetType().GetMethod("Invoke", new Type[] { typeof(Delegate) });
					MethodInfo miParams = invoker.GetType().GetMethod("Invoke", new Type[] { typeof(Delegate), typeof(object[]) });
					// One of the two overloads is enough; for a Windows Forms Control both
					// Control.Invoke overloads are found.
					if (miNoParams != null || miParams != null)
						myInvokerList.Add(MAIN_INVOKER, new InvokerSet(miNoParams, miParams, invoker));
					else
						throw new Exception("MAIN INVOKER does not have any 'Invoke' method");
				}
				else
				{
					// The main invoker can be set only once; a second call throws even with the
					// same object.
					throw new Exception("MAIN INVOKER already set");
				}
			}
		}

		public void SetCustomInvoker(object key, object invoker)
		{
			if (invoker != null)
			{
				// Keys use the dictionary's equality, so a custom string key equal to the reserved
				// main key would register the main invoker itself.
				if (!myInvokerList.ContainsKey(key))
				{
					MethodInfo miNoParams = invoker.GetType().GetMethod("Invoke", new Type[] { typeof(Delegate) });
					MethodInfo miParams = invoker.GetType().GetMethod("Invoke", new Type[] { typeof(Delegate), typeof(object[]) });
					if (miNoParams != null || miParams != null)
						myInvokerList.Add(key, new InvokerSet(miNoParams, miParams, invoker));
					else
						throw new Exception("Invoker with key '" + key.ToString() + "' does not have any 'Invoke' method");
				}
				else
				{
					throw new Exception("Invoker with key '" + key.ToString() + "' already set");
				}
			}
		}

		public object MainInvoke(Delegate d)
		{
			return CustomInvoke(MAIN_INVOKER, d);
		}

		public object MainInvoke(Delegate d, params object[] args)
		{
			return CustomInvoke(MAIN_INVOKER, d, args);
		}

		public object CustomInvoke(object key, Delegate d)
		{
			if (myInvokerList.ContainsKey(key))
			{
				MethodInfo miNoParams = myInvokerList[key].invokerNoParams;
				return miNoParams.Invoke(myInvokerList[key].invoker, new object[] { d });
			}
			return null;
		}

		public object CustomInvoke(object key, Delegate d, params object[] args)
		{
			if (myInvokerList.ContainsKey(key))
			{
				if (d == null)
					throw new ArgumentNullException("CustomInvoke>Delegate");

				MethodInfo miNoParams = myInvokerList[key].invokerParams;
				// args is passed as the single object[] parameter, so the target receives the
				// array as its argument list, not as one argument.
				return miNoParams.Invoke(myInvokerList[key].invoker, new object[] { d, args });
			}
			return null;
		}

		public object MainInvokeUI(Delegate d)
		{
			return CustomInvokeUI(MAIN_INVOKER, d);
		}

		public object MainInvokeUI(Delegate d, params object[] args)
		{
			return CustomInvokeUI(MAIN_INVOKER, d, args);
		}

		public object CustomInvokeUI(object key, Delegate d)
		{
			if (myInvokerList.ContainsKey(key))
			{
				System.Windows.Forms.Control c = myInvokerList[key].invoker
					as System.Windows.Forms.Control;

				if (c != null)
				{
					// A control without a window handle, or one being disposed, cannot run Invoke,
					// so the call is dropped and null returned; invokers that are not controls
					// skip this check.
					if (!c.IsHandleCreated || c.Disposing || c.IsDisposed)
						return null;
				}

				MethodInfo miNoParams = myInvokerList[key].invokerNoParams;
				return miNoParams.Invoke(myInvokerList[key].invoker, new object[] { d });
			}
			return null;
		}

		public object CustomInvokeUI(object key, Delegate d, params object[] args)
		{
			if (myInvokerList.ContainsKey(key))
			{
				if (d == null)
					throw new ArgumentNullException("CustomInvoke>Delegate");

				System.Windows.Forms.Control c = myInvokerList[key].invoker
					as System.Windows.Forms.Control;

				if (c != null)
				{
					if (!c.IsHandleCreated || c.Disposing || c.IsDisposed)
						return null;
				}

				MethodInfo miNoParams = myInvokerList[key].invokerParams;
				return miNoParams.Invoke(myInvokerList[key].invoker, new object[] { d, args });
			}
			return null;
		}
	}
}
