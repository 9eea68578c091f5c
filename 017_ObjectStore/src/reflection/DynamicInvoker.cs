using System.Reflection;

namespace ObjectStore.reflection
{
	/// <summary>
	/// Makes handlers that call a method on a target with an array of arguments.
	/// </summary>
	public static class DynamicInvoker
	{
		/// <summary>
		/// The method may be non-public; an exception it throws reaches the caller as a
		/// TargetInvocationException.
		/// </summary>
		public static DynamicInvokeHandler GetMethodInvoker(System.Type type, MethodInfo method)
		{
			return delegate(object target, object[] parameters) { return method.Invoke(target, parameters); };
		}
	}
}
