namespace ObjectStore.reflection
{
	/// <summary>
	/// DynamicInvokeHandler delegate.
	/// </summary>
	public delegate object DynamicInvokeHandler(object target, object[] paramters);
}
